/*
 * Switches the mode from named buttons: drawing and text enter Annotation mode with the matching
 * sub-state, and the highlight button enters Highlight mode.
 */
using UnityEngine;

public class ButtonCallModeManager : MonoBehaviour {

    ModeManager manager;
    AnnotationManager annotationManager;

    // Use this for initialization
    void Start () {
        manager = ModeManager.Instance;
        annotationManager = AnnotationManager.Instance;
    }

    void OnClick () {
        if (gameObject.name == "AnnotationBtn" || gameObject.name == "AnnotationFullScreenBtn" || gameObject.name == "AnnotationExit"){
            // SetMode is skipped only when Annotation mode is already on and text is being edited.
            // SetDrawing then runs in every case.
            if(manager.GetMode() != ModeManager.Mode.Annotation || !annotationManager.IsEditingText()){
                manager.SetMode(ModeManager.Mode.Annotation);
            }
            annotationManager.SetDrawing();
        } else if (gameObject.name == "TextBtn" || gameObject.name == "TextFullScreenBtn" || gameObject.name == "TextExit"){
            // The mirror case: SetMode is skipped only when Annotation mode is already on and text
            // is not being edited.
            if (manager.GetMode() != ModeManager.Mode.Annotation || annotationManager.IsEditingText()){
                manager.SetMode(ModeManager.Mode.Annotation);
            }
            annotationManager.SetEditingText();
        } else if (gameObject.name == "HighlightBtn"){
            manager.SetMode(ModeManager.Mode.Highlight);
        }
    }
}
