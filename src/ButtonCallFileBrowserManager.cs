/*
 * Passes the horizontal drag on the full-screen HTML panel to FileBrowser.
 */
using UnityEngine;

public class ButtonCallFileBrowserManager : MonoBehaviour {

	void OnDrag(Vector2 delta) {
	    if(gameObject.name == "FullScreenHtmlPanel"){
            FileBrowser.DragFiles(delta.x);
        }
	}
}
