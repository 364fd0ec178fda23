/*
 * Builds a full-screen PowerUI world-space menu from language-indexed HTML assets and keeps it
 * fitted to the screen and gated by unlocked scenes. Start creates the WorldUI, loads the page,
 * scales fonts, wires click listeners, builds the lesson indexes and starts Unibiller, and every
 * other member reads the WorldUI's document, so none of them can run before Start. Clicks go
 * through a press/release pair to InputClicked, which dispatches on each element's "action"
 * attribute to open scenes, buy locked ones, scroll the section strip or show an index panel.
 * Unlocked scene names live in the static _enabledScenes and in PlayerPrefs, which
 * EvaluateLockedScenes uses to swap preview images between normal and "_locked" files. LateUpdate
 * refits layout on resize and orientation change, shows loading progress, and expires the
 * on-screen message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using PowerUI;
using Input = UnityEngine.Input;

// This class reads xhtml and renders it
public class UIMainDemoHtmlCreator : MonoBehaviour, UIMainHtmlCreatorProtocol
{
    /// <summary>
    /// Any non-empty text is drawn by OnGUI as a full-screen box. LateUpdate clears it once
    /// msgTimer has gathered more than 3 seconds.
    /// </summary>
    private string msg = string.Empty;

    /// <summary>
    /// Set by AsyncLoadingLevel. While it is non-null, LateUpdate writes its progress into the
    /// "loadPerc" element.
    /// </summary>
    private AsyncOperation async;

    public GameObject rendererArea; // Injected in the editor
    public Camera uiCamera; // Injected in the editor

    /// <summary>
    /// Created in Start. Every method after that reads its document.
    /// </summary>
    private WorldUI myUI;

    public TextAsset[] HtmlFiles;
    /// <summary>
    /// If this array has no entry at GlobalSettings.languageIndex, scenes are loaded directly, with
    /// no loading page.
    /// </summary>
    public TextAsset[] loadingHtmls; // should be in the same order as HtmlFiles
    /// <summary>
    /// The list position N selects the target element "ContentIndexN" and is written as N+2 into
    /// the SceneStep actions of that index.
    /// </summary>
    public List<HtmlLanguageHeaders> lessonHeadersForIndexes;

    /// <summary>
    /// The value -1 never equals a real screen size, so the first LateUpdate always runs the resize
    /// branch.
    /// </summary>
    private int lastWidth = -1;
    private int lastHeight = -1;
    /// <summary>
    /// Read only once from the markup. Later resizes scale from this original value, so repeated
    /// calls never compound the scaling.
    /// </summary>
    private int origTextFontSize = -1; // stores the initial size of the font - then correts according to resolution
    private int origTitleFontSize = -1; // stores the initial size of the font of the titles - then correts according to resolution
    /// <summary>
    /// SetCorrectFontSizes shrinks the UI by one pixel only once and resets lastWidth, so the next
    /// LateUpdate restores the full size and forces a second layout pass.
    /// </summary>
    private bool forcedTitleCentering = false;
    /// <summary>
    /// Distance along the render area's forward axis at which the UI plane is placed.
    /// </summary>
    private float refZOffset = -0.01f;

    /// <summary>
    /// For example, a 20px original at the 752px reference height becomes 20 * 1.2 = 24px.
    /// </summary>
    private float fontMultiplyer = 1.2f; // How much bigger is the display from the original size of guide
    /// <summary>
    /// Holds the element under the last mouse press. DragSections and ScrollIndex clear it, so a
    /// drag or scroll in between cancels the click.
    /// </summary>
    private Element clicked;

    /// <summary>
    /// Stays -1 until the first DragSections call counts the divs with class "section".
    /// </summary>
    private int numberOfSections = -1;
    private Element sections;
    private Element background;
    private Element scrollLeft;
    private Element scrollRight;
    /// <summary>
    /// Scroll tween state, with positions in percent of the section strip's "left". scrollTime
    /// counts down from scrollTotalTime, and -1 means no tween is running.
    /// </summary>
    private float scrollTotalTime = 0.5f;
    private float scrollTarget;
    private float scrollTime = -1;
    private float scrollStartPos;
    /// <summary>
    /// Id of the open index panel, or empty when none is open.
    /// </summary>
    private string indexShowingID = string.Empty;
    /// <summary>
    /// The negative sign turns a positive wheel axis into a negative amount, scrolling the index
    /// toward its top. For example, an axis of 0.1 gives -25 pixels.
    /// </summary>
    private float mouseWhellSensitivity = -250;

    /// <summary>
    /// Remembers the last orientation seen, so the Expand buttons are shown or hidden only when the
    /// orientation changes.
    /// </summary>
    private bool isVertical = false;

    // Scenes that are destravadas
    public List<string> enabledScenes;
    /// <summary>
    /// Static, so it survives level loads. It is seeded from the inspector list only while it is
    /// null. Entries are compared with an "action" value after removing "Scene:".
    /// </summary>
    public static List<string> _enabledScenes;

    /// <summary>
    /// Filled in Start in the same order that getElementsByClassName("SectionPrevImg") returns.
    /// EvaluateLockedScenes finds an element's entry by that position.
    /// </summary>
    public static List<PowerUI.Css.ElementStyle> oldStyles;
    /// <summary>
    /// Item name to Unibiller item, built in BillerReady. BuyItem refuses to start a purchase when
    /// the name is missing here.
    /// </summary>
    private static Dictionary<string, PurchasableItem> purchasableItems;
    private float msgTimer = 0f;

    /// <summary>
    /// If an inspector field is empty, it still logs an error and then falls back to a lookup by
    /// object name.
    /// </summary>
    void Awake()
    {
        AnalyticsManager.OnSelectScene(Application.loadedLevelName);
        // Sets PowerUI's world input mode to Screen and starts PowerUI before Start creates the
        // WorldUI.
        UI.WorldInputMode = PowerUI.InputMode.Screen;
        UI.Start();

        // Resolve precisos
        if (rendererArea == null)
        {
            Debug.LogError("Inject the renderer area!");
            rendererArea = GameObject.Find("MainHtmlRenderArea");
        }
        if (uiCamera == null)
        {
            Debug.LogError("Inject the ui Camera!");
            uiCamera = GameObject.Find("Camera").camera;
        }
    }

    void Start()
    {
        // Sets PowerUI to render without an atlas and to update at a rate of 30.
        UI.RenderMode = RenderMode.NoAtlas;
        UI.SetRate(30);

        myUI = new PowerUI.WorldUI("MainHtml");
        // The layer of the gui plane that we must go to.
        int layer = LayerMask.NameToLayer("2D GUI");
        myUI.Layer = layer;

        // Set the input camera.
        PowerUI.Input.CameraFor3DInput = uiCamera;

        myUI.SetDimensions(Screen.width, Screen.height);
        // Uses half the screen height for both resolution values, and LateUpdate repeats this on
        // each resize.
        myUI.SetResolution(Screen.height / 2, Screen.height / 2);
        myUI.SetDepthResolution(0.05f);
        myUI.SetOrigin(0f, 1f);
        lastWidth = -1;
        lastHeight = -1;

        myUI.TextFilterMode = FilterMode.Point;

        // The page for the current language replaces the body, so elements looked up by id later
        // must exist in that asset.
        myUI.document.body.innerHTML = HtmlFiles[GlobalSettings.languageIndex].text;

        // Change position according to marker
        myUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward * refZOffset;

        StartCoroutine(SetCorrectFontSizes());
        RegisterActionListeners();

        // Caches the strip, background and arrow elements, counts the sections, and sets the arrow
        // visibility. The check below needs that count, which stays -1 until this call.
        DragSections(0); // runs once to compile the variables
        // With more than three sections, the strip slides in from -30% to 0 over 1 second.
        // SetScrollTimeBack restores the normal 0.5 second duration 2 seconds later.
        if (numberOfSections > 3)
        {
            scrollTotalTime = 1;
            StartCoroutine(SetScrollTimeBack());
            sections.style.left = "-30%";
            scrollStartPos = -30;
            scrollTarget = 0;
            scrollTime = scrollTotalTime;
            // Started by name so that StopCoroutine("TweenScroll") in InputClicked can stop it.
            StartCoroutine("TweenScroll");
        }

        StartCoroutine(SetIndexesContent());

        // Scenes destravadas
        if (_enabledScenes == null)
        {
            _enabledScenes = new List<string>();
            foreach (string scene in enabledScenes)
            {
                _enabledScenes.Add(scene);
            }
        }

        // Store old styles
        oldStyles = new List<PowerUI.Css.ElementStyle>();
        // Records each preview's style in document order. Scenes whose name (the action without
        // "Scene:") is stored in PlayerPrefs as "enabled" count as unlocked before the biller
        // reports.
        foreach (PowerUI.Element element in myUI.document.getElementsByClassName("SectionPrevImg"))
        {
            oldStyles.Add(element.style);
            if (element["action"] != null && PlayerPrefs.GetString(element["action"].Replace("Scene:", string.Empty) ) == "enabled") 
            {
                _enabledScenes.Add(element["action"].Replace("Scene:", string.Empty));
            }
        }

        // Unibiller-KIT CallBacks 
        Unibiller.onBillerReady += BillerReady;
        Unibiller.onDownloadCompletedEvent +=  DownloadCompletedEvent;
        Unibiller.onDownloadCompletedEventString +=  DownloadCompletedEventString;
        Unibiller.onDownloadFailedEvent +=  DownloadFailedEvent;
        Unibiller.onDownloadProgressedEvent +=  DownloadProgressedEvent;
        Unibiller.onPurchaseCancelled += PurchaseCancelled;
        Unibiller.onPurchaseCompleteEvent += PurchaseCompleteEvent;
        Unibiller.onPurchaseFailed += PurchaseFailed;
        Unibiller.onPurchaseRefunded += PurchaseRefunded;
        Unibiller.onTransactionsRestored += TransactionsRestored;
        Unibiller.onPurchaseComplete += ReloadAfterPurchase;
        
        // Initialisation finishes asynchronously. Its result arrives in BillerReady.
        Unibiller.Initialise();
        
        // Applies the locks from the inspector list and PlayerPrefs now. BillerReady applies them
        // again once the purchases are known.
        EvaluateLockedScenes();
    }

    #region Unibiller KIT CallBacks

	/// <summary>
	/// Only on SUCCESS or SUCCESS_WITH_ERRORS does this run. It marks each item with a purchase
	/// count above zero as enabled, marks every other item "disabled" in PlayerPrefs, and keys
	/// every item by name for BuyItem.
	/// </summary>
	public void BillerReady(UnibillState result)
	{
        Debug.Log("QueryItXpto");
		if (result == UnibillState.SUCCESS ||
			result == UnibillState.SUCCESS_WITH_ERRORS)
		{
			Debug.Log("Initial Success");
            if (_enabledScenes == null)
            {
                _enabledScenes = new List<string>();
                foreach (string scene in enabledScenes)
                {
                    _enabledScenes.Add(scene);
                }
            }
            // The dictionary is static, so it is created only when missing.
            if (purchasableItems == null)
            {
                purchasableItems = new Dictionary<string, PurchasableItem>();
            }
            // Varri os itens comprados
            foreach (PurchasableItem item in Unibiller.AllPurchasableItems)
            {
                // Verifica se já foi comprado e seta no enabled scenes
                if (Unibiller.GetPurchaseCount(item) > 0)
                {
                    _enabledScenes.Add(item.name);
                    PlayerPrefs.SetString(item.name, "enabled");
                }
                else
                {
                    PlayerPrefs.SetString(item.name, "disabled");
                }

                PlayerPrefs.Save();
                // Dictionary.Add throws if an item name is already a key.
                purchasableItems.Add(item.name, item);
            }

            // Revalua as scenes bloqueadas
            EvaluateLockedScenes();
		}
		else
		{
			// Unibill failed to initialise.
		}
	}

    private void DownloadCompletedEvent(PurchasableItem pi, System.IO.DirectoryInfo di)
    {
    }

    private void DownloadCompletedEventString(PurchasableItem pi, string s)
    {
    }

    private void DownloadFailedEvent(PurchasableItem pi, string s)
    {
    }

    private void DownloadProgressedEvent(PurchasableItem pi, int i) 
    {
    }

    private void PurchaseCancelled(PurchasableItem pi)
    {
    }

    private void PurchaseCompleteEvent(PurchaseEvent pe)
    {
    }

    private void PurchaseFailed(PurchasableItem pi)
    {
        // Shown for about 3 seconds by OnGUI.
        msg = "A compra não pôde ser realizada, tente mais tarde.";
    }

    private void PurchaseRefunded(PurchasableItem pi)
    {
    }

    private void TransactionsRestored(bool b)
    {
    }

    /// <summary>
    /// Only elements whose action names a scene are changed. Unlocked ones get back the background
    /// image recorded in oldStyles, and the rest get the "_locked" variant.
    /// </summary>
    public void EvaluateLockedScenes()
    {
        if (_enabledScenes == null)
        {
            _enabledScenes = new List<string>();
            foreach(string scene in enabledScenes)
            {
                _enabledScenes.Add(scene);
            }
        }

        // Varri os cadeados
        foreach (PowerUI.Element element in myUI.document.getElementsByClassName("SectionPrevImg"))
        {
            // Se estiver entre as enabledscenes vai reverter a imagem dela para o original!
            if (element["action"] != null && _enabledScenes.Contains(element["action"].Replace("Scene:", string.Empty)) )
            {
                // The element's position in a fresh class lookup matches its position in
                // oldStyles, because both lists come from the same query over the same document.
                element.style.backgroundImage = oldStyles[myUI.document.getElementsByClassName("SectionPrevImg").IndexOf(element)].backgroundImage;
            }
                // Trava:
            else if(element["action"] != null && element["action"].Contains("Scene:") )
            {
                // Strips ".png" and any "_locked", then appends "_locked.png", so both "a.png" and
                // "a_locked.png" become "a_locked.png".
                element.style.backgroundImage = oldStyles[myUI.document.getElementsByClassName("SectionPrevImg").IndexOf(element)].backgroundImage.Replace(".png", string.Empty).Replace("_locked", string.Empty) + "_locked.png";
            }


        }
    }

    #endregion

    /// <summary>
    /// Subscribed to onPurchaseComplete. It saves the unlock before loading build index 1.
    /// </summary>
    public void ReloadAfterPurchase(PurchasableItem pi)
    {
        _enabledScenes.Add(pi.name);
        Debug.Log("Bought " + pi.name);
        PlayerPrefs.SetString(pi.name, "enabled");
        PlayerPrefs.Save();
        msg = "A compra foi realizada com sucesso";
        Application.LoadLevel(1);
    }

    /// <summary>
    /// Recomputes text and title font sizes and paddings from the original pixel sizes against a
    /// 752px reference height. It waits two frames for layout, then sizes the preview images from
    /// their computed width and re-clamps the strip.
    /// </summary>
    private IEnumerator SetCorrectFontSizes()
    {
        string newFontSizeText;
        string newFontSizeTitle;
        string paddingText;
        string paddingTitle;

        // If several contentText or contentTitle divs exist, the last one found sets the original
        // size. int.Parse needs a plain integer followed by "px".
        if (origTextFontSize == -1)
        {
            foreach (Element element in myUI.document.body.getElementsByTagName("div"))
            {
                if (element["class"] != null && element["class"] == "contentText")
                {
                    origTextFontSize = int.Parse(element.style.fontSize.Replace("px", string.Empty));
                }

                if (element["class"] != null && element["class"] == "contentTitle")
                {
                    origTitleFontSize = int.Parse(element.style.fontSize.Replace("px", string.Empty));
                }
            }
        }

        // For example, an original 20px at screen height 1080 gives (int)(20 * 1.2 * 1080 / 752) =
        // 34px, and a padding of (int)(20 * 0.4 * 1080 / 752) = 11px.
        newFontSizeText = string.Empty + (int)(origTextFontSize * fontMultiplyer * Screen.height / 752f) + "px";
        paddingText = string.Empty + (int)(origTextFontSize * 0.4f * Screen.height / 752f) + "px";
        newFontSizeTitle = string.Empty + (int)(origTitleFontSize * fontMultiplyer * Screen.height / 752f) + "px";
        paddingTitle = string.Empty + (int)(origTitleFontSize * 0.4f * Screen.height / 752f) + "px";

        foreach (Element element in myUI.document.body.getElementsByTagName("div"))
        {
            if (element["class"] != null && element["class"] == "contentText")
            {
                element.style.fontSize = newFontSizeText;
                element.style.padding = paddingText;
            }

            if (element["class"] != null && element["class"] == "contentTitle")
            {
                element.style.fontSize = newFontSizeTitle;
                element.style.padding = paddingTitle;
            }
        }

        // Two frames pass so that the computed widths read below reflect the new font sizes.
        yield return null;
        yield return null;

        foreach (PowerUI.Element element in myUI.document.body.getElementsByTagName("div"))
        {
            if (element["class"] != null && element["class"] == "SectionPrevImg")
            {
                int elementWidth = element.style.Computed.PixelWidth;

                if (element["id"] != null && element["id"] == "EvoLogo")
                {
                    // The unary plus leaves the int unchanged, and adding "px" makes it a string.
                    // The height is 0.265 of the width.
                    element.style.height = + (int)(elementWidth * 0.265f) + "px";
                }
                else if (element["id"] != null && element["id"] == "EvoBritLogo")
                {
                    element.style.height = + (int)(elementWidth * 0.1685f) + "px";
                }
                else if (element["id"] != null && element["id"].Contains("Scroll") )
                {
                    // Ids containing "Scroll" are sized the other way, with the width taken from
                    // the computed height.
                    element.style.width = (int)(element.style.Computed.PixelHeight * 0.555f) + "px";
                }
                else
                {                    
                    // Any other preview is made square.
                    element.style.height = elementWidth + "px";
                }

                if (element["id"] != null && element["id"] == "Preview")
                {
                    // Centres the preview vertically, treating its height as equal to its width.
                    // For example, 300px on a 1000px screen gives 0.5 - 0.15 = 35%.
                    float top = 0.5f - elementWidth*0.5f/Screen.height;
                    element.style.top = top*100 + "%";
                }
            }
        }

        // Re-clamps the strip and updates the arrows after the sizes change.
        DragSections(0); // runs once to compile the variables

        // Change position according to marker
        myUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward * refZOffset;

        if (!forcedTitleCentering)
        {
            myUI.SetDimensions(Screen.width - 1, Screen.height - 1);
            lastWidth = -1;
            forcedTitleCentering = true;
        }
    }

    public void BuyItem(string sceneName)
    {
        // Shows an error message instead of buying when the biller is not ready or the scene has
        // no purchasable item.
        if (purchasableItems == null || !purchasableItems.ContainsKey(sceneName) || purchasableItems[sceneName] == null)
        {
            msg = "Não foi possível realizar a operação, tente mais tarde.";
            return;
        }
		// The result arrives through ReloadAfterPurchase or PurchaseFailed.
		Unibiller.initiatePurchase(purchasableItems[sceneName], string.Empty);
    }

    public void ConfigMessageHtml(PowerUI.WorldUI ui)
    {
    }

    /// <summary>
    /// Only divs and imgs that already have an action are wired here. SetIndexesContent wires the
    /// index entries it creates later.
    /// </summary>
    private void RegisterActionListeners()
    {
        foreach (Element element in myUI.document.body.getElementsByTagName("div"))
        {
            if (element["action"] != null)
            {
                element.OnMouseDown += new EventHandler(InputClickedDown);
                element.OnMouseUp += new EventHandler(InputClicked);
            }
        }
        foreach (Element element in myUI.document.body.getElementsByTagName("img"))
        {
            if (element["action"] != null)
            {
                element.OnMouseDown += new EventHandler(InputClickedDown);
                element.OnMouseUp += new EventHandler(InputClicked);
            }
        }
    }

    void LateUpdate()
    {
        // On any screen size change, this refits fonts, dimensions, resolution and position. The
        // font coroutine reads Screen.height directly, so starting it before SetDimensions is
        // fine.
        if (lastWidth != Screen.width || lastHeight != Screen.height)
        {
            lastWidth = Screen.width;
            lastHeight = Screen.height;

            StartCoroutine(SetCorrectFontSizes());

            myUI.SetDimensions(Screen.width, Screen.height);
            myUI.SetResolution(Screen.height / 2, Screen.height / 2);
            myUI.SetDepthResolution(0.05f);

            myUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward * refZOffset;
            myUI.UpdateResolution();
        }

        if (async != null)
        {
            string perc;
            // Progress runs from 0 to 1, so 0.456 is shown as "45%".
            perc = ((int)(async.progress * 100)).ToString();

            myUI.document.getElementById("loadPerc").innerHTML = perc + "%";
        }

        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            // Has an effect only while an index panel is open.
            ScrollIndex((int)(Input.GetAxis("Mouse ScrollWheel") * mouseWhellSensitivity));
        }

        // Close application with esc key
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();

        // Switching to portrait hides the open index and all Expand buttons. Switching back only
        // shows the buttons again, and the index stays closed.
        if (Screen.width < Screen.height && !isVertical)
        {
            isVertical = true;

            if (indexShowingID != string.Empty)
            {
                myUI.document.getElementById(indexShowingID).style.display = "none";
                myUI.document.getElementById(indexShowingID + "Hide").style.display = "none";
            }
            // esconder os botões de expandir index
            foreach (Element e in myUI.document.body.getElementsByTagName("div"))
            {
                if (e["action"] != null && e["action"].Contains("Expand:"))
                {
                    e.style.display = "none";
                }
            }

        }
        else if (Screen.width >= Screen.height && isVertical)
        {
            isVertical = false;
            // Mostrar os botões de expandir index
            foreach (Element e in myUI.document.body.getElementsByTagName("div"))
            {
                if (e["action"] != null && e["action"].Contains("Expand:"))
                {
                    e.style.display = "inline-block";
                }
            }
        }

        bool control = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
        bool shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        // change window and fullscreen
        if (Input.GetKeyDown(KeyCode.F) && control && shift)
        {
            Debug.Log("Switching resolution");
            if (Screen.fullScreen)
            {
                Resolution[] resolutions = Screen.resolutions; //dynamically get all resoltions
                Screen.SetResolution((int)(resolutions[resolutions.Length - 1].width*0.75f), (int)(resolutions[resolutions.Length - 1].height*0.75f), false);
            }
            else
            {
                Screen.SetResolution(5000, 5000, true); // sets fullscreen
            }
        }

        if (msg != string.Empty)
        {
            // The timer grows only while a message is set, and it is reset whenever the message
            // expires.
            if ((msgTimer += Time.deltaTime) > 3)
            {
                msgTimer = 0;
                msg = string.Empty;
            }
        }
    }

    /// <summary>
    /// Input for setting pressed
    /// </summary>
    public void InputClickedDown(UIEvent myEvent)
    {
        clicked = myEvent.target;
    }

    /// <summary>
    /// Acts only when the release lands on the element that was pressed. The checks are separate
    /// ifs, so one action string can match more than one branch.
    /// </summary>
    public void InputClicked(UIEvent myEvent)
    {
        if (clicked == null || clicked != myEvent.target)
        {
            return;
        }
        clicked = null;
        string action = myEvent.target["action"];
        Debug.Log(action);
        if (action == "closeApplication")
        {
            Application.Quit();
        }
        // An unlocked scene loads directly or behind the loading page. A locked scene starts a
        // purchase instead.
        if (action.StartsWith("Scene:"))
        {
            if (loadingHtmls.Length <= GlobalSettings.languageIndex)
            {
                // direct load
                if (_enabledScenes.Contains(myEvent.target["action"].Replace("Scene:", string.Empty)))
                {
                    Application.LoadLevel(myEvent.target["action"].Replace("Scene:", string.Empty));
                }
                else
                {
                    BuyItem(myEvent.target["action"].Replace("Scene:", string.Empty));
                    return;
                }
            }
            else
            {
                if (_enabledScenes.Contains(myEvent.target["action"].Replace("Scene:", string.Empty)))
                {
                    myUI.document.body.innerHTML = loadingHtmls[GlobalSettings.languageIndex].text;
                    StartCoroutine(AsyncLoadingLevel(myEvent.target["action"].Replace("Scene:", string.Empty)));
                }
                else
                {
                    BuyItem(myEvent.target["action"].Replace("Scene:", string.Empty));
                    return;
                }
            }
        }
        // The format is "SceneStep:N:stepId". The scene name comes from the first child of the
        // parent of the element with id "Plus(N-1)". Index list entry 0 writes N=2, which selects
        // "Plus1".
        if (action.StartsWith("SceneStep:"))
        {
            string[] vect = action.Replace("SceneStep:", string.Empty).Split(':');
            
            Debug.Log(myUI.document.body.getElementByAttribute("id", "Plus" + (int.Parse(vect[0])-1)).parentNode.firstChild["action"].Replace("Scene:", string.Empty));   

            if (_enabledScenes.Contains(myUI.document.body.getElementByAttribute("id", "Plus" + (int.Parse(vect[0]) - 1)).parentNode.firstChild["action"].Replace("Scene:", string.Empty)))
            {
                // Cria um gameobject para iniciar a cena em um ponto específico
                GameObject go = new GameObject("SceneInitialStepSelector");
                int fullTopIndex = (int.Parse(vect[0])-1);
                Element fullTop = myUI.document.getElementById("Plus" + fullTopIndex);
                string scene = fullTop.parentNode.firstChild["action"].Replace("Scene:", string.Empty);
                StartSceneAtParticularStep sceneAtParticularStep = go.AddComponent<StartSceneAtParticularStep>();
                sceneAtParticularStep.stepName = vect[1];
                sceneAtParticularStep.scene = scene;
                // The selector object survives the level load so that the new scene can read the
                // step name and the scene name.
                DontDestroyOnLoad(go);

                if (loadingHtmls.Length <= GlobalSettings.languageIndex)
                {
                    // direct load
                    Application.LoadLevel(scene);
                }
                else
                {
                    myUI.document.body.innerHTML = loadingHtmls[GlobalSettings.languageIndex].text;
                    StartCoroutine(AsyncLoadingLevel(scene));
                }
            }else
            {
                BuyItem(myUI.document.body.getElementByAttribute("id", "Plus" + (int.Parse(vect[0]) - 1)).parentNode.firstChild["action"].Replace("Scene:", string.Empty));
            }
        }

        if (action == "ScrollLeft")
        {
            StopCoroutine("TweenScroll");
            // If a tween is running, the step is taken from its pending target, so repeated clicks
            // add up. If no tween is running, it starts from the current left.
            if (scrollTime < 0)
            {
                scrollStartPos = float.Parse(sections.style.left.Replace("%", string.Empty));
            }
            else 
            {
                scrollStartPos = scrollTarget;
            }
            // Sections sit 32% apart. For example, from -50: floor(-49 / 32) = -2, giving a target
            // of -32. The result is never allowed above 0.
            int currentPos = Mathf.FloorToInt((scrollStartPos + 1)/32);
            scrollTarget = 32*(currentPos + 1);
            if (scrollTarget > 0)
            {
                scrollTarget = 0;
            }

            // The tween starts from where the strip is drawn now, not from the previous target.
            scrollStartPos = float.Parse(sections.style.left.Replace("%", string.Empty));
            scrollTime = scrollTotalTime;
            StartCoroutine("TweenScroll");
        }

        if (action == "ScrollRight")
        {
            float lastScroll = 0;
            if (numberOfSections > 3)
            {
                // For example, 5 sections give -60, the furthest the strip may move.
                lastScroll = (100 - numberOfSections * 32) ;
            }

            StopCoroutine("TweenScroll");

            if (scrollTime < 0)
            {
                scrollStartPos = float.Parse(sections.style.left.Replace("%", string.Empty));
            }
            else
            {
                scrollStartPos = scrollTarget;
            }

            // For example, from 0: ceil(-1 / 32) = 0, giving -32. From -32: ceil(-33 / 32) = -1,
            // giving -64, which is clamped to -60 when there are 5 sections.
            int currentPos = Mathf.CeilToInt((scrollStartPos - 1)/32);
            scrollTarget = 32 * (currentPos - 1);
            if (scrollTarget < lastScroll)
            {
                scrollTarget = lastScroll;
            }

            scrollStartPos = float.Parse(sections.style.left.Replace("%", string.Empty));
            scrollTime = scrollTotalTime;
            StartCoroutine("TweenScroll");
        }

        // Only one index panel is open at a time. The panel and its "Hide" element are shown, its
        // scrollable part is reset to the top, and the fonts are refitted.
        if (action.StartsWith("Expand:"))
        {
            // Check if there is an index open:
            if (indexShowingID != string.Empty)
            {
                myUI.document.getElementById(indexShowingID).style.display = "none";
                myUI.document.getElementById(indexShowingID + "Hide").style.display = "none";
            }

            string newID = action.Replace("Expand:", string.Empty);
            myUI.document.getElementById(newID).style.display = "inline-block";
            myUI.document.getElementById(newID + "Hide").style.display = "inline-block";
            myUI.document.getElementById(newID + "Scrollable").scrollTo(0);
            indexShowingID = newID;
            StartCoroutine(SetCorrectFontSizes());
        }

        if (action.StartsWith("Hide:"))
        {
            string newID = action.Replace("Hide:", string.Empty);
            myUI.document.getElementById(newID).style.display = "none";
            myUI.document.getElementById(newID + "Hide").style.display = "none";
            indexShowingID = string.Empty;

            StartCoroutine(SetCorrectFontSizes());
        }
    }

    /// <summary>
    /// Moves the strip by a pixel amount, clamped between 0 and the last scroll position, and moves
    /// the background by half that for depth. On the first call, it caches the elements and counts
    /// the sections.
    /// </summary>
    public void DragSections(float amount)
    {
        if (sections == null)
        {
            sections = myUI.document.getElementById("sections");
            background = myUI.document.getElementById("background");
            scrollLeft = myUI.document.getElementById("ScrollLeft");
            scrollRight = myUI.document.getElementById("ScrollRight");
            numberOfSections = 0;
            foreach (Element element in myUI.document.body.getElementsByTagName("div"))
            {
                if (element["class"] != null && element["class"] == "section")
                {
                    numberOfSections++;
                }
            }
        }

        clicked = null;

        // Converts pixels to percent of screen width. For example, 192px on a 1920px screen is
        // 10%.
        float amountPercentage = amount * 100 / Screen.width;
        float currentPos = float.Parse(sections.style.left.Replace("%", string.Empty));

        // Max scroll for left
        float lastScroll = 0;
        if (numberOfSections > 3)
        {
            lastScroll = (100 - numberOfSections * 32);
        }

        float newPos = currentPos + amountPercentage;
        if ( newPos > 0)
        {
            newPos = 0;
        }else if(newPos < lastScroll)
        {
            newPos = lastScroll;
        }
        sections.style.left = newPos + "%";
        background.style.left = newPos * 0.5f + "%";

        // The left arrow is shown only when the strip is off its start. The right arrow is hidden
        // once the strip reaches its last position.
        if (newPos < 0)
        {
            scrollLeft.style.display = "block";
        }
        else
        {
            scrollLeft.style.display = "none";
        }

        if (newPos <= lastScroll)
        {
            scrollRight.style.display = "none";
        }
        else
        {
            scrollRight.style.display = "block";
        }

        // Resolve font changes in case of scroll
        if (amount != 0)
        {
            StartCoroutine(SetCorrectFontSizes() );
        }

    }

    /// <summary>
    /// The visible height is taken as 0.7 * 0.85 = 0.595 of the screen, for example 595px on a
    /// 1000px screen. The scroll offset is clamped to between 0 and the content height minus that
    /// value.
    /// </summary>
    public void ScrollIndex(int amount)
    {
        if (indexShowingID != string.Empty)
        {
            clicked = null;
            PowerUI.Element indexScrollable = myUI.document.getElementById(indexShowingID + "Scrollable");


            float textHeight = Screen.height * 0.7f;
            textHeight *= 0.85f;
            // The index it's too small and can't go any furthe
            if (indexScrollable.style.Computed.ContentHeight < textHeight)
            {
                indexScrollable.scrollTo(0);
                return;
            }           
            
            if (indexScrollable.style.Computed.ScrollTop + amount < 0)
            {
                indexScrollable.scrollTo(0);
            }
            else if (indexScrollable.style.Computed.ScrollTop + amount > indexScrollable.style.Computed.ContentHeight - textHeight)
            {
                indexScrollable.scrollTo(0, indexScrollable.style.Computed.ContentHeight - (int)textHeight);
            }
            else
            {
                indexScrollable.scrollBy(0, amount);
            }
        }
    }

    /// <summary>
    /// Animates the sections towards the scroll target with an eased movement
    /// </summary>
    private IEnumerator TweenScroll()
    {
        if (sections == null)
        {
            DragSections(0);
        }

        while (scrollTime > 0)
        {
            scrollTime -= Time.deltaTime;
            if (scrollTime > 0)
            {
                // The sine ease maps progress 0, 0.5 and 1 to 0, 0.5 and 1, starting and ending
                // slowly. For example, halfway from -30 to 0 gives -15.
                float tweenPerc = 1 - scrollTime / scrollTotalTime;
                tweenPerc = (Mathf.Sin(Mathf.PI * tweenPerc - (Mathf.PI * 0.5f)) + 1) * 0.5f;
                float scroll = scrollStartPos + (scrollTarget - scrollStartPos) * tweenPerc;
                sections.style.left = scroll + "%";
                background.style.left = scroll * 0.5f + "%";
            }
            else
            {
                // The last step snaps to the target, marks the tween idle, and refreshes the
                // arrows.
                sections.style.left = scrollTarget + "%";
                background.style.left = scrollTarget * 0.5f + "%";
                scrollTime = -1;
                DragSections(0); // correts the side buttons opacity
            }
            yield return null;
        }
    }

    private IEnumerator SetScrollTimeBack()
    {
        // Undoes the one-second intro duration set in Start.
        yield return new WaitForSeconds(2);
        scrollTotalTime = 0.5f;
    }

    /// <summary>
    /// For each lesson header asset in the current language, this parses the asset in a temporary
    /// WorldUI and builds numbered index HTML. It puts the HTML into "ContentIndexN" and wires the
    /// step entries. Frames are yielded so each parse and insertion is laid out before it is read.
    /// </summary>
    private IEnumerator SetIndexesContent()
    {
        yield return null;
        for (int index = 0; index < lessonHeadersForIndexes.Count; index++)
        {
            PowerUI.WorldUI tmp = new PowerUI.WorldUI("TempIndexReader");
            tmp.document.body.innerHTML = lessonHeadersForIndexes[index].headers[GlobalSettings.languageIndex].text;
            yield return null;
            StringBuilder anIndex = new StringBuilder();
            anIndex.Append("<div id='Index"+index+"Scrollable' style='line-height:1.6;'>");
            anIndex.Append("<div class='contentTitle' style='left:10px; top:10px;'>" + MessageStrings.GetMessage("INDEX_HEADER") + "</div>");
            int lessonIndex = 1;
            int partIndex = 1;
            foreach (Element element in tmp.document.body.getElementsByTagName("div"))
            {
                if (element["class"] != null && element["class"] == "lessonHeader")
                {
                    // Barra de divisão entre lessons
                    anIndex.Append("<center><div style='border:solid; border-bottom:1px; border-color:#C0C6DF; padding-top:10px; width:92%;'></div></center>");

                    // Lessons are numbered from 1. Part numbering restarts at 1 after each lesson.
                    string lessonIndexShow = "<span style='font-size:0.7em;'>" + lessonIndex + ". </span>";

                    string name = "<div>" + lessonIndexShow + element.innerHTML.Replace("<div>", string.Empty).Replace("</div>", string.Empty) + "</div>";

                    anIndex.Append("<div class=\"indexLesson\" id=\"" + element["id"] +"\">" + name + "</div>");
                    lessonIndex++;
                    partIndex = 1;
                }
                if (element["class"] != null && element["class"] == "lessonPartStepCombinedTop")
                {
                    // lessonIndex has already moved past the current lesson, so lessonIndex - 1 is
                    // its number. The third part of lesson 2 shows "2.3. ".
                    string partIndexShow = "<span style='font-size:0.7em;'>" + (lessonIndex - 1) + "." + partIndex + ". </span>";
                    string name = partIndexShow + element.innerHTML;

                    anIndex.Append("<div class=\"indexPart\" id=\"" + element["id"] + "\">" + name + "</div>");
                    partIndex++;
                }
                if (element["class"] != null && element["class"] == "lessonStepHeader")
                {
                    // Only step entries get an action. Their N is index+2, which InputClicked
                    // turns back into "Plus(index+1)".
                    anIndex.Append("<div class='indexStep' action='SceneStep:" + (index+2) + ":" + element["id"] + "' id='" + element["id"] + "'>" + element.innerHTML + "</div>");
                }
            }
            anIndex.Append("</div>");
            myUI.document.getElementById("ContentIndex" + index).innerHTML = anIndex.ToString();
            yield return null;
            // Adicionar os listeners aos botoes do index
            foreach (Element btn in myUI.document.getElementById("Index" + index + "Scrollable").childNodes)
            {
                if (btn["action"] != null && btn["action"] != string.Empty)
                {
                    btn.OnMouseDown += new EventHandler(InputClickedDown);
                    btn.OnMouseUp += new EventHandler(InputClicked);
                }
            }
        }
    }

    /// <summary>
    /// Waits two frames so the loading page is laid out. It then scales "loadPerc" with the same
    /// formula as SetCorrectFontSizes and starts the load, whose progress LateUpdate displays.
    /// </summary>
    private IEnumerator AsyncLoadingLevel(string level)
    {
        yield return null;
        yield return null;

        int fontSize = int.Parse(myUI.document.getElementById("loadPerc").style.fontSize.Replace("px", string.Empty));

        string newFontSizeText = string.Empty + (int)(fontSize * fontMultiplyer * Screen.height / 752f) + "px";

        myUI.document.getElementById("loadPerc").style.fontSize = newFontSizeText;

        async = Application.LoadLevelAsync(level);
        yield return async;
    }
    
    /// <summary>
    /// Same steps as the string overload, but loads by build index.
    /// </summary>
    private IEnumerator AsyncLoadingLevel(int level)
    {
        yield return null;
        yield return null;

        int fontSize = int.Parse(myUI.document.getElementById("loadPerc").style.fontSize.Replace("px", string.Empty));
        
        string newFontSizeText = string.Empty + (int)(fontSize * fontMultiplyer * Screen.height / 752f) + "px";
        
        myUI.document.getElementById("loadPerc").style.fontSize = newFontSizeText;
        
        async = Application.LoadLevelAsync(level);
        yield return async;
    }

    void OnGUI()
    {
        if (msg != string.Empty)
        {
            // Display the message
            GUI.Box(new Rect(0,0, Screen.width,Screen.height), msg);
        }
    }
}
