/*
 * Records the slider's value in Awake and restores it each time the component is enabled, removing
 * itself if no slider is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderReset : MonoBehaviour {
	public Slider targetSlider;
	private float startPos;

	void Awake () {
		if (targetSlider == null) {
			targetSlider = gameObject.GetComponent<Slider>();
		}

		if (targetSlider == null) {
			Destroy(this);
		} else {
			startPos = targetSlider.value;
		}
	}

	void OnEnable () {
		targetSlider.value = startPos;
	}
}
