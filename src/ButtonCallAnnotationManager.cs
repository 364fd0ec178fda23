/*
 * Sends clicks on named buttons to AnnotationManager actions for the drawing colour and size, text
 * colour and size, the eraser, the text editor, deletion and the colour pickers.
 */
using UnityEngine;
using System.Collections;

public class ButtonCallAnnotationManager : MonoBehaviour {

    AnnotationManager manager;

	// Use this for initialization
	void Start () {
        manager = AnnotationManager.Instance;
	}
	
	void OnClick () {
        if (gameObject.name == "ColorPicker"){
            // The same swatch sets the text colour or the drawing colour, depending on whether
            // text is being edited.
            if (manager.IsEditingText()){
                manager.SetTextColor(gameObject.GetComponent<UIWidget>().color);
                // The text picker is closed through a coroutine, while the drawing picker is
                // toggled at once.
                StartCoroutine(WaitAndShutOffColorPicker());
            }else{
                manager.SetAnnotationColor(gameObject.GetComponent<UIWidget>().color);
                manager.ToggleColorPicker();
            }
        }else if (gameObject.name == "BiggerBtn"){
            manager.SizeAnnUp();
        }else if (gameObject.name == "BiggerTxtBtn"){
            manager.SizeTextUp();
        }else if (gameObject.name == "SmallerBtn"){
            manager.SizeAnnDown();
        }else if (gameObject.name == "SmallerTxtBtn"){
            manager.SizeTextDown();
        }else if (gameObject.name == "EraserBtn" || gameObject.name == "EraserTxtBtn"){
            manager.ToggleEraser();
        }else if (gameObject.name == "PencilKeyboardBtn"){
            manager.ToggleTextEditor();
        }else if (gameObject.name == "TrashBtn"){
            manager.CloseAnnotationAndDestroyIt();
        }else if (gameObject.name == "SizeColorPreview" || gameObject.name == "ColorPickerAnn"){
            manager.ToggleColorPicker();
        }else if(gameObject.name == "TextSizeColorPreview" || gameObject.name == "ColorPickerTxt"){
            StartCoroutine(WaitAndShutOffColorPicker());
        }
    }
    /// <summary>
    /// Yielding null puts the toggle off until the next frame, after this click has been handled.
    /// </summary>
    IEnumerator WaitAndShutOffColorPicker(){
        yield return null;
        manager.ToggleColorPickerText();
    }
}
