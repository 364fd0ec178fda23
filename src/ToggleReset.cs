/*
 * Records the toggle's state in Awake and restores it each time the component is enabled, removing
 * itself if no toggle is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleReset : MonoBehaviour {
	public Toggle targetToggle;
	private bool startOn;
	
	void Awake () {
		if (targetToggle == null) {
			targetToggle = gameObject.GetComponent<Toggle>();
		}
		
		if (targetToggle == null) {
			Destroy(this);
		} else {
			startOn = targetToggle.isOn;
		}
	}
	
	void OnEnable () {
		targetToggle.isOn = startOn;
	}
}
