/*
 * Sets up the text label of an annotation and lets the user drag it. It sets itself up lazily on
 * its first Update and finds its annotation two levels up and a sibling trash button. Each frame,
 * two conditions gate it. The label must belong to the annotation that the helper reports, and the
 * mode must be Annotation. When the manager is erasing, the trash button is shown. When the
 * manager is editing text, a collider is fitted to the label. A press on that collider starts a
 * drag that moves the label across the glass plane. A release with almost no movement selects the
 * label for the keyboard.
 */
using UnityEngine;

public class AnnotationLabel : MonoBehaviour {

    UILabel label;
    AnnotationManager annotationManager;
    AnnotationHelper helper;
    ModeManager modeManager;
    KeyboardManager keyboardManager;
    GameObject myAnnotation;
    GameObject trashBtn;
    BoxCollider box;
    
    bool initialized;

    bool beingDragged;
    Vector3 deltaTouch;
    float dragTotal;

    float sizeModifier = 1f;

    /// <summary>
    /// Runs from Update, not Start, and at most once, because the initialized flag is then set.
    /// </summary>
    void Initialize(){
        label = gameObject.GetComponent<UILabel>();
        annotationManager = AnnotationManager.Instance;
        helper = annotationManager.GetComponent<AnnotationHelper>();
        modeManager = ModeManager.Instance;
        keyboardManager = KeyboardManager.Instance;
        myAnnotation = gameObject.transform.parent.parent.gameObject;
        box = gameObject.GetComponent<BoxCollider>();
        // Searches every Transform under the parent, so if several children are named TrashLabel,
        // the last one found is kept.
        foreach(Transform t in gameObject.transform.parent.gameObject.GetComponentsInChildren(typeof(Transform))){
            if(t.gameObject.name == "TrashLabel"){
                trashBtn = t.gameObject;
            }
        }
        // Scales the button with the helper's distance so it keeps a steady size on screen.
        trashBtn.transform.localScale = new Vector3(0.04f, 0.04f, 1f) * helper.distance;
        trashBtn.transform.position = transform.position;
        trashBtn.transform.rotation = transform.rotation;
        BoxCollider bt = trashBtn.GetComponent<BoxCollider>();
        // Keeps the collider's width and height and only makes its depth thin.
        bt.size = new Vector3(bt.size.x, bt.size.y, 0.01f);
        trashBtn.SetActive(false);
        initialized = true;
    }

    void Update () {
        if(!initialized){
            Initialize();
        }
        if(helper.GetAnnotation() == myAnnotation && modeManager.GetMode() == ModeManager.Mode.Annotation && annotationManager.IsErasing()){
            trashBtn.SetActive(true);
        }else{
            trashBtn.SetActive(false);
        }

        if(helper.GetAnnotation() == myAnnotation && modeManager.GetMode() == ModeManager.Mode.Annotation && annotationManager.IsEditingText()){
            box.enabled = true;
            // Cancels the label's own x scale and applies sizeModifier instead, so the box width
            // follows the text's relative size.
            float scalor = sizeModifier / label.gameObject.transform.localScale.x;
            box.size = new Vector3(label.relativeSize.x * transform.localScale.x * scalor, label.relativeSize.y, 0.01f);
            // Centers the box at half its width and minus half its height, so it reaches right and
            // down from the label's pivot.
            box.center = new Vector3(label.relativeSize.x * transform.localScale.x * scalor / 2, -box.size.y / 2, box.center.z);

            if (!beingDragged){
                bool useMouse = false;
                Vector3 pointer = Vector3.zero;

                if (Input.GetMouseButtonDown(0)){
                    useMouse = true;
                    pointer = Input.mousePosition;
                }

                // If a mouse press and a touch begin in the same frame, the touch position
                // replaces the mouse one.
                if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began){
                    useMouse = true;
                    pointer = Input.touches[0].position;
                }

                if (useMouse){
                    // Construct a ray from the current mouse coordinates
                    Ray ray = Camera.main.ScreenPointToRay(pointer);
                    RaycastHit hit;

                    if (box.Raycast(ray, out hit, 500f)){
                        beingDragged = true;
                        // Stores the offset between the label and the touched glass point, so the
                        // label keeps its grip point and does not jump to the pointer.
                        deltaTouch = gameObject.transform.position - helper.GetPointInGlass(pointer);
                        dragTotal = 0f;
                        keyboardManager.WaitForLabel();
                    }
                }
            }

            if (beingDragged){
                if(Input.GetMouseButtonUp(0) || Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended){
                    beingDragged = false;
                    // dragTotal adds up every frame's movement. For example, moves of 0.002 and
                    // 0.002 give 0.004, which is below 0.005, so the gesture counts as a tap and
                    // selects the label.
                    if (dragTotal < 0.005f) {
                        keyboardManager.SelectLabel(label);
                    }else{
                        keyboardManager.StopWaitingForLabel();
                    }
                }else{
                    Vector3 pointer = Vector3.zero;

                    if(Input.GetMouseButton(0)){
                        pointer = Input.mousePosition;
                    }else if(Input.touchCount > 0){
                        pointer = Input.touches[0].position;
                    }

                    Vector3 before = gameObject.transform.position;
                    gameObject.transform.position = helper.GetPointInGlass(pointer) + deltaTouch;
                    // Adds the length of the path, not the net displacement, so a drag that
                    // returns to its start still counts as a drag.
                    dragTotal += (before - gameObject.transform.position).magnitude;
                    // Keeps the trash button placed on the label while the label moves.
                    trashBtn.transform.position = gameObject.transform.position;
                }
            }
        }else{
            // When it is not editing text, the collider is off, so raycasts cannot start a drag.
            box.enabled = false;
        }
    }
}
