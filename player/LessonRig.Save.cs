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
			GameObject html = GameObject.Find("HtmlManager");
			html.AddComponent<StepNotesEditorHandler>();
			SideHtmlContentManager side = html.GetComponent<SideHtmlContentManager>();
			RightSideHtmlsManager right = html.GetComponent<RightSideHtmlsManager>();
			side.notesEditorHtmls = Pages("htmls/messages/NotesEditor_EN");
			side.notesSkin = right.dialogSkin;
			side.notesFonts = right.dialogFonts;
		}
	}
}
