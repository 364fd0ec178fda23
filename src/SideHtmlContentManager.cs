using UnityEngine;
using PowerUI;

/**
 * @class SideHtmlContentManager
 *
 * @brief Shows, in the left side panel, the content of the selected step or the lesson's index.
 *
 * A lesson's content is one html file a language, htmls/contents/<scene>_EN (_PT, _ES), holding a
 * div for the index (id "index") and one for each step (id the step's id). The panel shows the div
 * asked for and hides the others. Texts of class "contentText" carry an inline font size in px,
 * which the font buttons step up and down.
 *
 * Under a step's content stand the teacher's notes for it, kept in PlayerPrefs by scene and step,
 * and the entry that opens them in the notes editor (StepNotesEditorHandler, beside this).
 */
public class SideHtmlContentManager : MonoBehaviour{

	private static string[] languageSuffixes = new string[]{ "_EN", "_PT", "_ES" };

	private WorldUI sideUI;
	private UIPlaceHTMLRendererArea renderArea;
	private string stepShowing = string.Empty;

	//A small offset to make the content visible in front of the panel
	private float refZOffset = -0.05f;
	private int lastWidth = -1;
	private int lastHeight = -1;

	private int fontStep = 2;
	private int minFontSize = 8;

	//The notes editor's page, by language, and the skin and fonts of its text area.
	public TextAsset[] notesEditorHtmls = new TextAsset[0];
	public GUISkin notesSkin;
	public Font[] notesFonts = new Font[0];

	private StepNotesEditorHandler notesEditor;
	private Element notesBox;
	private Element notesText;

	/**
	 * @brief Called by the HtmlManager once the header is read; the panel starts on the index.
	 */
	public void Init(UniqueLessonManager lessonManager){
		renderArea = ReferenceManager.GetReference("HtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();
		TextAsset content = (TextAsset)Resources.Load("htmls/contents/" + Application.loadedLevelName + languageSuffixes[GlobalSettings.languageIndex], typeof(TextAsset));

		sideUI = new WorldUI("SideContentHtml", 0, 0);
		sideUI.Layer = LayerMask.NameToLayer("2D GUI");
		sideUI.SetOrigin(0f, 1f);
		sideUI.transform.parent = transform;
		sideUI.document.body.innerHTML = content.text
			+ "<div id=\"StepNotes\"><div id=\"StepNotesText\" class=\"contentText\" style=\"font-size:16px\"></div>"
			+ "<div id=\"EditNotes\" action=\"EditNotes\" class=\"contentText\" style=\"font-size:16px\">" + LanguageManager.GetMessage("EDIT_NOTES") + "</div></div>";
		notesBox = sideUI.document.getElementById("StepNotes");
		notesText = sideUI.document.getElementById("StepNotesText");
		sideUI.document.getElementById("EditNotes").OnMouseUp += OnEditNotesClick;
		notesEditor = GetComponent<StepNotesEditorHandler>();
		notesEditor.Initialize(notesEditorHtmls, notesSkin, notesFonts);

		SetStepContent("index");
	}

	void LateUpdate(){
		if(sideUI == null) return;

		//Follows the panel: the document's top left corner on the panel's, a screen pixel a document pixel.
		sideUI.transform.position = renderArea.transform.position + renderArea.transform.forward * refZOffset;
		Rect screenRect = renderArea.GetScreenRenderRect();
		if((int)screenRect.width != lastWidth || (int)screenRect.height != lastHeight){
			lastWidth = (int)screenRect.width;
			lastHeight = (int)screenRect.height;
			sideUI.SetResolution(Screen.height / 2, Screen.height / 2);
			sideUI.SetDimensions(lastWidth, lastHeight);
		}
	}

	/**
	 * @brief Shows the content of a step, or the index for "index".
	 */
	public void SetStepContent(string stepID){
		foreach(Element div in sideUI.document.body.childNodes){
			div.style.display = (div["id"] == stepID) ? "block" : "none";
		}
		stepShowing = stepID;
		notesBox.style.display = (stepID == "index") ? "none" : "block";
		notesText.innerHTML = GetStepNotes(stepID);
	}

	/**
	 * @brief Keeps the notes (html) of a step and shows them if the step is showing.
	 */
	public void CreateStepNotes(string html, string stepID){
		PlayerPrefs.SetString(NotesKey(stepID), html);
		PlayerPrefs.Save();
		if(stepID == stepShowing){
			notesText.innerHTML = html;
		}
	}

	private string GetStepNotes(string stepID){
		return PlayerPrefs.GetString(NotesKey(stepID));
	}

	private static string NotesKey(string stepID){
		return "StepNotes:" + Application.loadedLevelName + ":" + stepID;
	}

	//The editor opens on the notes of the step showing, titled with the step's name in the header.
	public void OnEditNotesClick(UIEvent myEvent){
		string title = HtmlManager.Instance.GetWorldUI().document.getElementById(stepShowing).textContent;
		notesEditor.EditNoteForCurrentStep(GetStepNotes(stepShowing), title);
	}

	public string GetStepShowingID(){
		return stepShowing;
	}

	public WorldUI GetWorldUI(){
		return sideUI;
	}

	public void IncreaseFontSize(){
		ChangeFontSize(fontStep);
	}

	public void DecreaseFontSize(){
		ChangeFontSize(-fontStep);
	}

	private void ChangeFontSize(int amount){
		foreach(Element text in sideUI.document.getElementsByClassName("contentText")){
			int font = int.Parse(text.style.fontSize.Replace("px", string.Empty)) + amount;
			if(font < minFontSize) font = minFontSize;
			text.style.fontSize = font + "px";
		}
	}
}
