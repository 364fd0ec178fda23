/*
 * Eases the main camera's background toward a target colour set through SetNewColor. The target
 * starts as the camera's own colour, so nothing changes until a new one arrives.
 */
using UnityEngine;

public class BGColorManager : MonoBehaviour {

	protected Camera mainCamera;
	protected Color defaultColor;
	protected Color newColor;

	void Start () {
		BasicSetup();	
	}

	// Update is called once per frame
	void Update () {
		if(CheckColor()){
			TransitionToColor();
		}
	}

	public void GetCamera(){
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").camera;
	}

	protected void BasicSetup(){
		GetCamera();
		defaultColor = mainCamera.backgroundColor;
		newColor = defaultColor;
	}

	public void SetNewColor(Color nc){
		newColor = nc;
	}

	protected void TransitionToColor(){
		// Each frame closes 2% of the remaining gap, so the colour nears the target quickly at
		// first and slowly at the end.
		mainCamera.backgroundColor = Color.Lerp(mainCamera.backgroundColor,newColor,0.02f);
	}

	protected bool CheckColor(){
		if(mainCamera.backgroundColor == newColor){
			return false;
		}
		return true;
	}
}
