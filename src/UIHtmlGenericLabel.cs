using UnityEngine;

// This script MUST be added at the same game object of UIAnchor script.
public class UIHtmlGenericLabel : MonoBehaviour
{
    // Some HTML text to be shown on screen. It's better to drag it instead of putting a string because of strings size limits.
    public TextAsset htmlLabel;

    // Related to official PowerUI API
    PowerUI.WorldUI myUI;
    PowerUI.Element label;

    /// <summary>
    /// A new text is picked up by the markup comparison in the next LateUpdate.
    /// </summary>
    public void SetText(string newText) { text = newText; }
    public string text = "Some_text"; // This variable follows the parent object scale and show the text.

    // Text style
    public Color textColor = Color.black;

    // How much we expect to set the label lines on parent object area. It's best to avoid larger numbers than real.
    public int expectedLineNumber = 1;

    // How much the label font height will take from it's parent area height. 1 is 100%
    float fontHeightInPercentageOfArea = 0.75f; // Not a common font shape. No need to change it by the moment.

    // This is to set text on Screen limit.
    float maxFontHeight = 64;

    public Camera uiCamera;

    // We need to know if the parent's UI actually changed since last update. Saves us.
    string lastLabel;
    int lastWidth;
    int lastHeight;

    // Moving only in z axis
    public float zDisplacement = 0.1f;


    void Start()
	{
        if (uiCamera == null) // In case the user did not fill the uiCamera in Inspector
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

        CreateUI();

        // For now we need forced updates. The animation to pop in/out would look ugly without it.
        gameObject.GetComponent<UIAnchor>().SetUseForcedUpdate(true);

	}

    void OnDisable()
    {
        if (myUI != null && myUI.gameObject != null) { Destroy(myUI.gameObject); }
        myUI = null;
    }

    void CreateUI()
    {
        // Configuring UI
        myUI = new PowerUI.WorldUI("LabelHtml", 0, 0); // class, width and height in this constructor do nothing, doesn't matter we are effectively defining dimensions later.
        myUI.Layer = LayerMask.NameToLayer("2D GUI");
        // htmlLabel must contain an element with id "myLabel"; otherwise label is null and the
        // next line fails.
        myUI.document.body.innerHTML = htmlLabel.text;
        label = myUI.document.getElementById("myLabel");

        // Interface GameObject placement 
        myUI.transform.parent = transform.parent;
        myUI.transform.position = transform.position - Vector3.forward * zDisplacement;

        // Reset size
        myUI.SetResolution(Screen.height / 2, Screen.height / 2); // Eyeballed way to get a good resolution labeling text quality.
        Rect scrRect = GetScreenRenderRect();
        myUI.SetDimensions((int)scrRect.width, (int)scrRect.height);

        // Set text
        string heightStr = string.Empty + Mathf.RoundToInt(scrRect.height / expectedLineNumber * fontHeightInPercentageOfArea) + "px";

        // Same cap as in LateUpdate; both places must build the markup identically, or every frame
        // will look changed and trigger a rebuild.
        if ((scrRect.height / expectedLineNumber) > maxFontHeight) { heightStr = (int)maxFontHeight + "px"; }

        // Color channels are written as 0 to 255 integers; alpha stays a 0 to 1 float as CSS expects.
        string style = "color:rgba(" + Mathf.RoundToInt(textColor.r * 255) + ", " + Mathf.RoundToInt(textColor.g * 255) + ", " + Mathf.RoundToInt(textColor.b * 255) + ", " + textColor.a + ");";

        label.innerHTML = "<div style=\"padding:1px; font-size:" + heightStr + "; " + style + "\">" + text + "</div>";

        // Sets 'last' values to avoid fake updatings and continuous recreations of the background
        lastWidth = (int)scrRect.width;
        lastHeight = (int)scrRect.height;
        lastLabel = label.innerHTML;

		// Reset after reparenting so the parent's scale does not distort the label.
		myUI.gameObject.transform.localScale = new Vector3(1,1,1);
    }

    // For now we need to manually force the update with this script.
    void LateUpdate()
    {
        // OnDisable clears myUI, so re-enabling the component recreates the label here.
        if (myUI == null) { CreateUI(); }
        // The anchor is updated before the widget bounds are read, so the label follows this
        // frame's position.
        gameObject.GetComponent<UIAnchor>().ForceUpdate(); // Commenting this quickly reveal how bad it looks, need it for now.

        // Kept zDisplacement units toward negative z from the widget, so the label sits in front
        // of it.
        myUI.transform.position = transform.position - Vector3.forward * zDisplacement;

        Rect scrRect = GetScreenRenderRect();
        int width = (int)scrRect.width;
        int height = (int)scrRect.height;
        string heightStr = string.Empty + Mathf.RoundToInt(scrRect.height / expectedLineNumber * fontHeightInPercentageOfArea) + "px";
        // The cap compares the whole per-line height, not the 75% font size, with maxFontHeight. A
        // 120 px area on one line gives 64px instead of 90px, while an 80 px area stays uncapped
        // at 60px.
        if ((scrRect.height / expectedLineNumber) > maxFontHeight) { heightStr = (int)maxFontHeight + "px"; }

        string style = "color:rgba(" + Mathf.RoundToInt(textColor.r * 255) + ", " + Mathf.RoundToInt(textColor.g * 255) + ", " + Mathf.RoundToInt(textColor.b * 255) + ", " + textColor.a + ");";

        string newLabel = "<div style=\"padding:1px; font-size:" + heightStr + "; " + style + "\">" + text + "</div>";

        // The label is rebuilt only when the pixel size or the generated markup differs from the
        // last build, so a steady label costs no recreation.
        if (width != lastWidth || height != lastHeight || newLabel != lastLabel) 
        {
            UpdateLabel();
        }
    }

    // The average solution for not being able to re-create text inside the same frame.
    void UpdateLabel()
    {
        // Rebuilding means destroying the whole WorldUI and creating a new one, not editing the
        // existing element.
        Destroy(myUI.gameObject);
        CreateUI();
    }

    // Gets the parent screen rect.
    // This is accurate enough, but there are potential clipping bugs leading to discredit this method.
    Rect GetScreenRenderRect()
    {
        Bounds originalBounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform);

        // True 2D screen coords for our box
        Vector3 topLeft = originalBounds.center + .5f * new Vector3(-originalBounds.size.x, originalBounds.size.y, 0f);
        Vector3 topRight = topLeft + new Vector3(originalBounds.size.x, 0f, 0f);
        Vector3 botLeft = topLeft - new Vector3(0f, originalBounds.size.y, 0f);
        topLeft = uiCamera.WorldToScreenPoint(topLeft);
        topRight = uiCamera.WorldToScreenPoint(topRight);
        botLeft = uiCamera.WorldToScreenPoint(botLeft);

        // Rect conversion
        return new Rect(topLeft.x, topLeft.y, (topRight - topLeft).magnitude, (botLeft - topLeft).magnitude);
    }
}
