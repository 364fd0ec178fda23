/*
 * Makes a two-step delete button. A press that lands on its collider arms it and tells the
 * keyboard manager to wait. A release that also lands on the collider then hides the button's
 * parent object. The press is ignored if the keyboard manager is already waiting, so the button
 * cannot arm during a label drag. Any release, whether it hits or not, disarms the button and ends
 * the wait.
 */
using UnityEngine;

public class AnnotationTrashBtn : MonoBehaviour {
    KeyboardManager keyboardManager;
    BoxCollider box;
    bool wasClicked;

    // Use this for initialization
    void Start () {
        keyboardManager = KeyboardManager.Instance;
        box = gameObject.GetComponent<BoxCollider>();
    }
	
	// Update is called once per frame
	void Update () {

        bool useMouse = false;
        Vector3 pointer = Vector3.zero;

        if (Input.GetMouseButtonDown(0)){
            useMouse = true;
            pointer = Input.mousePosition;
        }

        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began){
            useMouse = true;
            pointer = Input.touches[0].position;
        }

        if (useMouse){
            // Construct a ray from the current mouse coordinates
            Ray ray = Camera.main.ScreenPointToRay(pointer);
            RaycastHit hit;

            if (box.Raycast(ray, out hit, 500f)){
                OnClick();
            }
            // Returns on the frame of a press, so a press and a release are never handled in the
            // same frame.
            return;
        }

        bool useMouse2 = false;
        Vector3 pointer2 = Vector3.zero;

        if (Input.GetMouseButtonUp(0)){
            useMouse2 = true;
            pointer2 = Input.mousePosition;
        }

        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended){
            useMouse2 = true;
            pointer2 = Input.touches[0].position;
        }

        if (useMouse2){
            // Construct a ray from the current mouse coordinates
            Ray ray = Camera.main.ScreenPointToRay(pointer2);
            RaycastHit hit;

            // OnRelease runs before wasClicked is cleared below, so it still sees that a press on
            // this button armed it.
            if (box.Raycast(ray, out hit, 500f)){
                OnRelease();
            }

            // The flag is cleared and the wait ended even when the release misses the box, so
            // releasing elsewhere cancels the delete.
            if (wasClicked) {
                wasClicked = false;
                keyboardManager.StopWaitingForLabel();
            }
            return;
        }

    }

    void OnClick(){
        // If something else, such as a dragged label, already holds the keyboard wait, the press
        // is ignored and the button stays unarmed.
        if (keyboardManager.IsWaitingForLabel())
            return;

        wasClicked = true;
        keyboardManager.WaitForLabel();
    }

    void OnRelease(){
        if (!wasClicked)
            return;
        transform.parent.gameObject.SetActive(false);
    }

}
