using UnityEngine;

/**
 * @class InputManager 
 * 
 * @brief Is the main responsible class for making calculations witht the input gestures. 
 * 
 */

public class InputManager : MonoBehaviour{

	//Singletone pattern to get the instance of this class
	private static InputManager instance;
	public static InputManager Instance{
		get{
			if(instance != null) return instance;
			
			GameObject go = GameObject.Find("InputManager");
			if(go != null){
				InputManager script = go.GetComponent<InputManager>();
				if(script != null) instance = script;
			}
			return instance;
		}
	}

	private Vector2 mousePosition; // in case of only one touch is it the position of the touch
	private Vector2 mouseDrag; // in case of only one touch is it the difference from the last touch
	
	private float pinchDistance; // distance between the two points to calculate spread
	
	private float spread;
	private float wheelSpread;
	private float wheelSensitivity = 500;
	private float zoomSensibility = 4;
	
	private bool dragging;
	
	private float touchCount;
	private float ignoreRotationFor = -1f;
	private bool spreadIsThroughSW;

	/**
	 * @brief Sets the sensitivity of the keyboard zoom.
	 * 
	 * @param set The new sensitivity.
	 */
	public void SetZoomSensitivity(float set){
		zoomSensibility = set;
	}

	void Update(){
		//Capturing inputs (mouse and touch)
		if(Input.touchCount == 0 && !Input.GetMouseButton(0) && !Input.GetMouseButton(1) && Input.GetAxis("Vertical") == 0 && Input.GetAxis("Mouse ScrollWheel") == 0){
			mousePosition = new Vector2(-1, -1);
			mouseDrag = Vector2.zero;
			spread = 0;
			wheelSpread = 0;
			dragging = false;
			touchCount = Input.touchCount;
			return;
		}
		
		// One touch, or the left button with no touches, gives a drag measured from the previous
		// frame. The (-1,-1) sentinel set when idle makes the first frame give a zero drag.
		if(Input.touchCount == 1 || Input.GetMouseButton(0) && Input.touchCount == 0){
			if(mousePosition.x == -1 && mousePosition.y == -1){
				mouseDrag = Vector2.zero;
			}else{
				mouseDrag = (Vector2)Input.mousePosition - mousePosition; // diff from the actual to the last
			}
			
			mousePosition = Input.mousePosition; // position of the touch
			spread = 0;
			dragging = false;
		}
		
		if(Input.touchCount == 2){ // pinch to spread handlin
			float newPinch = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
			mousePosition = Input.mousePosition;
			mouseDrag = Vector2.zero;
			spread = newPinch - pinchDistance; // getting the spread distance
			spreadIsThroughSW = false;
			pinchDistance = newPinch;
			dragging = false;
			// Coming from a non-two-touch frame, pinchDistance is stale, so the first pinch frame
			// reports no spread.
			if(touchCount != 2){ // if im coming from a unique touch, my old pads will be out of the thing, so we prevent that.
				spread = 0;
			}
			// After a pinch or three-finger drag, single-touch drag is ignored for 0.2s so that
			// lifting fingers one at a time does not turn into a jump.
			ignoreRotationFor = 0.2f;

		}
		
		if(Input.GetAxis("Vertical") != 0){ // keyboard for zoom
			mousePosition = Input.mousePosition;
			mouseDrag = Vector2.zero;
			spread = Input.GetAxis("Vertical") * zoomSensibility;
			spreadIsThroughSW = true;
			dragging = false;
		}

		if(Input.touchCount == 3 || Input.GetMouseButton(1) && Input.touchCount == 0){ // three touches or right mouse button for dragging
			if(mousePosition.x == -1 && mousePosition.y == -1){
				mouseDrag = Vector2.zero;
			}else{
				mouseDrag = (Vector2)Input.mousePosition - mousePosition;
			}
			mousePosition = Input.mousePosition;
			// On the first frame of a drag the delta is zeroed, because mousePosition may still
			// come from another gesture.
			if(!dragging){
				mouseDrag = Vector2.zero;
			}
			spread = 0;
			dragging = true;
			ignoreRotationFor = 0.2f;
		}
		
		wheelSpread = 0;
		if(Input.GetAxis("Mouse ScrollWheel") != 0f ){ // mouse wheel (zoom)
			// Wheel input over GUI elements is dropped so scrolling a panel does not zoom.
			if(CheckIfOverGUI.IsOverGUI(Input.mousePosition)){
				wheelSpread = 0;
			}else{
				wheelSpread = Input.GetAxis("Mouse ScrollWheel") * wheelSensitivity;
				spreadIsThroughSW = false;
			}
		}
		
		if(ignoreRotationFor >= 0){
			ignoreRotationFor -= Time.deltaTime;
		}
		
		touchCount = Input.touchCount;
	}
	
	/**
	 * @brief Returns the amount of drag detected.
	 * 
	 * @return Vector2 The amount of drag in pixels.
	 */
	public Vector2 GetDrag(){
		
		//Will not account for the drag after a spread movement from a touch device (it glitches sometimes).
		if(ignoreRotationFor > 0 && dragging == false){
			return Vector2.zero;
		}
		
		// Drag is normalised to a 1280-pixel-wide reference. Example: 100px on a 640-wide screen
		// reports 200.
		return mouseDrag * 1280 / Screen.width;
	}

	/**
	 * @brief Tells if one is dragging.
	 * 
	 * @return boolean True if dragging, false otherwise.
	 */
	public bool IsDragging(){
		return dragging;
	}

	/**
	 * @brief Returns the spread amount.
	 * 
	 * @return float The amount of spread detected.
	 */
	public float GetSpread(){
		
		//gets the best for the user, if the wheel has spread (usually wait to see what happens) 
		// returns for it, else, the pch for example
		if(wheelSpread != 0){
			return wheelSpread;
		}
		
		return spread * 1280 / Screen.width;
	}
	
	/**
	 * @brief An api to allow one to know if the spread has come from the keyboard channel (W, S, A, D keys)
	 * as some circunstances might need to know this.
	 * 
	 * @return boolean True if through keyboard, false if from other sources.
	 * 
	 * Other sources being pinch or wheel.
	 */
	public bool SpreadIsThroughSW(){
		return spreadIsThroughSW;
	}
}
