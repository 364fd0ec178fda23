/*
 * Loads a per-language HTML page into a PowerUI world UI, scales its fonts and preview images to
 * the screen height, and dispatches mouse clicks on elements that carry an "action" attribute.
 * Those actions can quit, load scenes, slide a horizontal strip of sections, or open index panels.
 * Start must set the page markup before SetCorrectFontSizes, RegisterActionListeners and
 * DragSections run, because all three search that markup. DragSections caches the strip,
 * background and arrow elements on first use, and the scroll actions and TweenScroll rely on that
 * cache. Section positions are CSS left percentages on a 32% grid, kept between 0 and
 * 100-32*numberOfSections.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using PowerUI;
using Input = UnityEngine.Input;

public class UIMainHtmlCreator : MonoBehaviour, UIMainHtmlCreatorProtocol {

	/// <summary>
	/// Set only by AsyncLoadingLevel; while it is non-null, LateUpdate writes the load progress
	/// into the "loadPerc" element each frame.
	/// </summary>
	private AsyncOperation async = null;
	public GameObject rendererArea;
	public Camera uiCamera;

	private WorldUI myUI;
		
	public TextAsset[] HtmlFiles;
	public TextAsset[] loadingHtmls;
	public List<HtmlLanguageHeaders> lessonHeadersForIndexes;
	private int lastWidth, lastHeight;
	private string msg = string.Empty;
	private bool forcedTitleCentering;

	/// <summary>
	/// A value of -1 means the size has not been read yet. The first SetCorrectFontSizes run reads
	/// it from the markup, so later runs scale from the original size and not from an already
	/// scaled one.
	/// </summary>
	private int origTextFontSize = -1;
	private int origTitleFontSize = -1;

	/// <summary>
	/// Distance along the renderer area's forward axis at which the UI is placed, used each time
	/// the UI is repositioned.
	/// </summary>
	private float refZOffset = -0.01f;

	private float fontMultiplyer = 1.2f;

	private Element clicked = null;

	/// <summary>
	/// A missing reference is logged as an error and then looked up by object name, so the scene
	/// still works if the name matches.
	/// </summary>
	void Awake() {
		AnalyticsManager.OnSelectScene(Application.loadedLevelName);
		UI.WorldInputMode = InputMode.Screen;
		UI.Start ();

		if(rendererArea == null){
			Debug.LogError("Inject the renderer area!");
			rendererArea = GameObject.Find("MainHtmlRenderArea");
		}

		if(uiCamera == null){
			Debug.LogError("Inject the ui Camera!");
			uiCamera = GameObject.Find("Camera").camera;
		}
	}

	Element sections = null;
	Element background = null;
	Element scrollLeft;
	Element scrollRight;

	/// <summary>
	/// Stays -1 until DragSections first counts the divs with class "section".
	/// </summary>
	int numberOfSections = -1;

	float scrollTotalTime = 0.5f;
	float scrollTarget;
	/// <summary>
	/// Remaining tween seconds; -1 means no tween is running, and the scroll actions test for that.
	/// </summary>
	float scrollTime = -1;
	float scrollStartPos;

	bool isVertical = false;

	void Start () {
		UI.RenderMode = RenderMode.NoAtlas;
		UI.SetRate (30);
		myUI = new WorldUI("MainHtml", 0, 0);
		myUI.Layer = LayerMask.NameToLayer("2D GUI");
		PowerUI.Input.CameraFor3DInput = uiCamera;
		myUI.SetDimensions(Screen.width, Screen.height);
		// Resolution follows half the screen height, and LateUpdate sets it again after every
		// resize.
		myUI.SetResolution(Screen.height/2, Screen.height/2);
		myUI.SetDepthResolution(0.05f);
		myUI.SetOrigin(0.0f, 1.0f);
		lastWidth = -1;
		lastHeight = -1;
		myUI.TextFilterMode = FilterMode.Point;
		// The language index selects the page; the Scene actions use the same index for the
		// loading page.
		myUI.document.body.innerHTML = HtmlFiles[GlobalSettings.languageIndex].text;

		myUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward * refZOffset;

		StartCoroutine(SetCorrectFontSizes());
		RegisterActionListeners();
		DragSections(0.0f);

		// With more than three sections the strip starts at -30% and eases to 0 over one second.
		// SetScrollTimeBack restores the 0.5 s duration two seconds later. TweenScroll is started
		// by name so the scroll actions can stop it with StopCoroutine("TweenScroll").
		if(numberOfSections > 3){
			scrollTotalTime = 1;
			StartCoroutine(SetScrollTimeBack());
			sections.style.left = "-30%";
			scrollStartPos = -30;
			scrollTarget = 0;
			scrollTime = scrollTotalTime;
			StartCoroutine("TweenScroll");
		}

		StartCoroutine(SetIndexesContent());
	}

	/// <summary>
	/// Sizes scale linearly against a 752 px reference height. For example, with an original size
	/// of 20px on a 1504 px screen: 20*1.2*2 = 48px font and 20*0.4*2 = 16px padding. If several
	/// divs share a class, the last one read sets the original size.
	/// </summary>
	IEnumerator SetCorrectFontSizes(){
		if(origTextFontSize == -1){
			foreach(Element e in myUI.document.body.getElementsByTagName("div")){
				if(e["class"] != null && e["class"] == "contentText"){
					origTextFontSize = int.Parse(e.style.fontSize.Replace("px", string.Empty));
				}
				if(e["class"] != null && e["class"] == "contentTitle"){
					origTitleFontSize = int.Parse(e.style.fontSize.Replace("px", string.Empty));
				}
			}
		}

		string newFontSizeText = string.Empty + (int)(origTextFontSize * fontMultiplyer * Screen.height/752) + "px";
		string paddingText = string.Empty + (int)(origTextFontSize * 0.4f * Screen.height/752) + "px";

		string newFontSizeTitle = string.Empty + (int)(origTitleFontSize * fontMultiplyer * Screen.height/752) + "px";
		string paddingTitle = string.Empty + (int)(origTitleFontSize * 0.4f * Screen.height/752) + "px";

		foreach(Element e in myUI.document.body.getElementsByTagName("div")){
			if(e["class"] != null && e["class"] == "contentText"){
				e.style.fontSize = newFontSizeText;
				e.style.padding = paddingText;
			}
			if(e["class"] != null && e["class"] == "contentTitle"){
				e.style.fontSize = newFontSizeTitle;
				e.style.padding = paddingTitle;
			}
		}

		// Two frames pass so that layout can recompute the element widths after the font change,
		// before they are read below.
		yield return null; yield return null;

		// Preview image heights come from their computed widths: two specific ids use fixed
		// ratios, ids containing "Scroll" get a width derived from their height, and all others
		// become square.
		foreach(Element e in myUI.document.body.getElementsByTagName("div")){
			if(e["class"] != null && e["class"] == "SectionPrevImg"){
				int elementWidth = e.style.Computed.PixelWidth;
				if(e["id"] != null && e["id"] == "ZalreviaLogo"){
					e.style.height = (int)(elementWidth*0.265f) + "px";
				}else if(e["id"] != null && e["id"] == "ZalreviaBritLogo"){
					e.style.height = (int)(elementWidth*0.1685f) + "px";
				}else if(e["id"] != null && e["id"].Contains("Scroll")){
					e.style.width = (int)(e.style.Computed.PixelHeight * 0.555f) + "px";
				}else{
					e.style.height = elementWidth + "px";
				}
				if(e["id"] != null && e["id"] == "Preview"){
					// Centres the preview vertically. A 300 px square on a 600 px screen gives 0.5
					// - 150/600 = 0.25, so top is 25%.
					float top = 0.5f - (elementWidth*0.5f)/Screen.height;
					e.style.top = (top*100) + "%";
				}
			}
		}

		DragSections(0.0f);
		myUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward * refZOffset;

		// On the first run only, the dimensions are set one pixel smaller and lastWidth is reset.
		// The next LateUpdate then sees a size change, restores full dimensions and runs this
		// sizing again.
		if(!forcedTitleCentering){
			myUI.SetDimensions(Screen.width-1, Screen.height-1);
			lastWidth = -1;
			forcedTitleCentering = true;
		}
	}

	/// <summary>
	/// Wires only the div and img elements present in the initial markup; SetIndexesContent hooks
	/// up the index entries it creates later.
	/// </summary>
	private void RegisterActionListeners(){
		foreach(Element e in myUI.document.body.getElementsByTagName("div")){
			if(e["action"] != null){
				e.OnMouseDown += InputClickedDown;
				e.OnMouseUp += InputClicked;
			}
		}
		foreach(Element e in myUI.document.body.getElementsByTagName("img")){
			if(e["action"] != null){
				e.OnMouseDown += InputClickedDown;
				e.OnMouseUp += InputClicked;
			}
		}
	}
	
	
	void LateUpdate () {
		// Runs the font sizing and resets dimensions, resolution and position once per actual
		// screen size change.
		if(lastWidth != Screen.width || lastHeight != Screen.height){
			lastWidth = Screen.width;
			lastHeight = Screen.height;
			StartCoroutine(SetCorrectFontSizes());
			myUI.SetDimensions(Screen.width, Screen.height);
			myUI.SetResolution(Screen.height/2, Screen.height/2);
			myUI.SetDepthResolution(0.05f);
			myUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward * refZOffset;
			myUI.UpdateResolution();
		}

		if(async != null){
			string perc = ((int)(async.progress * 100)).ToString();
			myUI.document.getElementById("loadPerc").innerHTML = perc + "%";
		}

		if(Input.GetAxis("Mouse ScrollWheel") != 0){
			// The wheel delta is multiplied by -250, so a delta of 0.1 becomes -25 and scrolls the
			// open index panel toward its top.
			ScrollIndex((int)(Input.GetAxis("Mouse ScrollWheel") * mouseWhellSensitivity));
		}

		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}

		// In portrait, any open index panel and every Expand button are hidden. Returning to
		// landscape shows the buttons again but does not reopen the panel.
		if(Screen.width < Screen.height && !isVertical){
			isVertical = true;
			if(indexShowingID != string.Empty){
				myUI.document.getElementById(indexShowingID).style.display = "none";
				myUI.document.getElementById(indexShowingID + "Hide").style.display = "none";
			}
			foreach(Element e in myUI.document.body.getElementsByTagName("div")){
				if(e["action"] != null && e["action"].Contains("Expand:")){
					e.style.display = "none";
				}
			}
		}else if(Screen.width >= Screen.height && isVertical){
			isVertical = false;
			foreach(Element e in myUI.document.body.getElementsByTagName("div")){
				if(e["action"] != null && e["action"].Contains("Expand:")){
					e.style.display = "inline-block";
				}
			}
		}

		var control = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
		var shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
		// Ctrl+Shift+F toggles fullscreen. Leaving fullscreen switches to a window at 75% of the
		// last entry in Screen.resolutions.
		if (Input.GetKeyDown(KeyCode.F) && control && shift) {
			Debug.Log("Switching resolution");
			if (Screen.fullScreen == false) {
				Screen.SetResolution(5000, 5000, true); // Request extremely high resolution, so that it only drops down to highest possible
			} else {
				var resolutions = Screen.resolutions;
				Screen.SetResolution((int)(resolutions[resolutions.Length - 1].width * 0.75f), (int)(resolutions[resolutions.Length - 1].height * 0.75f), false);
			}
		}

	}

	void OnGUI(){
		if(msg != string.Empty){
			GUI.Box(new Rect(0,0,800,500), msg);
		}
	}

	/// <summary>
	/// A click only counts when mouse down and mouse up land on the same element; the latest pressed
	/// element is kept until the click completes, another press replaces it, or a drag or scroll clears it.
	/// </summary>
	public void InputClickedDown(UIEvent myEvent){
		clicked = myEvent.target;
	}

	/// <summary>
	/// A release completes a click only when it lands on the recorded press target; the record is
	/// cleared first so the same release cannot fire twice.
	/// </summary>
	public void InputClicked(UIEvent myEvent){
		if(clicked == null || clicked != myEvent.target){
			return;
		}
		clicked = null;
		string action = myEvent.target["action"];
		if(action == "closeApplication"){
			Debug.Log("Saindo do aplicativo...");
			Application.Quit();
		}
		// When a loading page exists for the current language, the body is swapped for it and the
		// scene loads asynchronously; otherwise the scene loads at once.
		if(action.StartsWith("Scene:")){
			if(loadingHtmls.Length > GlobalSettings.languageIndex){
				myUI.document.body.innerHTML = loadingHtmls[GlobalSettings.languageIndex].text;
				StartCoroutine(AsyncLoadingLevel(myEvent.target["action"].Replace("Scene:", string.Empty)));
			}else{
				Application.LoadLevel(myEvent.target["action"].Replace("Scene:", string.Empty));
			}
		}else if(action.StartsWith("SceneStep:")){
			// Action format is "SceneStep:N:stepId". The element "Plus(N-1)" locates the scene
			// through its parent's first child's Scene action. A helper object survives the load
			// carrying the step name and scene.
			string[] actionParams = action.Replace("SceneStep:", string.Empty).Split(':');
			GameObject stepSelector = new GameObject("SceneInitialStepSelector");
			
			int toWhat = int.Parse(actionParams[0])-1;
			Element plus = myUI.document.getElementById("Plus" + toWhat);
			string scene = plus.parentNode.firstChild["action"].Replace("Scene:", string.Empty);
			
			StartSceneAtParticularStep comp = stepSelector.AddComponent<StartSceneAtParticularStep>();
			comp.stepName = actionParams[1];
			comp.scene = scene;
			DontDestroyOnLoad(stepSelector);
			
			if(loadingHtmls.Length > GlobalSettings.languageIndex){
				myUI.document.body.innerHTML = loadingHtmls[GlobalSettings.languageIndex].text;
				StartCoroutine(AsyncLoadingLevel(scene));
			}else{
				Application.LoadLevel(scene);
			}
		}else if(action == "ScrollLeft"){ 
			StopCoroutine("TweenScroll");
			if(scrollTime < 0){
				scrollStartPos = float.Parse(sections.style.left.Replace("%", string.Empty));
			}else{
				scrollStartPos = scrollTarget;
			}
			int number = Mathf.FloorToInt((scrollStartPos+1)/32.0f); //+1 because of eventual 0.99999 resultant numbers
			scrollTarget = (number+1) * 32;
			if(scrollTarget > 0){
				scrollTarget = 0;
			}
			// Whatever the snap origin, the tween itself starts from the current left value, so
			// the motion has no jump.
			scrollStartPos = float.Parse(sections.style.left.Replace("%", string.Empty));
			scrollTime = scrollTotalTime;
			StartCoroutine("TweenScroll");
		}else if(action == "ScrollRight"){
			float top = 0;
			if(numberOfSections > 3){
				top = 100-32*numberOfSections;
			}
			StopCoroutine("TweenScroll");
			if(scrollTime < 0){
				scrollStartPos = float.Parse(sections.style.left.Replace("%", string.Empty));
			}else{
				scrollStartPos = scrollTarget;
			}
			// Starting at -32: ceil(-33/32) = -1 gives a target of -64. With five sections the
			// floor is 100-160 = -60, so the target is clamped to -60.
			int number = Mathf.CeilToInt((scrollStartPos-1)/32.0f); //-1 because of eventual 0.99999 resultant numbers
			scrollTarget = (number-1) * 32;
			if(scrollTarget < top){
				scrollTarget = top;
			}
			scrollStartPos = float.Parse(sections.style.left.Replace("%", string.Empty));
			scrollTime = scrollTotalTime;
			StartCoroutine("TweenScroll");
		}else if(action.StartsWith("Expand:")){
			if(indexShowingID != string.Empty){
				myUI.document.getElementById(indexShowingID).style.display = "none";
				myUI.document.getElementById(indexShowingID + "Hide").style.display = "none";
			}
			string toid = action.Replace("Expand:", string.Empty);
			myUI.document.getElementById(toid).style.display = "inline-block";
			myUI.document.getElementById(toid + "Hide").style.display = "inline-block";
			myUI.document.getElementById(toid+"Scrollable").scrollTo(0, 0);
			indexShowingID = toid;

			StartCoroutine(SetCorrectFontSizes());
		}else if(action.StartsWith("Hide:")){
			string toid = action.Replace("Hide:", string.Empty);
			myUI.document.getElementById(toid).style.display = "none";
			myUI.document.getElementById(toid + "Hide").style.display = "none";
			indexShowingID = string.Empty;
			StartCoroutine(SetCorrectFontSizes());
		}
	}

	/// <summary>
	/// The amount arrives in pixels and is turned into a percentage of screen width, so 192 px on a
	/// 1920 px screen moves the strip 10%. Any drag cancels a pending click.
	/// </summary>
	public void DragSections(float amount){
		if(sections == null){
			sections = myUI.document.getElementById("sections");
			background = myUI.document.getElementById("background");
			scrollLeft = myUI.document.getElementById("ScrollLeft");
			scrollRight = myUI.document.getElementById("ScrollRight");
			numberOfSections = 0;
			foreach(Element e in myUI.document.body.getElementsByTagName("div")){
				if(e["class"] != null && e["class"] == "section"){
					numberOfSections++;
				}
			}
		}
		clicked = null;
		float actualDelta = amount*100/Screen.width, actualPos = float.Parse(sections.style.left.Replace("%", string.Empty));
		float top = 0;
		if(numberOfSections > 3){
			top = 100-32*numberOfSections;
		}
		float pos = actualPos+actualDelta;
		if(pos > 0){
			pos = 0;
		}else if(pos < top){
			pos = top;
		}
		sections.style.left = pos + "%";
		// The background moves at half the strip's rate.
		background.style.left = (pos*0.5f) + "%";
		if(pos < 0){
			scrollLeft.style.display = "block";
		}else{
			scrollLeft.style.display = "none";
		}
		// With three or fewer sections the lower limit is 0, so the right arrow is always hidden.
		if(pos <= top){
			scrollRight.style.display = "none";
		}else{
			scrollRight.style.display = "block";
		}

		if(amount != 0)
			StartCoroutine(SetCorrectFontSizes());
	}


	/// <summary>
	/// An empty string means no index panel is open; ScrollIndex and the orientation handling both
	/// test for this.
	/// </summary>
	string indexShowingID = string.Empty;
	float mouseWhellSensitivity = -250;
	public void ScrollIndex(int amount){
		if(indexShowingID != string.Empty){
			clicked = null;
			Element elem = myUI.document.getElementById(indexShowingID+"Scrollable");
			// The viewable height is 0.7*0.85 of the screen, or 595 px on a 1000 px screen.
			// Content shorter than that is held at the top; otherwise the offset is clamped to the
			// range 0 to ContentHeight-595.
			float pcontainer = Screen.height * 0.7f;
			pcontainer *= 0.85f; //scale adjustment to make viewable html height
			if(elem.style.Computed.ContentHeight < pcontainer){
				elem.scrollTo(0, 0);
				return;
			}
			if(elem.style.Computed.ScrollTop + amount < 0){
				elem.scrollTo(0, 0);
			}else if(elem.style.Computed.ScrollTop + amount > elem.style.Computed.ContentHeight - pcontainer){
				elem.scrollTo(0, elem.style.Computed.ContentHeight - (int)pcontainer);
			}else{
				elem.scrollBy(0, amount);
			}
		}
	}

	IEnumerator TweenScroll(){
		if(sections == null){
			DragSections(0.0f);
		}
		while(scrollTime > 0){
			scrollTime -= Time.deltaTime;
			if(scrollTime > 0){
				// Sine ease-in-out: at the start sin(-π/2) gives 0, at the midpoint sin(0) gives
				// 0.5, and at the end the result is 1.
				float tweenPerc = 1 - (scrollTime/scrollTotalTime);
				tweenPerc = (Mathf.Sin(Mathf.PI*tweenPerc - (Mathf.PI/2))+1)*0.5f;
				float newLeft = scrollStartPos + (scrollTarget - scrollStartPos)*tweenPerc;
				sections.style.left = newLeft + "%";
				background.style.left = (newLeft*0.5f) + "%";
			}else{
				// The last frame lands exactly on the target, marks the tween idle and refreshes
				// the arrows through DragSections.
				sections.style.left = scrollTarget + "%";
				background.style.left = (scrollTarget*0.5f) + "%";
				scrollTime = -1;
				DragSections(0.0f); //update css to recreate scroll arrows display
			}
			yield return null;
		}
	}

	IEnumerator SetScrollTimeBack(){
		yield return new WaitForSeconds(2);
		scrollTotalTime = 0.5f;
	}

	/// <summary>
	/// Each lesson-header asset is parsed in a temporary world UI, then turned into an index:
	/// lessons numbered "n.", parts "n.m.", and steps as SceneStep actions. The index is written
	/// into "ContentIndex"+i, and after one frame the direct children that have an action are wired
	/// for clicks.
	/// </summary>
	IEnumerator SetIndexesContent(){
		yield return null;

		for(int i = 0; i < lessonHeadersForIndexes.Count; i++){
			WorldUI tmp = new WorldUI("TempIndexReader", 0,0);
			tmp.document.body.innerHTML = lessonHeadersForIndexes[i].headers[GlobalSettings.languageIndex].text;
			yield return null;
			StringBuilder index = new StringBuilder();
			index.Append("<div id='Index"+i+"Scrollable' style='line-height:1.6;'>");
			index.Append("<div class='contentTitle' style='left:10px; top:10px;'>" + LanguageManager.GetMessage("INDEX_HEADER") + "</div>");
			int lessonIndex = 1;
			int partIndex = 1;
			foreach(Element e in tmp.document.body.getElementsByTagName("div")){
				if(e["class"] != null && e["class"] == "lessonHeader"){
					index.Append("<center><div style='border:solid; border-bottom:1px; border-color:#C0C6DF; padding-top:10px; width:92%;'></div></center>");
					string lessonIndexShow = "<span style='font-size:0.7em;'>" + lessonIndex + ". </span>";
					string name = "<div>" + lessonIndexShow + e.innerHTML.Replace("<div>", string.Empty).Replace("</div>", string.Empty) + "</div>";
					index.Append("<div class=\"indexLesson\" id=\"" + e["id"] + "\">" + name + "</div>");
					lessonIndex++;
					partIndex = 1;
				}
				if(e["class"] != null && e["class"] == "lessonPartStepCombinedTop"){
					// lessonIndex has already advanced past the current lesson, so subtracting one
					// gives that lesson's number.
					string partIndexShow = "<span style='font-size:0.7em;'>" + (lessonIndex-1) + "." + partIndex + ". </span>";
					index.Append("<div class=\"indexPart\" id=\"" + e["id"] + "\">" + partIndexShow + e.innerHTML + "</div>");
					partIndex++;
				}
				if(e["class"] != null && e["class"] == "lessonStepHeader"){
					// Writes i+2 as N, so InputClicked resolves the entry to the element
					// "Plus(i+1)".
					index.Append("<div class='indexStep' action='SceneStep:"+(i+2)+":"+ e["id"] +"' id='"+ e["id"] +"'>" + e.innerHTML + "</div>");
				}
			}
			index.Append("</div>");
			myUI.document.getElementById("ContentIndex" + i).innerHTML = index.ToString();
			yield return null;
			foreach(Element btn in myUI.document.getElementById("Index"+i+"Scrollable").childNodes){
				if(btn["action"] != null && btn["action"] != string.Empty){
					btn.OnMouseDown += InputClickedDown;
					btn.OnMouseUp += InputClicked;
				}
			}
		}

	}

	/// <summary>
	/// Waits two frames for the loading page to lay out, scales "loadPerc" with the same 752 px
	/// rule, then starts the load. Setting async makes LateUpdate display the progress.
	/// </summary>
	IEnumerator AsyncLoadingLevel(string level){
		yield return null;
		yield return null;
		int fontSize = int.Parse(myUI.document.getElementById("loadPerc").style.fontSize.Replace("px", string.Empty));
		string newFontSizeText = string.Empty + (int)(fontSize * fontMultiplyer * Screen.height/752) + "px";
		myUI.document.getElementById("loadPerc").style.fontSize = newFontSizeText;
		async = Application.LoadLevelAsync(level);
        yield return async;
	}

	IEnumerator AsyncLoadingLevel(int level){
		yield return null;
		yield return null;
		int fontSize = int.Parse(myUI.document.getElementById("loadPerc").style.fontSize.Replace("px", string.Empty));
		string newFontSizeText = string.Empty + (int)(fontSize * fontMultiplyer * Screen.height/752) + "px";
		myUI.document.getElementById("loadPerc").style.fontSize = newFontSizeText;
		async = Application.LoadLevelAsync(level);
        yield return async;
	}
}

/// <summary>
/// Holds one header asset per language, indexed by the language index.
/// </summary>
[System.Serializable]
public class HtmlLanguageHeaders{
	public TextAsset[] headers;
}
