using UnityEngine;

namespace PowerUI{
	/// <summary>
	/// The clipboard class. Provides access to the system clipboard.
	/// </summary>
	
	public static class Clipboard{
		/// <summary>Pastes text from the system clipboard using a temporary text editor.
		/// </summary>
		public static string Paste(){
			
			TextEditor temp=new TextEditor();
			temp.content.text=string.Empty;
			
			// Pasting into empty content leaves only the clipboard text.
			temp.Paste();
			
			return temp.content.text;
		}
		
		public static void Copy(string text)
		{
			TextEditor temp = new TextEditor();
			temp.content.text = text;
			// Copy takes only the selection, so everything must be selected first.
			temp.SelectAll();
			temp.Copy();
		}
	}

}
