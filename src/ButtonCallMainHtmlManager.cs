/*
 * Sends drags to the main HTML creator, either as section drags or index scrolls, depending on the
 * stronger drag axis.
 */
using UnityEngine;

public class ButtonCallMainHtmlManager : MonoBehaviour {

    public UIMainHtmlCreatorProtocol manager;
    public GameObject main;

	void Start () {
        // If nothing is assigned in the inspector, it logs an error and then falls back to finding
        // the object named HtmlManager.
        if(main == null){
            Debug.LogError("Inject the Manager");
            main = GameObject.Find("HtmlManager");
        }
        if(manager == null){
            manager = (UIMainHtmlCreatorProtocol)main.GetComponent(typeof(UIMainHtmlCreatorProtocol));
        }
    }
	
	void OnDrag (Vector2 delta) {
        // Picks the stronger axis. For example, a delta of (5, -2) calls DragSections(5).
        if(Mathf.Abs(delta.x) > Mathf.Abs(delta.y)){
            manager.DragSections(delta.x);
        }else{
            manager.ScrollIndex((int)delta.y);
        }
    }
}
