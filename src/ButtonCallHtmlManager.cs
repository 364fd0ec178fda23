/*
 * Sends clicks on named buttons to HTML navigation, font size, right-panel content, message
 * dismissal or quitting. Drags on the object HTML background scroll the page sideways.
 */
using UnityEngine;

public class ButtonCallHtmlManager : MonoBehaviour {

    HtmlManager manager;
    SideHtmlContentManager contentManager;
    RightSideHtmlsManager rightManager;
    ObjectsControlHtmlsManager objHtmlManager;

	// Use this for initialization
	void Start () {
        manager = HtmlManager.Instance;
        contentManager = manager.GetComponent<SideHtmlContentManager>();
        rightManager = manager.GetComponent<RightSideHtmlsManager>();
    }
	
	void OnClick () {
        // Uses Contains, not equality, so any name that includes NextLesson, PrevLesson or
        // MenuQuitApp matches.
        if(gameObject.name.Contains("NextLesson")){
            manager.SelectNextStep();
        }else if(gameObject.name.Contains("PrevLesson")){
            manager.SelectPreviousStep();
        }else if(gameObject.name == "SideIndexLesson"){
            manager.ShowIndex();
        }else if(gameObject.name == "SideFontUpSize"){
            contentManager.IncreaseFontSize();
        }else if(gameObject.name == "SideFontDownSize"){
            contentManager.DecreaseFontSize();
        }else if(gameObject.name == "MenuConfigBtn"){
            rightManager.SetContentAsMenu();
        }else if(gameObject.name == "MenuSpecificControlBtn"){
            rightManager.SetContentAsSpecific();
        }else if(gameObject.name.Contains("MenuQuitApp")){
            Application.Quit();
        }else if(gameObject.name == "MessageHtmlBackground"){
            manager.GetComponent<MessageHtmlHelper>().DoneWithMessage();
        }
    }

    void OnDrag(Vector2 delta) {
        if(gameObject.name == "ObjectHtmlBackground"){
            // Looked up on first drag only; objHtmlManager is not assigned in Start.
            if(objHtmlManager == null){
                objHtmlManager = manager.gameObject.GetComponent<ObjectsControlHtmlsManager>();   
            }
            // The drag is reversed and cut to an int, so delta.x of 3.7 gives -3 and any value
            // between -1 and 1 gives 0.
            objHtmlManager.DragPageHorizontally((int)(-delta.x));
        }
    }
}
