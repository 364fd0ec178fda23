/*
 * Runs a product-key activation screen as HTML in a PowerUI world-space panel, putting
 * per-language page templates into the "container" element as the flow moves on. Input comes from
 * mouse down/up handlers attached to every div that has an "action" attribute, and from Tab and
 * Enter while a key is being asked for. Each action either sends data through the SecurityHelper
 * component on the same object, opens the browser, or switches page. The public methods are the
 * entry points for reporting results back. Every page swap is followed by re-registering listeners
 * and re-running font scaling, because the new elements have neither.
 */
using UnityEngine;
using System.Collections;
using PowerUI;
using System.Collections.Generic;

public class SecurityHtmlCheck : MonoBehaviour
{
    [HideInInspector]
    private string msg = string.Empty;
    
    /// <summary>
    /// The screen the flow is on; Update reads only askingPK (key input) and loadingFirst (progress
    /// display), and the other values are just recorded.
    /// </summary>
    private enum SecurityState{
        askingPK,
        waiting,
        askingOverride,
        loadingFirst,
        browserRegistration,
        warningUpdate,
        warningNewVersion,
        showMessage
    }

    private AsyncOperation async;

    /// <summary>
    /// Each array holds one HTML template per language, indexed by GlobalSettings.languageIndex, so
    /// every array needs an entry at that index.
    /// </summary>
    public TextAsset[] askingProductKey;
    public TextAsset[] waitingForServer;
    public TextAsset[] activationSuccessful;    
    public TextAsset[] activationOverride;

    /// <summary>
    /// Numbered arrays match fail numbers 1 to 6 in ActivationFailed; activationFailed is used for
    /// any other number.
    /// </summary>
    public TextAsset[] activationFailed1;
    public TextAsset[] activationFailed2;
    public TextAsset[] activationFailed3;
    public TextAsset[] activationFailed4;
    public TextAsset[] activationFailed5;
    public TextAsset[] activationFailed6;
    public TextAsset[] activationFailed;

    public TextAsset[] updateMessage;
    public TextAsset[] updateMessageBreak;

    public TextAsset[] browserActv;

    public GameObject rendererArea;
    public Camera uiCamera;

    PowerUI.WorldUI myUI;

    public GameObject mainUIRoot;

    /// <summary>
    /// Starts at askingPK to match the page Start loads.
    /// </summary>
    SecurityState state = SecurityState.askingPK;

    /// <summary>
    /// Last screen size seen; Update compares against these to detect a resize, and ForceResize
    /// sets lastWidth to -1 to trigger one.
    /// </summary>
    int lastWidth = 0;
    int lastHeight = 0;
    /// <summary>
    /// -1 means not yet read; the base size is taken once from the first contentText div so
    /// repeated rescaling never compounds.
    /// </summary>
    private int origTextFontSize = -1;

    /// <summary>
    /// Element under the pointer at mouse-down; a release counts as a click only on this same
    /// element.
    /// </summary>
    private PowerUI.Element clicked = null;

    /// <summary>
    /// True when a "RequestInAppKey" object exists at Awake; then quitApp continues to the success
    /// path instead of quitting, and that object is destroyed on success.
    /// </summary>
    bool askedForInAppKey = false;

    private string currKey = string.Empty;
    private string updatePath = string.Empty;
    private string updateVersion = string.Empty;

    /// <summary>
    /// Starts PowerUI with screen input and, for any reference left empty in the inspector, logs an
    /// error and looks the object up by name.
    /// </summary>
    void Awake(){
        UI.WorldInputMode = PowerUI.InputMode.Screen;

        UI.Start();

        if(rendererArea == null){
            Debug.LogError("Inject the renderer area!");
            rendererArea = GameObject.Find("HtmlRenderArea");
        }

        if(uiCamera == null){
            Debug.LogError("Inject the ui Camera!");
            uiCamera = GameObject.Find("MainUICamera").camera;
        }

        if(mainUIRoot == null){
            Debug.LogError("Inject the main ui root!");
            mainUIRoot = GameObject.Find("Main UI Root (2D)");
        }

        securityHelper = gameObject.GetComponent<SecurityHelper>();

        if(GameObject.Find("RequestInAppKey") != null){
            askedForInAppKey = true;
        }
    }

    SecurityHelper securityHelper;

    /// <summary>
    /// Places the panel 0.05 units against the render area's forward direction.
    /// </summary>
    float refZOffset = -0.05f;
    
    void Start(){
        AnalyticsManager.OnApplicationOpen();

        UI.RenderMode = PowerUI.RenderMode.NoAtlas;
        UI.SetRate(30);
        myUI = new PowerUI.WorldUI("SecHtml", 0, 0);
        myUI.Layer = LayerMask.NameToLayer("2D GUI");
        PowerUI.Input.CameraFor3DInput = uiCamera;

        // Both resolution arguments come from screen height, e.g. a 1080 px tall screen gives 540
        // and 540.
        myUI.SetDimensions(Screen.width, Screen.height);
        myUI.SetResolution(Screen.height/2, Screen.height/2);
        myUI.SetDepthResolution(0.01f);

        lastWidth = Screen.width;
        lastHeight = Screen.height;

        myUI.TextFilterMode = FilterMode.Point;

        // The page must be loaded before font scaling and listener registration, since both scan
        // the current document.
        myUI.document.body.innerHTML = askingProductKey[GlobalSettings.languageIndex].text;
        myUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward * refZOffset;

        StartCoroutine(SetCorrectFontSizes());

        RegisterActionListeners();
            

        string appNameVersion = GlobalSettings.appDisplayName.ToUpper() + " - v" + GlobalSettings.macroVersion + "." + GlobalSettings.microVersion;
        myUI.document.getElementById("appNameVersion").innerHTML = appNameVersion;

        // An already validated install skips the key page and goes straight to success and level
        // loading.
        if(securityHelper.IsValidated()){
            ActivationSuccessful();
        }
    }
    /// <summary>
    /// Scales contentText divs and contentText/inputContent textareas by screen height against a
    /// 752 px reference. Example: base 20px at height 1080 gives 20*1.6*1080/752 = 45.96, truncated
    /// to 45px, and padding 20*0.4*1080/752 = 11.49, truncated to 11px.
    /// </summary>
    IEnumerator SetCorrectFontSizes(){
        if(origTextFontSize == -1){
            foreach(PowerUI.Element e in myUI.document.body.getElementsByTagName("div")){
                if(e["class"] != null){
                    if( e["class"] == "contentText"){
                        // The style must be a plain integer pixel value like "20px", or int.Parse
                        // throws.
                        origTextFontSize = int.Parse(e.style.fontSize.Replace("px", string.Empty));
                        break;
                    }
                }
            }
        }

        string newFontSizeText = string.Empty + ((int)(origTextFontSize * fontMultiplyer * Screen.height / 752f)) + "px";
        string paddingText = string.Empty + ((int)(origTextFontSize * 0.4f * Screen.height / 752f)) + "px";

        foreach(PowerUI.Element e in myUI.document.body.getElementsByTagName("div")){
            if(e["class"] != null){
                if( e["class"] == "contentText"){
                    e.style.fontSize = newFontSizeText;
                    e.style.padding = paddingText;
                }
            }
        }
        foreach(PowerUI.Element e in myUI.document.body.getElementsByTagName("textarea")){
            if(e["class"] != null){
                if( e["class"] == "contentText" || e["class"] == "inputContent"){
                    e.style.fontSize = newFontSizeText;
                    e.style.padding = paddingText;
                }
            }
        }

        // Two frames let the panel lay out, so the logo's computed width can be read; its height
        // is then set to that width, making it square.
        yield return null;
        yield return null;
        PowerUI.Element logo = myUI.document.getElementById("logo");
        if(logo != null){
            logo.style.height = logo.style.Computed.PixelWidth  + "px";
        }
    }

    float fontMultiplyer = 1.6f;

    void Update(){
        // On a size change, the panel is resized, rescaled, repositioned and redrawn, and
        // lastWidth/lastHeight record the new size.
        if(lastWidth != Screen.width || lastHeight != Screen.height){
            lastWidth = Screen.width;
            lastHeight = Screen.height;
            myUI.SetDimensions(Screen.width, Screen.height);
            myUI.SetResolution(Screen.height/2, Screen.height/2);
            myUI.SetDepthResolution(0.01f);
            StartCoroutine(SetCorrectFontSizes());

            myUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward * refZOffset;
            
            myUI.UpdateResolution();
        }   

        if(state == SecurityState.askingPK){
            if (UnityEngine.Input.GetKeyDown(KeyCode.Tab)){
                myUI.document.getElementById("KeyCodeInput").Focus();
            }

            
            if(UnityEngine.Input.GetKeyDown(KeyCode.Return) || UnityEngine.Input.GetKeyDown(KeyCode.KeypadEnter)){
                KeySubmitted(myUI.document.getElementById("KeyCodeInput").value.Trim(), false);
            }
        }

        if (state == SecurityState.loadingFirst){
            // progress runs from 0 to 1, e.g. 0.45 shows "45%". async is already assigned here
            // because StartCoroutine runs LoadFirstLevel up to its first yield before returning.
            string loadingPorcentage = ((int)(async.progress*100f)).ToString();
            myUI.document.getElementById("loadPercentage").innerHTML = loadingPorcentage + "%";
        }
    }

    void OnGUI(){
        if(msg != string.Empty){
            GUI.Box(new Rect(0f, 0f, 800f, 500f), msg);
        }
    }

    /// <summary>
    /// First half of a click: only remembers the pressed element.
    /// </summary>
    public void InputClickedDown(PowerUI.UIEvent myEvent)
    {
        clicked = myEvent.target;
    }

    /// <summary>
    /// Second half: a release over a different element, or with no recorded press, is ignored.
    /// </summary>
    public void InputClicked(PowerUI.UIEvent myEvent)
    { 
        if(clicked == null || clicked != myEvent.target){
            return;
        }

        // The clicked div's "action" attribute picks the branch; unknown actions do nothing.
        string action = myEvent.target["action"];
        if(action == "activateKey"){
            KeySubmitted(myUI.document.getElementById("KeyCodeInput").value.Trim(), false);
        }
        else if(action == "quitApp"){
            if(askedForInAppKey){
                ActivationSuccessful();
            }
            else{
                Debug.Log("Quitting app");
                Application.Quit();
            }
        }
        else if(action == "tryToActivateAgain"){
            TryNewActivation();
        }
        else if(action == "doOverride"){
            // Resends the key stored by the last KeySubmitted with override set.
            KeySubmitted(currKey, true); 
        }
        else if(action == "DismissMessage"){
            DoneShowingUpdateMessage();
        }
        else if(action == "GoToUpdateSite"){
            Application.OpenURL(updatePath);
        }
        else if(action == "IgnoreUpdate"){
            // Destroy takes effect at the end of the frame, so the ignored version is still saved
            // to PlayerPrefs under "IgnoredUpdate".
            DoneShowingUpdateMessage();
            PlayerPrefs.SetString("IgnoredUpdate", updateVersion);
        }
            else if(action == "tryBrowser"){
            string ek = "ENCRYPTION_KEY_PLACEHOLDER";
            // Only the first device id is sent, so the list must hold at least one entry.
            List<string> uniques = SecurityHelper.GetUniqueDeviceIds();
            string deviceIds = uniques[0];

            // Key, device id, app name and major version are joined with "<<>>", encrypted,
            // URL-escaped and opened in the browser, after which the browser-registration page is
            // shown.
            string inputToServer = currKey + "<<>>" + deviceIds + "<<>>" + GlobalSettings.appName + "<<>>" + GlobalSettings.macroVersion;
            string inputEncrypt = SecurityHelper.Encrypt(inputToServer, ek);
            string escapedString = WWW.EscapeURL(inputEncrypt);

            Application.OpenURL("http://activation.example/authenticator?action=browserReg&actvCode=" + escapedString);

            myUI.document.getElementById("container").innerHTML = browserActv[GlobalSettings.languageIndex].text;
                        
            RegisterActionListeners();
            StartCoroutine(SetCorrectFontSizes());
        }
        else if(action == "activateCode"){
            // Sends the code typed into NavCodeInput with the first device id, app name and
            // current key for checking.
            List<string> uniques = SecurityHelper.GetUniqueDeviceIds();
            string deviceIds = uniques[0];

            securityHelper.CheckBrowserCode(myUI.document.getElementById("NavCodeInput").value.Trim(), deviceIds, GlobalSettings.appName, currKey);
        }
    }

    /// <summary>
    /// Stores the key so an override can resend it, shows the waiting page, sets state to waiting,
    /// then asks the server, passing the override flag.
    /// </summary>
    public void KeySubmitted(string key, bool shouldOverride){
        currKey = key;
        myUI.document.getElementById("container").innerHTML = waitingForServer[GlobalSettings.languageIndex].text;
                    
        RegisterActionListeners();
        StartCoroutine(SetCorrectFontSizes());

        state = SecurityState.waiting;
        securityHelper.CheckKeyOnServer(key, shouldOverride);
    }
    /// <summary>
    /// Shows the success page, removes the in-app key request object if one was found, and starts
    /// loading the next level with state set to loadingFirst.
    /// </summary>
    public void ActivationSuccessful(){
        AnalyticsManager.OnLoginTry(SecurityHelper.GetPKFromTxtFile().ToNotNull(),true,AnalyticsManager.AnalyticsData.LoginTry.ErrorType.None);
        myUI.document.getElementById("container").innerHTML = activationSuccessful[GlobalSettings.languageIndex].text;
        RegisterActionListeners();

        if(askedForInAppKey){
            Destroy(GameObject.Find("RequestInAppKey"));
        }

        StartCoroutine(SetCorrectFontSizes());
        state = SecurityState.loadingFirst;
        StartCoroutine(LoadFirstLevel());
    }

    /// <summary>
    /// Chooses the failure page by number and leaves state as waiting, so key input stays off until
    /// TryNewActivation.
    /// </summary>
    public void ActivationFailed(int failNumber){
        if(failNumber == 1){
            myUI.document.getElementById("container").innerHTML = activationFailed1[GlobalSettings.languageIndex].text;
        }else if(failNumber == 2){
            myUI.document.getElementById("container").innerHTML = activationFailed2[GlobalSettings.languageIndex].text;
        }else if(failNumber == 3){
            myUI.document.getElementById("container").innerHTML = activationFailed3[GlobalSettings.languageIndex].text;
        }else if(failNumber == 4){
            myUI.document.getElementById("container").innerHTML = activationFailed4[GlobalSettings.languageIndex].text;
        }else if(failNumber == 5){
            myUI.document.getElementById("container").innerHTML = activationFailed5[GlobalSettings.languageIndex].text;
        }else if(failNumber == 6){
            myUI.document.getElementById("container").innerHTML = activationFailed6[GlobalSettings.languageIndex].text;
        }else{
            myUI.document.getElementById("container").innerHTML = activationFailed[GlobalSettings.languageIndex].text;
        }



        RegisterActionListeners();
        
        state = SecurityState.waiting;
        StartCoroutine(SetCorrectFontSizes());
    }
    private void TryNewActivation(){
        // Replaces the whole document, not just the container, so the version label must be filled
        // in again.
        myUI.document.innerHTML = askingProductKey[GlobalSettings.languageIndex].text;
        RegisterActionListeners();
        state = SecurityState.askingPK;
        StartCoroutine(SetCorrectFontSizes());
        
        string appNameVersion = GlobalSettings.appDisplayName.ToUpper() + " - v" + GlobalSettings.macroVersion + "." + GlobalSettings.microVersion;
        myUI.document.getElementById("appNameVersion").innerHTML = appNameVersion;
    }

    public void AskforOverride(){
        myUI.document.getElementById("container").innerHTML = activationOverride[GlobalSettings.languageIndex].text;
        RegisterActionListeners();
        state = SecurityState.askingOverride;
        StartCoroutine(SetCorrectFontSizes());
    }

    /// <summary>
    /// Only div elements are scanned; the handlers are added to whatever elements exist at call
    /// time.
    /// </summary>
    private void RegisterActionListeners(){
        foreach(PowerUI.Element e in myUI.document.body.getElementsByTagName("div")){
            if(e["action"] != null){
                e.OnMouseDown += new EventHandler(this.InputClickedDown);
                e.OnMouseUp += new EventHandler(this.InputClicked);
            }
        }
    }

    /// <summary>
    /// Keeps the panel and the main UI root alive across the level load, hidden, until
    /// ShowUpdateMessage or ShowUpdateMessageBreak reactivates them.
    /// </summary>
    public void HoldForMessage(){
        DontDestroyOnLoad(myUI.gameObject);
        DontDestroyOnLoad(mainUIRoot);
        mainUIRoot.SetActive(false);
        myUI.gameObject.SetActive(false);

        state = SecurityState.waiting;
    }

    public void ShowUpdateMessage(string path, string version){
        mainUIRoot.SetActive(true);
        myUI.gameObject.SetActive(true);
        myUI.document.getElementById("container").innerHTML = updateMessage[GlobalSettings.languageIndex].text;
        RegisterActionListeners();
        state = SecurityState.warningUpdate;
        updatePath = "http://" + path;

        updateVersion = version;

        StartCoroutine(SetCorrectFontSizes());

        StartCoroutine(ForceResize(2));
    }

    /// <summary>
    /// Shrinks the panel by 2 px and redraws, waits the given number of frames, then sets lastWidth
    /// to -1 so Update sees a mismatch and restores full size with fresh font scaling. Example:
    /// 1920 becomes 1918, then back to 1920.
    /// </summary>
    IEnumerator ForceResize(int framesToWait){
        myUI.SetDimensions(Screen.width - 2, Screen.height);
        myUI.UpdateResolution();
        for(int i = 0; i < framesToWait; i++){
            yield return null;
        }
        lastWidth = -1;
    }
   

    /// <summary>
    /// Reactivates the hidden objects and shows the blocking update page.
    /// </summary>
    public void ShowUpdateMessageBreak(){
        mainUIRoot.SetActive(true);
        myUI.gameObject.SetActive(true);
        myUI.document.getElementById("container").innerHTML = updateMessageBreak[GlobalSettings.languageIndex].text;
        RegisterActionListeners();
        state = SecurityState.warningUpdate;
    }

    /// <summary>
    /// Ends the flow by destroying the main UI root, the panel and this object.
    /// </summary>
    public void DoneShowingUpdateMessage(){
        Destroy(mainUIRoot);
        Destroy(myUI.gameObject);
        Destroy(gameObject);
    }

    IEnumerator LoadFirstLevel()
    {
        // Loads the scene at build index 1 and keeps the operation in async for the progress
        // display.
        async = Application.LoadLevelAsync(1);
        yield return async;
    }

}
