using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 
using PowerUI;

/**
 * @class HtmlManager 
 * 
 * @brief This class is the central class to the html functioning 
 * 
 * IMPORTANT: Use functions of this class (and, obviously, other public ones in the code)
 * in other to know everything related to the Html.
 * 
 */

public class HtmlManager : MonoBehaviour{
	public HtmlManager(){}

	//Singletone pattern to get the instance of this class
	private static HtmlManager instance;
	public static HtmlManager Instance{
		get{
			if(instance != null) return instance;
			
			GameObject go = GameObject.Find("HtmlManager");
			if(go != null){
				HtmlManager script = go.GetComponent<HtmlManager>();
				if(script != null) instance = script;
			}
			return instance;
		}
	}

	//Just for debugging.
	private string msg = string.Empty;

	//Variables that controle the oveall ui interface.
	private TopHtmlPlacer topArea;
	private TopHtmlHeaderManager headerManager;
	private SideHtmlContentManager sideContentManager;
	private UIPlaceHTMLRendererArea rendererArea;
	private FullScreenBtn fullScreenBtn;
	private Camera uiCamera;

	//Varible to know the unique id that I am currently on.
	private UniqueLessonManager lessonManager;

	//References to the html source codes.
	private TextAsset[] HtmlFiles;

	//Used to control the header size, by multiplying by pixelDensity (in order to have the same text with same
	//size at any device).
	private int width = 800;
	private int height = 500;

	//These values keep track if the resolution (and, more specifically, the ratio), has changed.
	private int lastResWidth = -1;
	private int lastResHeight = -1;
	private int lastScreenH = -1;

	//Initial assigment of the page density (used when changing size when the device
	//changes, the device goes to full screen, etc).
	private int pixelDensity = 800;

	//The html element with the current content.
	private PowerUI.WorldUI topUI;
	private Element content;

	//Classes to controle the lessons
	private List<Lesson> lessons;
	private List<Part> parts;
	private List<Step> steps;

	//A small offset to make the header visible in front of the content
	private float refZOffset = -0.05f;

	//Smooth scroll variables :(
	private float totalScrollTweenTime = 0.8f;
	private float originalScrollTime = 1.2f;
	private float maxScrollTime = 2.0f;
	private float currTweenTime = -1.0f;
	private int endScrollTweenPosition;
	private int startScrollTweenPosition;

	//To fix a bug with the html and touches... it slides when you don't intend, so we have to wait for another. 
	private Element lastClickDown;

	//A time variable used to allow double clicks.
	private float doubleClickTimerTotal = 0.2f;
	private float doubleClickTimer = -1;
	private Element firstOfDoubleClick;

	//Colors variables, for the ones used in text and its backgrounds.
	private string selectedStepTextColor = "#c94023";
	private string selectedPartTextColor = "#c94023";
	private string selectedLessonTextColor = "#c94023";
	private string selectedBackColor = "#ffffff70";
	private string origStepTextColor;
	private string origPartTextColor;
	private string origLessonTextColor;

	//Keep track of what is selected.
	private Step selectedStep;

	//Flag to make the size structure possible after the initial load :(
	private bool initiatedStructureSizes;

	private string initialStepID = string.Empty;

	private void Awake(){
		//Production [finish]
		AnalyticsManager.OnSelectScene(Application.loadedLevelName);

		TextAsset debugDiffEN = (TextAsset)Resources.Load( "htmls/headers/" + Application.loadedLevelName + "_EN", typeof(TextAsset) );
		TextAsset debugDiffPT = (TextAsset)Resources.Load( "htmls/headers/" + Application.loadedLevelName + "_PT", typeof(TextAsset) );
		TextAsset debugDiffES = (TextAsset)Resources.Load( "htmls/headers/" + Application.loadedLevelName + "_ES", typeof(TextAsset) );
		foreach(int ind in GlobalSettings.supportedLanguages){
			if(ind == 0 && debugDiffEN == null) Debug.LogError("Supported languages has 0 (EN) but I could not find htmls/headers/" + Application.loadedLevelName + "_EN");
			if(ind == 1 && debugDiffPT == null) Debug.LogError("Supported languages has 1 (PT) but I could not find htmls/headers/" + Application.loadedLevelName + "_PT");
			if(ind == 2 && debugDiffES == null) Debug.LogError("Supported languages has 2 (ES) but I could not find htmls/headers/" + Application.loadedLevelName + "_ES");
		}
		// The array is indexed by language: 0 EN, 1 PT, 2 ES. A missing resource is left as null
		// here.
		HtmlFiles = new TextAsset[]{ debugDiffEN, debugDiffPT, debugDiffES };

		UI.WorldInputMode = InputMode.Screen;

		// Get the UI running..
		UI.Start();

		headerManager = gameObject.GetComponent<TopHtmlHeaderManager>();

		rendererArea = ReferenceManager.GetReference("HtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();

		fullScreenBtn = ReferenceManager.GetReference("FullScreenBtn").GetComponent<FullScreenBtn>();
		uiCamera = ReferenceManager.GetReference("Camera").camera;
		uiCamera.enabled = false;

	}

	void Start(){
		StartCoroutine(DoStart());
	}

	private IEnumerator DoStart(){ // loads content from the resource after a wait fo the loading of assets
		yield return new WaitForEndOfFrame();

		lessonManager = UniqueLessonManager.Instance;

		topArea = ReferenceManager.GetReference("TopHtmlArea").GetComponent<TopHtmlPlacer>();
		
		// Set UI to 30fps
		UI.RenderMode = PowerUI.RenderMode.NoAtlas;
		UI.SetRate(30);
		
		topUI = new WorldUI("TopHeaderHtml", 0, 0);
		topUI.Layer = LayerMask.NameToLayer("2D GUI");
		PowerUI.Input.CameraFor3DInput = ReferenceManager.GetReference("Camera").camera;
		
		topUI.SetOrigin(0f, 1f); // position of the zero of the xyz.

		//Calculating the correct sizes to accomodate the header of the html contents where needed.
		pixelDensity = Screen.height / 2;
		if(topArea != null){
			topUI.transform.parent = transform; // making the document a child of the manager
			
			Rect screenRect = topArea.GetScreenRenderRect();
			
			//Applying the sizes:
			float cameraWidth = Screen.width / (Screen.height * 0.5f);
			// Scales the header rect into document units so text keeps the same size on any
			// screen. Example: a 1000x600 screen gives pixelDensity 300 and cameraWidth 3.33; a
			// 1000x150 rect becomes width 1000 and height 150.
			int newWidth = (int)(screenRect.width * cameraWidth / Screen.width * pixelDensity);
			int newHeight = (int)(screenRect.height * 2 / Screen.height * pixelDensity);
			width = newWidth;
			height = newHeight;
			
			topUI.transform.position = topArea.gameObject.transform.position + topArea.gameObject.transform.forward * refZOffset;
		}
		
		topUI.SetDimensions(width, height); // setting the dimensions of the header
		topUI.SetResolution(pixelDensity, pixelDensity); // resolution of the document
		topUI.SetDepthResolution(0.0001f);
		
		topUI.TextFilterMode = FilterMode.Point;
		
		//Load the top area document (this contains the header).
		topUI.document.body.innerHTML = HtmlFiles[GlobalSettings.languageIndex].text;

		//Initializing the structure
		headerManager.Init(topUI, topArea);
		headerManager.SetFontSizeForHeaderMenu();

		//Getting all lessons, parts and steps to add to the manager, so it will know where to jump to if one goes there.
		lessons = new List<Lesson>();
		parts = new List<Part>();
		steps = new List<Step>();

		Lesson currLesson = null;
		Part currPart = null;

		List<Element> elements = topUI.document.body.getElementsByTagName("div"); // lessons elements from the html

		int lessonIndex = 1;
		int partIndex = 1;
		foreach(Element element in elements){
			// Only divs whose class begins with "lesson" are looked at. They must come in document
			// order (lesson, then its parts, then their steps), because each part and step
			// attaches to the most recent one above it.
			if(element["class"] != null && element["class"].StartsWith("lesson")){

				//Found a lesson header
				if(element["class"] == "lessonHeader"){
					Lesson newLesson = new Lesson();
					newLesson.ID = element["id"];
					newLesson.parts = new List<Part>();
					newLesson.element = element;
					currLesson = newLesson;
					lessons.Add(newLesson);
					element.OnMouseUp += new EventHandler(OnLessonHeaderClick);
					element.OnMouseDown += new EventHandler(OnClickDown);
					origLessonTextColor = element.style.color;

					//Adding the lesson name.
					element.innerHTML = element.innerHTML.Replace("<div>", "<div><span class=\"lessonHeaderNumber\">" + (lessonIndex + ". </span>"));
					lessonIndex++;
					partIndex = 1;
				}

				//Found a part header
				if(element["class"] == "lessonPartStepCombinedTop"){
					Part newPart = new Part();
					newPart.ID = element["id"];
					newPart.steps = new List<Step>();
					newPart.element = element;
					if(currLesson == null) Debug.Log("Problem with the structure, no lesson to the part!");
					newPart.lesson = currLesson;
					currLesson.parts.Add(newPart);
					currPart = newPart;
					parts.Add(newPart);
					element.OnMouseUp += new EventHandler(OnPartHeaderClick);
					element.OnMouseDown += new EventHandler(OnClickDown);
					origPartTextColor = element.style.color;

					//Adding the part name.
					string actualInner = element.innerHTML.ToUpper();
					// lessonIndex has already been advanced past this lesson, so lessonIndex-1 is
					// the current lesson's number, giving labels like "2.3.".
					element.innerHTML =  "<span class=\"lessonPartStepCombinedTopNumber\">" + (lessonIndex-1) + "." + (partIndex+". </span>" + actualInner);
					partIndex++;
				}

				//Found a step
				if(element["class"] == "lessonStepHeader"){
					Step newStep = new Step();
					newStep.ID = element["id"];
					newStep.element = element;
					if(currPart == null){ Debug.Log("Problem with the structure, no part to the step!"); Debug.Log("ELEMENT " + element); }
					newStep.part = currPart;
					currPart.steps.Add(newStep);
					steps.Add(newStep);
					element.OnMouseUp += new EventHandler(OnStepHeaderClick);
					element.OnMouseDown += new EventHandler(OnClickDown);
					origStepTextColor = element.style.color;
				}
			}
		}

		//Getting the main content reference.
		content = topUI.document.getElementById("theContent");
		
		//Initializing the side portion of the content.
		sideContentManager = gameObject.GetComponent<SideHtmlContentManager>();
		sideContentManager.Init(lessonManager);
	}

	private IEnumerator TurnInterfaceOn(){
		//This will ease the loading, also making the size structure possible. Yes, go with this, no time now.
		yield return new WaitForSeconds(0.5f);
		uiCamera.enabled = true;

		rendererArea.UnlockHtmlContent();
		fullScreenBtn.OnClick();
		yield return new WaitForSeconds(0.5f);

		if(initialStepID != string.Empty){
			SelectStepByID(initialStepID);
		}
	}
	
	void LateUpdate(){	
		if(UnityEngine.Input.GetKeyDown(KeyCode.R)){
			print(Screen.width + " by " + Screen.height);
		}

		//Initating the header sizes and the mobile structure (that needed to wait for one
		//initial loading of contents)
		if(topArea == null) return;
		// Sizing waits until the lesson element with id "LessonOne" has a computed height, which
		// only happens once the document has laid out. The flag makes this run only once.
		if(!initiatedStructureSizes && topUI.document.getElementById("LessonOne").style.Computed.ContentHeight != 0){
			headerManager.SetFontSizeForHeaderMenu();
			headerManager.FixSizesOfHeaderMenu(true, width);
			StartCoroutine(headerManager.SetUpMobilePlanes());
			initiatedStructureSizes = true;

			StartCoroutine(TurnInterfaceOn());
		}

		Rect screenRect = topArea.GetScreenRenderRect();
		//Always tracks if the resolution changed and makes sure the new values are set.
		if(Mathf.FloorToInt(screenRect.width) != lastResWidth
		   || Mathf.FloorToInt(screenRect.height) != lastResHeight
		   || lastScreenH != Screen.height)
		{
			pixelDensity = Screen.height / 2;
			float cameraWidth = Screen.width / (Screen.height * 0.5f);
			int newWidth = (int)(screenRect.width * cameraWidth / Screen.width * pixelDensity);
			int newHeight = (int)(screenRect.height * 2 / Screen.height * pixelDensity);
			lastResWidth = Mathf.FloorToInt(screenRect.width);
			lastResHeight = Mathf.FloorToInt(screenRect.height);

			// Two delayed header updates are queued with the same size; only the second passes
			// true for its last argument.
			if(newWidth != width || newHeight != height || lastScreenH != Screen.height){
				lastScreenH = Screen.height;
				StartCoroutine(headerManager.ForceHeaderUpdate(2, newWidth, newHeight, false));
				StartCoroutine(headerManager.ForceHeaderUpdate(5, newWidth, newHeight, true));
				width = newWidth;
				height = newHeight;
			}
		}

		//Place it always on a proper position
		topUI.transform.position = topArea.gameObject.transform.position + topArea.gameObject.transform.forward * refZOffset;

		//Always redraw it if in 3D.
		UI.RedrawNow();
	}

	/**
	 * @brief Sweeps horizontally.
	 * 
	 * @param amount A int with the amount to drage (positive is right and negative is left)
	 */
	public void DragPageHorizontally(int amount){
		if(content.style.Computed.ScrollLeft + amount < 0){
			content.scrollTo(0, 0);
		}else if(content.style.Computed.ContentWidth < topArea.GetScreenRenderRect().width){
			content.scrollTo(0, 0);

		}else if(content.style.Computed.ScrollLeft + amount > content.style.Computed.ContentWidth - (topArea.GetScreenRenderRect().width * 0.8f)){
			content.scrollTo(content.style.Computed.ContentWidth - (int)(topArea.GetScreenRenderRect().width * 0.8f), 0);
		
		}else{
			content.scrollBy(amount, 0);
		}

		//To fix a bug with the html and touches. ;_;
		lastClickDown = null;
		firstOfDoubleClick = null;
	}

	/**
	 * @brief Registers a click down to fix html bug :'(
	 * 
	 * A hack necessary because the html does a little swipe on click and seems to misinterpret this 
	 * information and performs a swipe :(
	 */
	public void OnClickDown(UIEvent myEvent){
		lastClickDown = myEvent.target;
		firstOfDoubleClick = myEvent.target;//To solve the WaitForDoubleClick glitch
	}
	
	/**
	 * @brief Called when a lesson header is clicked.
	 * @param myEvent An event with the information about the target.
	 */
	public void OnLessonHeaderClick(UIEvent myEvent){
		//To fix a bug with the html and touches. ;_;
		if(lastClickDown == null || lastClickDown["id"] != myEvent.target["id"]){
			lastClickDown = null;
			firstOfDoubleClick = null;
			return;
		}

		ScrollToLesson(myEvent.target["id"]);
		
		//To fix a bug with the html and touches. ;_;
		lastClickDown = null;
		firstOfDoubleClick = null;
	}

	/**
	 * @brief Scrolls to a anchored lesson.
	 * @param lessonID The id of the lesson to scroll to.
	 * 
	 */
	public void ScrollToLesson(string lessonID){
		//Scrolling smoothly
		StopCoroutine("TweenScroll");
		endScrollTweenPosition = topUI.document.getElementById(lessonID).computedStyle.ParentOffsetLeft;
		startScrollTweenPosition = content.computedStyle.ScrollLeft;
		int diff = Mathf.Abs(Mathf.Abs(endScrollTweenPosition) - Mathf.Abs(startScrollTweenPosition));
		// Duration grows with distance: moving one header width takes originalScrollTime (1.2s),
		// and the cap is maxScrollTime. Example: half a width takes 0.6s, and three widths is
		// clamped to 2.0s.
		totalScrollTweenTime = originalScrollTime * diff / topArea.GetScreenRenderRect().width;
		if(totalScrollTweenTime > maxScrollTime) totalScrollTweenTime = maxScrollTime;
		currTweenTime = totalScrollTweenTime;
		
		StartCoroutine("TweenScroll");
	}
	
	/**
	 * @brief Called when a part header is clicked.
	 * @param myEvent An event with the information about the target.
	 */
	public void OnPartHeaderClick(UIEvent myEvent){
		//To fix a bug with the html and touches. ;_;
		if(lastClickDown == null || lastClickDown["id"] != myEvent.target["id"]){
			lastClickDown = null;
			firstOfDoubleClick = null;
			return;
		}

		ScrollToPart(myEvent.target["id"]);
		
		//To fix a bug with the html and touches. ;_;
		lastClickDown = null;
		firstOfDoubleClick = null;
	}

	/**
	 * @brief Scrolls to a anchored part.
	 * @param partID The id of the part to scroll to.
	 * 
	 * Both lesson and part must always be visible! :(
	 */
	public void ScrollToPart(string partID){
		Part part = null;
		foreach(Part p in parts){
			if(p.ID == partID){
				part = p;
				break;
			}
		}
		if(part == null) return;
		Element lessonElement = part.lesson.element;
		Element firstPartEditted = part.lesson.parts[0].element;
		
		//Scrolling smoothly
		StopCoroutine("TweenScroll");
		// Subtracting the gap between the lesson header and its first part keeps the lesson header
		// on screen next to the part.
		endScrollTweenPosition = topUI.document.getElementById(partID).parentNode.computedStyle.ParentOffsetLeft 
								- (firstPartEditted.computedStyle.OffsetLeft - lessonElement.computedStyle.OffsetLeft); // IMPORTANT TO MAKE LESSONS VISIBLE TOO
		startScrollTweenPosition = content.computedStyle.ScrollLeft;
		int diff = Mathf.Abs(Mathf.Abs(endScrollTweenPosition) - Mathf.Abs(startScrollTweenPosition));
		totalScrollTweenTime = originalScrollTime * diff / topArea.GetScreenRenderRect().width;
		if(totalScrollTweenTime > maxScrollTime) totalScrollTweenTime = maxScrollTime;
		currTweenTime = totalScrollTweenTime;
		
		StartCoroutine("TweenScroll");
	}

	/**
	 * @brief Called when a step header is clicked.
	 * @param myEvent An event with the information about the target.
	 */
	public void OnStepHeaderClick(UIEvent myEvent){
		//To fix a bug with the html and touches. ;_;
		if(lastClickDown == null || lastClickDown["id"] != myEvent.target["id"]){
			lastClickDown = null;
			firstOfDoubleClick = null;
			return;
		}

		Step selected = null;
		foreach(Step s in steps){
			if(s.ID == myEvent.target["id"]){
				selected = s;
				break;
			}
		}
		if(selected == null) return;

		//To fix a bug with the html and touches. ;_;
		lastClickDown = null;
		firstOfDoubleClick = null;

		//Production [finish]
		AnalyticsManager.OnSelectStep(selected.ID, AnalyticsManager.StepSelectType.DirectClick);
		StepWasSelected(selected);
	}

	/**
	 * @brief Is called when a clicked on a lesson again when it is anchored for double clicking to advance lesson.
	 * @param myEvent An event with the information about the target.
	 * 
	 * The meaning of this is that if one clicks on the anchored lesson will advance to the next lesson
	 */
	public void OnAnchoredLessonClick(UIEvent myEvent){
		//To fix a bug with the html and touches. ;_;
		if(lastClickDown == null || lastClickDown["id"] != myEvent.target["id"]){
			lastClickDown = null;
			firstOfDoubleClick = null;
			return;
		}

		// A second click within doubleClickTimerTotal on the same header advances to the next
		// lesson. Otherwise the timer starts, and WaitForDoubleClick treats it as a single click.
		if(doubleClickTimer > 0 && firstOfDoubleClick["id"] == myEvent.target["id"]){
			StopCoroutine("WaitForDoubleClick");
			doubleClickTimer = -1;

			Lesson actualLesson = null;
			foreach(Lesson l in lessons){
				if(l.ID == firstOfDoubleClick["id"]){
					actualLesson = l;
				}
			}
			// Only the last lesson has nothing after it, so a double click there does nothing.
			if(lessons.IndexOf(actualLesson) < lessons.Count - 1){
				Lesson nextLesson = lessons[lessons.IndexOf(actualLesson) + 1];
				// The synthetic event has to pass the same-id check in OnLessonHeaderClick, so
				// lastClickDown is set to the target first.
				lastClickDown = nextLesson.element;
				UIEvent newEvent = new UIEvent(0, 0, false);
				newEvent.target = nextLesson.element;
				OnLessonHeaderClick(newEvent);
			}
			//To fix a bug with the html and touches. ;_;
			lastClickDown = null;
			firstOfDoubleClick = null;
		}else{
			doubleClickTimer = doubleClickTimerTotal;
			StopCoroutine("WaitForDoubleClick");
			StartCoroutine("WaitForDoubleClick");
		}
	}

	/**
	 * @brief Is called when a clicked on a part again when it is anchored for double clicking to advance part.
	 * @param myEvent An event with the information about the target.
	 * 
	 * The meaning of this is that if one clicks on the anchored part will advance to the next part
	 */
	public void OnAnchoredPartClick(UIEvent myEvent){
		//To fix a bug with the html and touches. ;_;
		if(lastClickDown == null || lastClickDown["id"] != myEvent.target["id"]){
			lastClickDown = null;
			firstOfDoubleClick = null;
			return;
		}

		if(doubleClickTimer > 0 && firstOfDoubleClick["id"] == myEvent.target["id"]){
			StopCoroutine("WaitForDoubleClick");
			doubleClickTimer = -1;
			
			Part actualPart = null;
			foreach(Part p in parts){
				if(p.ID == firstOfDoubleClick["id"]){
					actualPart = p;
				}
			}
			if(parts.IndexOf(actualPart) < parts.Count - 1){
				Part nextPart = parts[parts.IndexOf(actualPart) + 1];
				lastClickDown = nextPart.element;
				UIEvent newEvent = new UIEvent(0, 0, false);
				newEvent.target = nextPart.element;
				OnPartHeaderClick(newEvent);
			}
			//To fix a bug with the html and touches. ;_;
			lastClickDown = null;
			firstOfDoubleClick = null;
		}else{
			doubleClickTimer = doubleClickTimerTotal; 
			StopCoroutine("WaitForDoubleClick");
			StartCoroutine("WaitForDoubleClick");
		}
	}

	/**
	 * @brief Wait for seconds to check if a double click happened or not.
	 */
	private IEnumerator WaitForDoubleClick(){
		while(doubleClickTimer > 0){
			doubleClickTimer -= Time.deltaTime;
			yield return null;
		}

		// When the timer runs out, a pending first click is replayed as a lesson click if its id
		// matches a lesson, and as a part click otherwise.
		if(firstOfDoubleClick != null){
			UIEvent newEvent = new UIEvent(0, 0, false);
			newEvent.target = firstOfDoubleClick;
			foreach(Lesson l in lessons){
			 	if(l.ID == firstOfDoubleClick["id"]){
					OnLessonHeaderClick(newEvent);
					yield break;
				}
			}
			OnPartHeaderClick(newEvent);
		}
		yield return null;
	}

	/**
	 * @brief Scrolls to position tweeningy :).
	 */
	private IEnumerator TweenScroll(){
		while(currTweenTime > 0){
			currTweenTime -= Time.deltaTime;
			if(currTweenTime > 0){
				float tweenPerc = 1 - (currTweenTime / totalScrollTweenTime);
				// Eases in and out: sin(pi*p - pi/2) maps 0..1 to -1..1, then (x+1)/2 maps it back
				// to 0..1. At p = 0.5 the result is 0.5, and it moves slowest at both ends.
				tweenPerc = (Mathf.Sin((Mathf.PI * tweenPerc) - (Mathf.PI/2)) + 1) * 0.5f;
				float scroll = startScrollTweenPosition + ((endScrollTweenPosition - startScrollTweenPosition) * tweenPerc);
				content.scrollTo(((int)scroll), 0);
			}else{
				// The last frame snaps exactly to the target so truncation to int leaves no
				// leftover offset.
				content.scrollTo(endScrollTweenPosition, 0);
			}
			yield return null;
		}
	}

	/**
	 * @brief Select next step, and jumps to it.
	 */
	public void SelectNextStep(){
		//Production [finish]
		if(selectedStep == null){ 
			AnalyticsManager.OnSelectStep(steps[0].ID, AnalyticsManager.StepSelectType.Navigation);
			StepWasSelected(steps[0]);
		}else if(steps.IndexOf(selectedStep)<steps.Count - 1){ 
			AnalyticsManager.OnSelectStep(steps[steps.IndexOf(selectedStep)+1].ID, AnalyticsManager.StepSelectType.Navigation);
			StepWasSelected(steps[steps.IndexOf(selectedStep)+1]);
		} 
	}

	/**
	 * @brief Select previous step, and jumps to it.
	 */
	public void SelectPreviousStep(){
		//Production [finish]
		if(selectedStep == null){ 
			ShowIndex();
		}else if(steps.IndexOf(selectedStep)>0){ 
			AnalyticsManager.OnSelectStep(steps[steps.IndexOf(selectedStep)-1].ID, AnalyticsManager.StepSelectType.Navigation);
			StepWasSelected(steps[steps.IndexOf(selectedStep)-1]);
		}else if(sideContentManager.GetStepShowingID() != "index"){
			ShowIndex();
		} 
	}

	/**
	 * @brief Shows the index content, or, if it is already shown, the content of the selected step.
	 */
	public void ShowIndex(){
		if(sideContentManager.GetStepShowingID() != "index"){
			sideContentManager.SetStepContent("index");
		}else if(selectedStep != null){
			sideContentManager.SetStepContent(selectedStep.ID);
		}
	}

	public bool IsShowingIndex(){
		return sideContentManager.GetStepShowingID() == "index";
	}
	
	private void OnGUI() {
		if(msg != string.Empty) GUI.Box(new Rect(0,0,800,500), msg);
	}

	public string GetSelectedStepID(){
		if(selectedStep == null) return string.Empty;
		return selectedStep.ID;
	}

	public string GetSelectedPartID(){
		if(selectedStep == null) return string.Empty;
		return selectedStep.part.ID;
	}

	public string GetSelectedLessonID(){
		if(selectedStep == null) return string.Empty;
		return selectedStep.part.lesson.ID;
	}

	public void SelectStepByID(string id){ // used from the external scene call (box scene)
		foreach(Step s in steps){
			if(s.ID == id){ 
				//Production [finish]
				AnalyticsManager.OnSelectStep(s.ID, AnalyticsManager.StepSelectType.Other);
				StepWasSelected(s);
				return;
			}
		}
	}

	/**
	 * @brief To be called internally and externally on click of some step.
	 * @param selected The selected step.
	 * 
	 * Will scroll to the step position with tweeeeening ^^
	 */
	private void StepWasSelected(Step selected){
		Element lessonElement = selected.part.lesson.element;
		Element partElement = selected.part.element;
		Element firstPartEditted = selected.part.lesson.parts[0].element;

		//Scrolling smoothly
		StopCoroutine("TweenScroll");

		// Target is the part's column offset plus the step's offset inside it, moved back by the
		// lesson header width so the lesson stays visible.
		endScrollTweenPosition = partElement.parentNode.computedStyle.ParentOffsetLeft + 
			selected.element.computedStyle.ParentOffsetLeft 
			- (firstPartEditted.computedStyle.OffsetLeft - lessonElement.computedStyle.OffsetLeft); // IMPORTANT TO MAKE LESSONS VISIBLE TOO
		startScrollTweenPosition = content.computedStyle.ScrollLeft;
		int diff = Mathf.Abs(Mathf.Abs(endScrollTweenPosition) - Mathf.Abs(startScrollTweenPosition));
		totalScrollTweenTime = originalScrollTime * diff / topArea.GetScreenRenderRect().width;
		if(totalScrollTweenTime > maxScrollTime) totalScrollTweenTime = maxScrollTime;
		currTweenTime = totalScrollTweenTime;

		StartCoroutine("TweenScroll");

		//After starting the scroll, we update the variables
		if(selectedStep != null){
			selectedStep.element.style.color = origStepTextColor;
			selectedStep.element.style.backgroundColor = "#ffffff00";
			selectedStep.part.element.style.color = origPartTextColor;
			selectedStep.part.element.style.backgroundColor = "#ffffff00";
			selectedStep.part.lesson.element.style.color = origLessonTextColor;
			selectedStep.part.lesson.element.style.backgroundColor = "#ffffff00";
		}

		selectedStep = selected;
		selectedStep.element.style.color = selectedStepTextColor;
		selectedStep.element.style.backgroundColor = selectedBackColor;
		selectedStep.part.element.style.color = selectedPartTextColor;
		selectedStep.part.element.style.backgroundColor = selectedBackColor;
		selectedStep.part.lesson.element.style.color = selectedLessonTextColor;
		selectedStep.part.lesson.element.style.backgroundColor = selectedBackColor;

		//calling the external classe (the unique html), and specifying which is the main content that will 
		//get processed fully.
		sideContentManager.SetStepContent(selectedStep.ID);

		//Updating steps
		lessonManager.StepWasSelected(selected.ID);
	}

	/**
	 * @brief One very hard leg... sorry.
	 * 
	 * Only to be used when extremely hard not to use.
	 */
	public WorldUI GetWorldUI(){
		return topUI;
	}

	/**
	 * @brief Returns all step ids.
	 * 
	 * @return a List<string>, list of all returned ids.
	 */
	public List<string> GetAllStepIds(){
		List<string> ret = new List<string>();
		foreach(Step s in steps){
			ret.Add(s.ID);
		}
		return ret;
	}

	public void SetInitialStepID(string id){
		initialStepID = id;
	}
}

/**
 * @class Lesson 
 * 
 * @brief This class is only used internally by the HtmlManager.
 */
public class Lesson{
	public string ID;
	public List<Part> parts;
	public Element element;
}

/**
 * @class Part 
 * 
 * @brief This class is only used internally by the HtmlManager.
 */
public class Part{
	public Lesson lesson;
	public string ID;
	public List<Step> steps;
	public Element element;
}

/**
 * @class Step 
 * 
 * @brief This class is only used internally by the HtmlManager.
 */
public class Step{
	public Part part;
	public string ID;
	public Element element;
}
