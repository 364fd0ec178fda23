/*
 * Shows a horizontal strip of clickable HTML controls in a PowerUI WorldUI placed in front of a
 * background panel. CreateUI builds the UI from a TextAsset, sizes it to the panel's screen
 * rectangle, and wires click handlers. It also starts SetupSizes, which scales pixel font sizes to
 * the screen height and resizes the panel to the content's width. That resize changes the panel
 * rectangle, so LateUpdate rebuilds the UI through UpdateUI until the size settles. LateUpdate
 * also hides everything in Annotation mode. A click runs an action only when the press and the
 * release land on the same element, and dragging cancels a pending click.
 */
using UnityEngine;
using System.Collections;
using PowerUI;
using System.Collections.Generic;

public class ObjectsControlHtmlsManager : MonoBehaviour
{
    public float zDisplacement = 0.1f;

    /// <summary>
    /// Kept so that UpdateUI can rebuild from the same source.
    /// </summary>
    TextAsset currHtml;

    PowerUI.WorldUI myUI;

    string lastLabel;
    /// <summary>
    /// Panel size at the last build; LateUpdate rebuilds when the current size differs.
    /// </summary>
    int lastWidth;
    int lastHeight;

    GameObject menu;
    CenteredMenuPositioner menuBack;
    /// <summary>
    /// The panel's starting stretch fractions; the width acts as the upper bound in SetupSizes.
    /// </summary>
    float maxPanelWidth;
    float panelHeight;

    PowerUI.Element clickDown;

    void Awake()
    {
        menu = ReferenceManager.GetReference("ObjectHtmlPanel");
        menuBack = ReferenceManager.GetReference("ObjectHtmlBackground").GetComponent<CenteredMenuPositioner>();
        Vector2 sizes = menuBack.GetComponent<UIStretch>().relativeSize;
        maxPanelWidth = sizes.x;
        panelHeight = sizes.y;
    }

    /// <summary>
    /// A null asset hides the UI instead of building one.
    /// </summary>
    public void CreateUI(TextAsset htmlToShow)
    {
        if (htmlToShow == null)
        {
            HideUI();
            return;
        }
        if (myUI != null && myUI.gameObject != null)
        {
            Destroy(myUI.gameObject);
        }
        myUI = new PowerUI.WorldUI("ObjectControlHtml", 0, 0);
        myUI.Layer = LayerMask.NameToLayer("2D GUI");
        myUI.SetOrigin(1f, 1f);

        menuBack.GetComponent<UIStretch>().ForceUpdate();
        menu.SetActive(true);

        myUI.document.body.innerHTML = htmlToShow.text;
        currHtml = htmlToShow;
        // The coroutine yields before doing anything, so the positioning and sizing below finish
        // first.
        StartCoroutine(SetupSizes());

        myUI.transform.parent = transform;
        myUI.transform.position = menuBack.transform.position - menuBack.transform.forward * zDisplacement;

        myUI.SetResolution(Screen.height / 2, Screen.height / 2);
        Rect screenRect = menuBack.GetScreenRenderRect();
        myUI.SetDimensions((int)screenRect.width, (int)screenRect.height);

        lastWidth = (int)screenRect.width;
        lastHeight = (int)screenRect.height;

        foreach (var element in myUI.document.body.getElementsByTagName("div"))
        {
            // Only divs with a non-empty action attribute get mouse handlers.
            if (element["action"] != null && element["action"]!=string.Empty)
            {
                element.OnMouseUp += OnClickUp;
                element.OnMouseDown += OnClickDown;
            }
        }
    }

    /// <summary>
    /// currHtml is left unchanged.
    /// </summary>
    public void HideUI()
    {
        if (myUI != null)
        {
            Destroy(myUI.gameObject);
            myUI = null;
        }
        menu.SetActive(false);
    }

    IEnumerator SetupSizes()
    {
        yield return null;
        yield return null;
        if (myUI == null)
        {
            yield break;
        }
        // Font sizes are scaled relative to a 752-pixel-high screen and truncated to whole pixels.
        // For example, 24px becomes 48px at a height of 1504, and 19px at a height of 600.
        float fontCorrection = Screen.height/752f;
        foreach (var item in myUI.document.body.getElementsByTagName("div"))
        {
            
            if (item.style.fontSize != null&&item.style.fontSize.Contains("px"))
            {
                
                int font = int.Parse(item.style.fontSize.Replace("px", string.Empty));
                font = (int)(font * fontCorrection);
                item.style.fontSize = font + "px";                
            }
        }
        yield return null;
        
        yield return null;
        if (myUI == null)
        {
            yield break;
        }
        // The document must contain an element with id "theContent"; its width becomes the sum of
        // its children's widths.
        var content = myUI.document.getElementById("theContent");
        int width = 0;
        foreach (var element in content.childNodes)
        {
            width += element.style.Computed.PixelWidth;
            
        }
        content.style.width = width + "px";
        // For example, with a maximum of 0.8 on a 1920-pixel screen the limit is 1536. A width of
        // 1000 gives (1000 + 2) / 1920 ≈ 0.522.
        if (width > maxPanelWidth*Screen.width)
        {
            menuBack.GetComponent<UIStretch>().relativeSize = new Vector2(maxPanelWidth, panelHeight);
        }
        else
        {
            float actualWidth = (width + 2f) / Screen.width;
            menuBack.GetComponent<UIStretch>().relativeSize = new Vector2(actualWidth, panelHeight);
        }
        myUI.UpdateResolution();
    }

    void LateUpdate()
    {
        if (myUI == null)
        {
            return;
        }
        //In Any mode beside the Annotation mode show the object buttons
        if (ModeManager.Instance.GetMode() == ModeManager.Mode.Annotation)
        {
            if (myUI.gameObject.activeInHierarchy)
            {
                myUI.gameObject.SetActive(false);
            }
            if (menu.activeInHierarchy)
            {
                menu.SetActive(false);
            }
            return;
        }
        else
        {
            if (!myUI.gameObject.activeInHierarchy)
            {
                myUI.gameObject.SetActive(true);
            }
            if (!menu.activeInHierarchy)
            {
                menu.SetActive(true);
            }
        }
        
        myUI.transform.position = menuBack.transform.position - menuBack.transform.forward * zDisplacement;

        Rect screenRect = menuBack.GetScreenRenderRect();
        int width = (int)screenRect.width;
        int height = (int)screenRect.height;
        
        // Each rebuild starts another SetupSizes, so this loop repeats until the panel size stops
        // changing.
        if (width != lastWidth || height != lastHeight)
        {
            UpdateUI();
        }
    }

    void UpdateUI()
    {
        Destroy(myUI.gameObject);
        myUI = null;
        CreateUI(currHtml);
    }

    // Drag page inside this object's HTML
    public void DragPageHorizontally(int amount)
    {
        // Clears any pending click so a drag cannot fire an action. The scroll is clamped to the
        // range from 0 to the content width minus the panel width. For example, with content 2000
        // wide and a panel 1500 wide, ScrollLeft 400 plus 200 exceeds 500, so it scrolls to 500.
        var content = myUI.document.getElementById("theContent");
        clickDown = null;
        if (content.style.Computed.ScrollLeft + amount < 0)
        {
            content.scrollTo(0, 0);
        }
        else if (content.style.Computed.ContentWidth < menuBack.GetScreenRenderRect().width)
        {
            content.scrollTo(0, 0);
        }
        else if (content.style.Computed.ScrollLeft + amount > content.style.Computed.ContentWidth- menuBack.GetScreenRenderRect().width)
        {
            content.scrollTo(content.style.Computed.ContentWidth - (int)menuBack.GetScreenRenderRect().width, 0);
        }
        else
        {
            content.scrollBy(amount, 0);
        }
    }

    public void OnClickDown(PowerUI.UIEvent myEvent)
    {
        clickDown = myEvent.target;
    }

    public void OnClickUp(PowerUI.UIEvent myEvent)
    {
        // Ignores a release without a matching press on the same element.
        if (clickDown == null || clickDown != myEvent.target) { return; }
        // The element's action attribute is passed on as the action name.
        UniqueLessonManager.Instance.ExecuteUniqueAction(myEvent.target["action"]);

    }

    public WorldUI GetUI()
    {
        return myUI;
    }
}
