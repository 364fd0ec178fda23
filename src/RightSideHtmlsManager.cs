using UnityEngine;
using PowerUI;

/**
 * @class RightSideHtmlsManager
 *
 * @brief Shows, in the right side panel, either the controls of the current step or the app's
 * menu. Every div with an action runs it in the lesson (UniqueLessonManager.ExecuteUniqueAction)
 * when pressed and released on it.
 */
public class RightSideHtmlsManager : MonoBehaviour{

	//The menu page, by language.
	public TextAsset[] menuHtmls = new TextAsset[0];

	private WorldUI rightUI;
	private UIPlaceHTMLRendererArea renderArea;
	private TextAsset specificHtml;
	private bool showingControls;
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
	}

	public void SetContentAsMenu(){
		ShowPage(menuHtmls.Length > GlobalSettings.languageIndex ? menuHtmls[GlobalSettings.languageIndex] : null);
		showingControls = false;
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
	}

	public void OnClickDown(UIEvent myEvent){
		clickDown = myEvent.target;
	}

	public void OnClickUp(UIEvent myEvent){
		if(clickDown == null || clickDown != myEvent.target) return;
		UniqueLessonManager.Instance.ExecuteUniqueAction(myEvent.target["action"]);
	}
}
