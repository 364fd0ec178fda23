/*
 * Switches the sibling navigation ball between rotating and not rotating from the Drag and Rotate
 * buttons.
 */
using UnityEngine;

public class ButtonCallNavegationBall : MonoBehaviour {

    NavegationBall nav;

	// Use this for initialization
	void Start () {
        // Searches under the parent, so the ball may be on this object or on any sibling.
        nav = (NavegationBall)transform.parent.gameObject.GetComponentInChildren(typeof(NavegationBall));
    }
	
	void OnClick () {
        if(gameObject.name == "DragBtn"){
            nav.IsRotating(true);
        }else if (gameObject.name == "RotateBtn") {
            nav.IsRotating(false);
        }
    }
}
