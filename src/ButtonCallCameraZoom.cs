/*
 * While a zoom button is held, it moves the hovering camera's distance at a steady rate, and it
 * first leaves Annotation mode.
 */
using UnityEngine;

public class ButtonCallCameraZoom : MonoBehaviour {
    ModeManager modeManager;
    CameraHover hover;
    bool pressed;
    float incrementSize = 3.5f;

	// Use this for initialization
	void Start () {
        modeManager = ModeManager.Instance;
        hover = (CameraHover)Camera.main.GetComponent("CameraHover");
    }

    void OnPress(bool isDown)
    {
        // NGUI sends OnPress with true on press and false on release, so pressed stays true while
        // the button is held.
        pressed = isDown;
    }

    public bool IsPressed(){
        return pressed;
    }
	
	// Update is called once per frame
	void Update () {
        if (!pressed)
            return;

        if(gameObject.name == "PlusSign"){
            if(modeManager.GetMode() == ModeManager.Mode.Annotation){
                modeManager.SetMode(ModeManager.Mode.Default);
            }
            // Negative moves the camera closer. The rate is 3.5 units per second; for example, a
            // frame of 0.02 s gives a change of -0.07.
            hover.UpdateDistanceDelta(-incrementSize * Time.deltaTime);
        }else if(gameObject.name == "MinusSign"){
            if (modeManager.GetMode() == ModeManager.Mode.Annotation) {
                modeManager.SetMode(ModeManager.Mode.Default);
            }
            hover.UpdateDistanceDelta(incrementSize * Time.deltaTime);
        }
	}
}
