/*
 * Clicks save or load through SaveManager. Drags on the full-screen HTML panel scroll files
 * through FullScreenHelperHtml.
 */
using UnityEngine;

public class ButtonCallSaveManager : MonoBehaviour {

    SaveManager manager;
    FullScreenHelperHtml fullHelper;

	// Use this for initialization
	void Start () {
        manager = SaveManager.Instance;
    }
	
	void OnClick () {
	    if(gameObject.name == "SaveFileBtn"){
            manager.SaveBtn();
        }else if(gameObject.name == "OpenFileBtn"){
            manager.LoadBtn();
        }
    }

    void OnDrag(Vector2 delta) {
        if (gameObject.name == "FullScreenHtmlPanel") {
            // Found lazily on the first drag and then reused.
            if (fullHelper == null) {
                fullHelper = HtmlManager.Instance.gameObject.GetComponent<FullScreenHelperHtml>();
            }
            fullHelper.DragFiles(delta.x);
        }
    }

}
