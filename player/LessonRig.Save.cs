// Saving and reopening a class session, and the step notes: the "SaveManager" object, the save and
// open buttons in the bottom bar, on the HtmlManager the helper of the save and load pages and the
// notes editor (its page, and the skin and fonts the right menu's dialogs use), and on the
// full-screen panel the drag that scrolls the saved files.
using UnityEngine;

namespace Player
{
	public static partial class LessonRig
	{
		static void BuildSave()
		{
			new GameObject("SaveManager").AddComponent<SaveManager>();

			GameObject html = GameObject.Find("HtmlManager");
			FullScreenHelperHtml pages = html.AddComponent<FullScreenHelperHtml>();
			pages.saveHtmls = Pages("htmls/session/Save_EN");
			pages.loadHtmls = Pages("htmls/session/Load_EN");
			pages.loadFilePrefab = Page("htmls/session/LoadFile");
			html.AddComponent<StepNotesEditorHandler>();
			SideHtmlContentManager side = html.GetComponent<SideHtmlContentManager>();
			RightSideHtmlsManager right = html.GetComponent<RightSideHtmlsManager>();
			side.notesEditorHtmls = Pages("htmls/messages/NotesEditor_EN");
			side.notesSkin = right.dialogSkin;
			side.notesFonts = right.dialogFonts;

			uiRoot.Find("FullScreenHtmlPanel").gameObject.AddComponent<ButtonCallSaveManager>();
			foreach (string name in new string[] { "SaveFileBtn", "OpenFileBtn" })
			{
				GameObject button = Sprite(name, UIWidget.Pivot.Center, name == "SaveFileBtn" ? 700f : 760f, 30f, 50f, 40f);
				button.AddComponent<ButtonCallSaveManager>();
				button.AddComponent<BoxCollider>();
			}
		}
	}
}
