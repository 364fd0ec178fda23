using UnityEngine;
using PowerUI;

/**
 * @class RightSideHtmlsManager
 *
 * @brief Shows, in the right side panel, either the controls of the current step or the app's
 * menu. A div with an action runs it when pressed and released on it: in the controls, in the
 * lesson (UniqueLessonManager.ExecuteUniqueAction); in the menu, as one of the menu's entries.
 * A div of class "slider" in the controls is a slider: a press on it sets its value (0 at its left
 * edge, 1 at its right) and hands it to UniqueLessonManager.ControlSliderValueChanged with the
 * slider's id; its first child is the thumb, placed at the value.
 */
public class RightSideHtmlsManager : MonoBehaviour{

	//The menu page, by language.
	public TextAsset[] menuHtmls = new TextAsset[0];
	//The dialogs the menu opens, by language, and the skin and fonts of the registration's text fields.
	public TextAsset[] registrationHtmls = new TextAsset[0];
	public TextAsset[] goProHtmls = new TextAsset[0];
	public GUISkin dialogSkin;
	public Font[] dialogFonts = new Font[0];
	//The panel of the camera sensitivity sliders, which the menu slides in.
	public UISidePanel sensitivityPanel;

	private WorldUI rightUI;
	private UIPlaceHTMLRendererArea renderArea;
	private TextAsset specificHtml;
	private bool showingControls;
	private bool showingMenu;
	private Element clickDown;

	//A small offset to make the content visible in front of the panel
	private float refZOffset = -0.05f;
	private int lastWidth = -1;
	private int lastHeight = -1;

	void Start(){
		renderArea = ReferenceManager.GetReference("RightHtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();

		rightUI = new WorldUI("RightSideHtml", 0, 0);
		rightUI.Layer = LayerMask.NameToLayer("2D GUI");
		rightUI.SetOrigin(1f, 1f);
		rightUI.transform.parent = transform;

		GetComponent<RightSideFullScreenHelper>().Initialize(dialogSkin, dialogFonts);
		sensitivityPanel.SetHiding(true);
	}

	void LateUpdate(){
		//Follows the panel: the document's top right corner on the panel's, a screen pixel a document pixel.
		rightUI.transform.position = renderArea.transform.position + renderArea.transform.forward * refZOffset;
		Rect screenRect = renderArea.GetScreenRenderRect();
		if((int)screenRect.width != lastWidth || (int)screenRect.height != lastHeight){
			lastWidth = (int)screenRect.width;
			lastHeight = (int)screenRect.height;
			rightUI.SetResolution(Screen.height / 2, Screen.height / 2);
			rightUI.SetDimensions(lastWidth, lastHeight);
		}
	}

	/**
	 * @brief The controls of the step being set up; null when it has none, which empties the panel.
	 */
	public void ShowSpecificContent(TextAsset html){
		specificHtml = html;
		SetContentAsSpecific();
	}

	public void SetContentAsSpecific(){
		ShowPage(specificHtml);
		showingControls = specificHtml != null;
		showingMenu = false;
	}

	public void SetContentAsMenu(){
		ShowPage(menuHtmls.Length > GlobalSettings.languageIndex ? menuHtmls[GlobalSettings.languageIndex] : null);
		showingControls = false;
		showingMenu = true;
		ShowControllerChoice();
	}

	public bool IsShowingControls(){
		return showingControls;
	}

	private void ShowPage(TextAsset page){
		clickDown = null;
		rightUI.document.body.innerHTML = (page != null) ? page.text : string.Empty;
		foreach(Element element in rightUI.document.body.getElementsByTagName("div")){
			if(element["action"] != null && element["action"] != string.Empty){
				element.OnMouseDown += OnClickDown;
				element.OnMouseUp += OnClickUp;
			}
		}
		foreach(Element slider in rightUI.document.getElementsByClassName("slider")){
			slider.OnMouseDown += OnSliderDown;
		}
	}

	public void OnSliderDown(UIEvent myEvent){
		Element slider = myEvent.target;
		float value = Mathf.Clamp01((myEvent.clientX - slider.computedStyle.OffsetLeft) / (float)slider.computedStyle.PixelWidth);
		SetSliderValue(slider.id, value);
		UniqueLessonManager.Instance.ControlSliderValueChanged(slider.id, value);
	}

	/**
	 * @brief Moves the thumb of the slider with this id to a value from 0 to 1.
	 */
	public void SetSliderValue(string id, float value01){
		rightUI.document.getElementById(id).firstChild.style.left = value01*100 + "%";
	}

	public WorldUI GetUI(){
		return rightUI;
	}

	public void OnClickDown(UIEvent myEvent){
		clickDown = myEvent.target;
	}

	public void OnClickUp(UIEvent myEvent){
		if(clickDown == null || clickDown != myEvent.target) return;
		if(showingMenu){
			MenuAction(myEvent.target["action"]);
		}else{
			UniqueLessonManager.Instance.ExecuteUniqueAction(myEvent.target["action"]);
		}
	}

	/**
	 * @brief The menu's entries: the registration form and the Go Pro dialog (full-screen pages
	 * that stay until answered, set up by the RightSideFullScreenHelper beside this), the panel of
	 * the camera sensitivity sliders, and the on-screen controller.
	 */
	private void MenuAction(string action){
		if(action == "Register"){
			GetComponent<MessageHtmlHelper>().ShowFullScreenHtmlMessage(registrationHtmls[GlobalSettings.languageIndex], Mathf.Infinity, gameObject, "SetupRegistrationHtml");
		}else if(action == "GoPro"){
			GetComponent<MessageHtmlHelper>().ShowFullScreenHtmlMessage(goProHtmls[GlobalSettings.languageIndex], Mathf.Infinity, gameObject, "SetupGoProHtml");
		}else if(action == "Sensitivity"){
			sensitivityPanel.SetHiding(false);
		}else if(action == "Controller"){
			ModeManager.Instance.ToggleController();
			ShowControllerChoice();
		}
	}

	//The controller's entry is checked while the controller is wanted.
	private void ShowControllerChoice(){
		Element check = rightUI.document.getElementById("ControllerCheck");
		if(check != null){
			check.style.backgroundImage = ModeManager.Instance.UserWantsController() ? "/ExtraHtml/images/FormCheck.png" : "/ExtraHtml/images/FormCheckOff.png";
		}
	}
}
