/*
 * Compares several number displays with their target values and shows the result through a
 * renderer's material and the collider. Start subscribes to each display's change event, and the
 * check reruns whenever the object is enabled. A single click reruns the check and highlights the
 * mismatched displays.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumberDisplayMatch : MonoBehaviour {
	public List<DisplayTarget> displays = new List<DisplayTarget>();
	
	public Material correctMat;
	public Material wrongMat;
	
	public Renderer targetRender;
	
	bool initialized;
	
	void Start () {
		if(targetRender == null) {
			targetRender = renderer;
		}
		foreach(DisplayTarget k in displays) {
			k.display.RegistryEvent(CheckState);
		}
		initialized = true;
	}
	
	void OnEnable() {
		if(initialized) {
			CheckState(false);
		}
	}
	
	void CheckState() {
		CheckState(false);
	}
	
	void CheckState(bool showError) {
		// ok survives only when no display matches and every mismatch is zero, or the list is
		// empty, and that hides the indicator. Any mismatch shows wrong, and all displays matching
		// shows correct.
		bool ok = true;
		bool nok = false;
		foreach(DisplayTarget k in displays) {
			if(!k.Match()) {
				if(!k.None()) {
					ok = false;
				}
				
				nok = true;
				
				if(showError) {
					k.display.Highlight();
				}
			} else {
				ok = false;
			}
		}
		if(ok) {
			SetNone();
		} else if (nok) {
			SetFalse();
		} else {
			SetTrue();
		}
	}
	
	void SetFalse() {
		if(targetRender != null && wrongMat != null) {
			targetRender.enabled = true;
			targetRender.material = wrongMat;
		}	
		if(collider != null) {
			collider.enabled = true;
		}
	}
	
	void SetTrue() {
		if(targetRender != null && correctMat != null) {
			targetRender.enabled = true;
			targetRender.material = correctMat;
		}
		if(collider != null) {
			collider.enabled = true;
		}
	}
	
	void SetNone() {
		
		if(targetRender != null) {
			targetRender.enabled = false;
		}
		if(collider != null) {
			collider.enabled = false;
		}
	}
	
	/// <summary>
	/// Only clicks pass showError, so highlights follow clicks rather than every number change.
	/// </summary>
	void SingleClick(Vector2 pos){
		CheckState(true);
	}
	
	[System.Serializable]
	public class DisplayTarget {
		public NumberDisplay display;
		public int target;
		public bool Match() {
			return display.number == target;
		}
		public bool None() {
			return display.number == 0;
		}
	}
}
