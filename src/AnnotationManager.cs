/*
 * A singleton that holds the annotation tool state: whether a drawing session is running, freehand
 * versus keyboard-text mode, the eraser switch, the current colors as materials, and the current
 * sizes as indexes into paired lists. Start caches scene references and applies the default colors
 * and sizes with both menus hidden. StartDrawing and StopDrawing open and close a session and hand
 * stroke work to AnnotationHelper; Update only forwards eraser updates. Color changes, session
 * starts and mode switches all turn the eraser off if it is on. Button tints come from
 * ModeManager's active and inactive colors.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AnnotationManager handles toggling on/off drawing/keyboard mode, the color picker, specific annotation settings, resetting, etc.
/// </summary>
public class AnnotationManager : MonoBehaviour {
  /// <summary>
  /// Singleton.
  /// </summary>
  private static AnnotationManager instance;

  /// <summary>
  /// Material used for annotation.
  /// </summary>
  public Material material;
  /// <summary>
  /// Each is rebuilt from the shader of material on every color change, so the getters always read
  /// the last color chosen.
  /// </summary>
  private Material annMaterial;
  private Material textMaterial;
  private ModeManager modeManager;
  private KeyboardManager keyboardManager;
  private MessageHtmlHelper messager;
  private bool isDrawing;
  private GameObject annotationMenu;
  private GameObject textMenu;
  private GameObject colorSizePrev;
  private GameObject textColorSizePrev;
  /// <summary>
  /// Base preview sizes, captured once in Start; every resize multiplies these rather than the
  /// current size, so repeated changes do not compound.
  /// </summary>
  private Vector2 annPrevScale;
  private Vector2 textPrevScale;
  /// <summary>
  /// Index 0 is the largest size in each list, so "up" lowers the index and "down" raises it;
  /// values stay within 0..Count-1.
  /// </summary>
  private int currentAnnSizeIndex;
  private int currentTextSizeIndex;
  private SelectManager selectManager;
  private AnnotationHelper helper;

  // If = true, then user writes on screen with keyboard
  private bool isKeyboardMode;
  /// <summary>
  /// Paired by index: annotationSizes with annotationPreviewMultipliers (4 entries each), fontSizes
  /// with textPreviewMultipliers (3 entries each). For example, index 2 gives a stroke width of
  /// 0.007 and a preview at 0.8 times its base size.
  /// </summary>
  private List<float> annotationSizes = new List<float>() { 0.025f, 0.015f, 0.007f, 0.003f };
  private List<float> annotationPreviewMultipliers = new List<float>() { 1.6f, 1f, 0.8f, 0.4f };
  private List<float> fontSizes = new List<float>() { 0.1f, 0.07f, 0.03f };
  private List<float> textPreviewMultipliers = new List<float>() { 1f, 0.8f, 0.4f };

  // = true when eraser tool is selected
  private bool eraserMode;

  // Main menu buttons: annotate and text
  private UIWidget annotationBtn;
  private UIWidget textBtn;
  private UIWidget annotationBtnImg;
  private UIWidget textBtnImg;
  private UIHtmlButtonLabel annotationBtnLabel;
  private UIWidget annotationBtnLabelBack;
  private UIWidget annotationBtnSeparator;
  private UIWidget eraserImgAnn;
  private UIWidget eraserImgText;

  // color pickers
  private GameObject colorPicker;
  private GameObject colorPickerText;

  /// <summary>
  /// AnnotationManager.Instance is used to reference the AnnotationManager.
  /// </summary>
  public static AnnotationManager Instance {
    // singleton pattern
    get {
      // Returns the cached instance, otherwise searches for a GameObject named
      // "AnnotationManager". It returns null when that object or its component is missing, and
      // then searches again on the next call.
      if (instance != null) {
        return instance;
      }

      GameObject theObject = GameObject.Find("AnnotationManager");
      if (theObject == null) {
        return instance;
      }

      AnnotationManager component = theObject.GetComponent<AnnotationManager>();
      if (component != null) {
        instance = component;
      }

      return instance;
    }
  }

  /// <summary>
  /// The references must all be assigned before the setter calls below, because those setters write
  /// to the preview widgets and notify keyboardManager.
  /// </summary>
  private void Start() {
    selectManager = SelectManager.Instance;
    modeManager = ModeManager.Instance;
    helper = gameObject.GetComponent<AnnotationHelper>();
    keyboardManager = KeyboardManager.Instance;
    messager = HtmlManager.Instance.GetComponent<MessageHtmlHelper>();

    annotationMenu = ReferenceManager.GetReference("AnnotationMenu");
    textMenu = ReferenceManager.GetReference("TextMenu");
    colorSizePrev = ReferenceManager.GetReference("SizeColorPreview");
    // Captured before SetAnnSize runs below, since SetAnnSize overwrites relativeSize.
    annPrevScale = colorSizePrev.GetComponent<UIStretch>().relativeSize;
    colorPicker = ReferenceManager.GetReference("AnnotationColorPicker");
    textColorSizePrev = ReferenceManager.GetReference("TextSizeColorPreview");
    textPrevScale = textColorSizePrev.GetComponent<UIStretch>().relativeSize;
    colorPickerText = ReferenceManager.GetReference("TextColorPicker");
    annotationBtn = ReferenceManager.GetReference("AnnotationBtn").GetComponent<UIWidget>();
    textBtn = ReferenceManager.GetReference("TextBtn").GetComponent<UIWidget>();
    annotationBtnImg = ReferenceManager.GetReference("AnnotationBtnImg").GetComponent<UIWidget>();
    textBtnImg = ReferenceManager.GetReference("TextBtnImg").GetComponent<UIWidget>();
    annotationBtnLabel = ReferenceManager.GetReference("AnnotationBtnLabel").GetComponent<UIHtmlButtonLabel>();
    annotationBtnLabelBack = ReferenceManager.GetReference("AnnotationBtnLabelBack").GetComponent<UIWidget>();
    annotationBtnSeparator = ReferenceManager.GetReference("AnnotationBtnSeparator").GetComponent<UIWidget>();
    eraserImgAnn = ReferenceManager.GetReference("EraserBtn").GetComponent<UIWidget>();
    eraserImgText = ReferenceManager.GetReference("EraserTxtBtn").GetComponent<UIWidget>();

    // Defaults: blue for both tools, text index 1 (font 0.07) and annotation index 2 (width
    // 0.007).
    SetAnnotationColor(Color.blue);
    SetTextColor(Color.blue);
    SetTextSize(1);
    SetAnnSize(2);

    annotationMenu.SetActive(false);
    textMenu.SetActive(false);
  }

  private void Update() {

    // Nothing happens outside a freehand drawing session; apart from the eraser case, stroke
    // handling is left to the helper.
    if(!isDrawing || isKeyboardMode) { return; }

    if (eraserMode) {
      helper.UpdateEraserThings();
      return;
    }
  }

  /// <summary>
  /// Stop drawing annotations.
  /// </summary>
  public void StopDrawing() {
    isDrawing = false;
    annotationMenu.SetActive(false);
    textMenu.SetActive(false);
    colorPicker.SetActive(false);
    colorPickerText.SetActive(false);
    // The count includes the annotation's own transform and any inactive children. Above 3 the
    // annotation is kept and shown; with 3 or fewer transforms it is destroyed.
    if (helper.GetAnnotation().GetComponentsInChildren(typeof(Transform), true).Length > 3) {
      helper.GetAnnotation().SetActive(true);
    } else {
      Destroy(helper.GetAnnotation());
    }

    // Puts every button back in its inactive tint; the separator gets the active back color, the
    // reverse of what StartDrawing sets.
    annotationBtn.color = modeManager.buttonBackInactive;
    annotationBtnImg.color = modeManager.buttonImageInactive;
    textBtn.color = modeManager.buttonBackInactive;
    textBtnImg.color = modeManager.buttonImageInactive;
    annotationBtnLabel.textColor = modeManager.buttonImageInactive;
    annotationBtnLabelBack.color = modeManager.buttonBackInactive;
    annotationBtnSeparator.color = modeManager.buttonBackActive;
    // The helper is stopped only after the annotation has been kept or destroyed.
    helper.StopDrawing();
  }

  /// <summary>
  /// Start drawing annotations.
  /// </summary>
  public void StartDrawing() {
    helper.StartDrawing();
    isDrawing = true;

    // Each session starts with the eraser off.
    if (eraserMode) {
      ToggleEraser();
    }

    // Sets the same menu and tints as ToggleTextEditor does for the current mode. The label and
    // its back are tinted active in both branches.
    if (!isKeyboardMode) {
        annotationMenu.SetActive(true);
        annotationBtn.color = modeManager.buttonBackActive;
        annotationBtnImg.color = modeManager.buttonImageActive;
        textBtn.color = modeManager.buttonBackInactive;
        textBtnImg.color = modeManager.buttonImageInactive;
        annotationBtnLabel.textColor = modeManager.buttonImageActive;
        annotationBtnLabelBack.color = modeManager.buttonBackActive;
        annotationBtnSeparator.color = modeManager.buttonBackInactive;
    } else {
        textMenu.SetActive(true);
        annotationBtn.color = modeManager.buttonBackInactive;
        annotationBtnImg.color = modeManager.buttonImageInactive;
        textBtn.color = modeManager.buttonBackActive;
        textBtnImg.color = modeManager.buttonImageActive;
        annotationBtnLabel.textColor = modeManager.buttonImageActive;
        annotationBtnLabelBack.color = modeManager.buttonBackActive;
        annotationBtnSeparator.color = modeManager.buttonBackInactive;
    }
  }

  /// <summary>
  /// Sets the color for text.
  /// </summary>
  /// <param name="color">The color to set it to.</param>
  public void SetTextColor(Color color) {
    // keyboardManager is notified only after the new material exists, so GetTextColor already
    // returns the new color when ColorChanged runs.
    textMaterial = new Material(material.shader);
    textMaterial.color = color;
    textColorSizePrev.GetComponent<UIWidget>().color = color;
    keyboardManager.ColorChanged();

    // Picking a color leaves eraser mode. ToggleEraser calls back into this setter, but eraserMode
    // is false by then, so there is no second toggle.
    if (eraserMode) {
      ToggleEraser();
    }
  }

  /// <summary>
  /// Returns the current color for text.
  /// </summary>
  /// <returns>Color of text.</returns>
  public Color GetTextColor() {
    return textMaterial.color;
  }

  /// <summary>
  /// Sets the color for annotation.
  /// </summary>
  public void SetAnnotationColor(Color color) {
    annMaterial = new Material(material.shader);
    annMaterial.color = color;
    colorSizePrev.GetComponent<UIWidget>().color = color;

    if (eraserMode) {
      ToggleEraser();
    }
  }

  /// <summary>
  /// Returns the current material for annotation.
  /// </summary>
  /// <returns>Material of annotation.</returns>
  public Material GetAnnMaterial() {
    return annMaterial;
  }

  /// <summary>
  /// Set the text size down.
  /// </summary>
  public void SizeTextDown() {
    // Raising the index shrinks the text, for example from index 1 (0.07) to 2 (0.03). At the last
    // index nothing changes.
    if (currentTextSizeIndex < fontSizes.Count - 1) {
      SetTextSize(currentTextSizeIndex + 1);
    }
  }

  /// <summary>
  /// Set the text size up.
  /// </summary>
  public void SizeTextUp() {
    // Lowers the index toward 0, the largest font; at 0 nothing changes.
    if (currentTextSizeIndex > 0) {
      SetTextSize(currentTextSizeIndex - 1);
    }
  }

  private void SetTextSize(int size) {
    // For example, size 2 scales the preview to 0.4 times textPrevScale.
    textColorSizePrev.GetComponent<UIStretch>().relativeSize = textPrevScale * textPreviewMultipliers[size];
    currentTextSizeIndex = size;
    keyboardManager.SizeChanged();
  }

  /// <summary>
  /// Set the annotation size down.
  /// </summary>
  public void SizeAnnDown() {
    if (currentAnnSizeIndex < annotationSizes.Count - 1) {
      SetAnnSize(currentAnnSizeIndex + 1);
    }
  }

  /// <summary>
  /// Set the annotation size up.
  /// </summary>
  public void SizeAnnUp() {
    if (currentAnnSizeIndex > 0) {
      SetAnnSize(currentAnnSizeIndex - 1);
    }
  }

  private void SetAnnSize(int size) {
    // The eraser preview is drawn three times larger, so index 2 gives 0.8 × 3 = 2.4 times
    // annPrevScale.
    if (colorSizePrev.GetComponent<UISprite>().spriteName == "IconEraser") {
      colorSizePrev.GetComponent<UIStretch>().relativeSize = annPrevScale * annotationPreviewMultipliers[size] * 3f;
    } else {
      colorSizePrev.GetComponent<UIStretch>().relativeSize = annPrevScale * annotationPreviewMultipliers[size];
    }
    currentAnnSizeIndex = size;
  }

  /// <summary>
  /// Get the font size of the text.
  /// </summary>
  public float GetTextSize() {
    return fontSizes[currentTextSizeIndex];
  }

  /// <summary>
  /// Get the size of the annotation color width.
  /// </summary>
  public float GetAnnSize() {
    return annotationSizes[currentAnnSizeIndex];
  }

  /// <summary>
  /// Toggle eraser mode.
  /// </summary>
  public void ToggleEraser() {
    // Turning the eraser on changes the sprite before calling SetAnnSize, so the preview picks up
    // the tripled eraser scale. Turning it off resets the helper, restores the sprites and
    // rescales the preview. It then re-applies both stored colors, because eraser mode overwrote
    // the preview tints.
    eraserMode = !eraserMode;
    if (eraserMode) {
      colorSizePrev.GetComponent<UIWidget>().color = modeManager.buttonImageActive;
      colorSizePrev.GetComponent<UISprite>().spriteName = "IconEraser";
      SetAnnSize(currentAnnSizeIndex);
      textColorSizePrev.GetComponent<UIWidget>().color = modeManager.buttonImageActive;
      textColorSizePrev.GetComponent<UISprite>().spriteName = "IconEraser";
      eraserImgAnn.color = modeManager.buttonImageActive;
      eraserImgText.color = modeManager.buttonImageActive;
    } else {
      helper.ResetEraser();

      colorSizePrev.GetComponent<UISprite>().spriteName = "BallControl";
      textColorSizePrev.GetComponent<UISprite>().spriteName = "IconLetter";
      // Rebuilds the material with its own color only to restore the preview tint; eraserMode is
      // already false here.
      SetTextColor(textMaterial.color);
      SetAnnSize(currentAnnSizeIndex);
      SetAnnotationColor(annMaterial.color);
      eraserImgAnn.color = modeManager.buttonImageInactive;
      eraserImgText.color = modeManager.buttonImageInactive;
    }
  }

  /// <summary>
  /// Checks if in eraser mode.
  /// </summary>
  /// <returns>If annotation eraser is selected.</returns>
  public bool IsErasing() {
    return eraserMode;
  }

  /// <summary>
  /// Checks if it is drawing annotations.
  /// </summary>
  public bool IsDrawing() {
    return isDrawing;
  }

  /// <summary>
  /// Closes the Annotation menu and destroys the current annotation.
  /// </summary>
  public void CloseAnnotationAndDestroyIt() {
    // The selection serves only as a condition: the helper's current annotation is destroyed, not
    // the selected object.
    GameObject obj = null;
    if (selectManager.GetSelected() != null) {
      obj = selectManager.GetSelected().gameObject;
    }
    if (obj != null) {
      Destroy(helper.GetAnnotation());
    }

    // Outside annotation mode only the destroy step applies. Otherwise the eraser is turned off
    // before returning to Default mode.
    if (modeManager.GetMode() == ModeManager.Mode.Annotation) {
      if (eraserMode) {
        ToggleEraser();
      }
      modeManager.SetMode(ModeManager.Mode.Default);
    }
  }

  /// <summary>
  /// Switches between writing on screen and drawing annotations.
  /// </summary>
  public void ToggleTextEditor() {
    // Flips between freehand and text mode and swaps the two menus. Entering text mode also shows
    // the localized "CLICK_TO_WRITE" message, and the eraser is cleared in both directions.
    isKeyboardMode = !isKeyboardMode;
    if (!isKeyboardMode) {
      annotationMenu.SetActive(true);
      textMenu.SetActive(false);
      annotationBtn.color = modeManager.buttonBackActive;
      annotationBtnImg.color = modeManager.buttonImageActive;
      textBtn.color = modeManager.buttonBackInactive;
      textBtnImg.color = modeManager.buttonImageInactive;
      annotationBtnLabel.textColor = modeManager.buttonImageActive;
      annotationBtnLabelBack.color = modeManager.buttonBackActive;
      annotationBtnSeparator.color = modeManager.buttonBackInactive;
    } else {
      annotationMenu.SetActive(false);
      textMenu.SetActive(true);
      annotationBtn.color = modeManager.buttonBackInactive;
      annotationBtnImg.color = modeManager.buttonImageInactive;
      textBtn.color = modeManager.buttonBackActive;
      textBtnImg.color = modeManager.buttonImageActive;
      annotationBtnLabel.textColor = modeManager.buttonImageActive;
      annotationBtnLabelBack.color = modeManager.buttonBackActive;
      annotationBtnSeparator.color = modeManager.buttonBackInactive;
      messager.ShowMessage(LanguageManager.GetMessage("CLICK_TO_WRITE"));
    }
    if (eraserMode) {
      ToggleEraser();
    }

  }

  /// <summary>
  /// Sets write on screen button.
  /// </summary>
  public void SetEditingText() {
    // Toggles only when not already in keyboard mode, so repeat calls are harmless. Use of the
    // tool is reported while a session is running, even when the mode was already set.
    if (!isKeyboardMode) {
      ToggleTextEditor();
    }

    if (isDrawing) {
      AnalyticsManager.OnUseTool(AnalyticsManager.ToolType.Writer);
    }
  }

  /// <summary>
  /// Sets draw annotation button.
  /// </summary>
  public void SetDrawing() {
    // Mirror of SetEditingText: it switches back to freehand only from keyboard mode, and reports
    // use of the FreeHand tool during a session.
    if (isKeyboardMode) {
      ToggleTextEditor();
    }

    if (isDrawing) {
      AnalyticsManager.OnUseTool(AnalyticsManager.ToolType.FreeHand);
    }
  }

  /// <summary>
  /// Chcks if write on screen mode is enabled.
  /// </summary>
  /// <returns></returns>
  public bool IsEditingText() {
    return isKeyboardMode;
  }

  /// <summary>
  /// Flips the picker based on activeInHierarchy, so a picker under an inactive parent reads as
  /// hidden and is set active.
  /// </summary>
  public void ToggleColorPicker() {
    colorPicker.SetActive(!colorPicker.activeInHierarchy);
  }

  public void ToggleColorPickerText() {
    colorPickerText.SetActive(!colorPickerText.activeInHierarchy);
  }
}
