/*
 * Switches a CameraMask, a mask object and a button together between main and detail modes;
 * enabling applies the mode picked by setMain, and disabling applies the other one.
 */
using UnityEngine;

public class CameraSwitch : MonoBehaviour{
    public CameraMask maskSwitch;
    public GameObject cameraMask;
    public GameObject cameraButton;

    public bool setMain = true;

    void OnEnable(){
        if (setMain)
            SetMain();
        else
            SetDetail();
    }

    void OnDisable(){
        if (setMain)
            SetDetail();
        else
            SetMain();
    }

    public void SetMain(){
        SetState(true);
    }

    public void SetDetail(){
        SetState(false);
    }

    public void SetState(bool state){
        // The mask takes the opposite state: it is off in main mode and on in detail mode.
        if(maskSwitch != null)
            maskSwitch.SetState(!state);
        if(cameraMask != null)
            cameraMask.SetActive(state);
        if(cameraButton != null)
            cameraButton.SetActive(state);
    }
}
