/*
 * Maps a UI slider's 0–1 value onto a curved range and sends the result to a target object as a
 * message every frame. For a short time after being enabled, it holds the slider at zero and the
 * main camera's hover distance at its maximum.
 */
using UnityEngine;

public class MicroSlider : MonoBehaviour {
	public GameObject target;
	public string message = "Slide";
	public float min;
	public float max = 1;
	public float exponent = 1;
	public float deadZone = 0.0001f;
	public UISlider slider;
	
	float multi = 1f;
	float forceZoomTime = 1f;
	float startTime;
	
	CameraHover hover;
	
	void Start () {
		hover = Camera.main.GetComponent<CameraHover>();
		if(slider == null) {
			slider = gameObject.GetComponent<UISlider>();
		}
		if(slider == null) {
			Destroy(this);
		}
		multi = max - min;
		if(target == null) {
			target = gameObject;
		}
	}
	
	void OnPress(bool isDown) {
		
	}
	
	void Update () {
		if(Time.time < startTime + forceZoomTime) {
			slider.sliderValue = 0;
			hover.distance = hover.maxDist;
		}
		// For example, with min 0, max 1, exponent 2 and slider 0.5, this gives 0.50005, which
		// squares to about 0.25.
		float value = slider.sliderValue * (1-deadZone) + deadZone;
		value = Mathf.Pow(value, exponent) * multi + min;
		target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnEnable() {
		if(slider != null)
			slider.sliderValue = 0f;
		startTime = Time.time;
	}
}
