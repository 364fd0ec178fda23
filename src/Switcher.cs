/*
 * Shows every token in activateList while the mouse hovers over this object, and keeps them shown
 * once a click toggles the switch on. Hovering refills a short timer each frame, and Update turns
 * the tokens on or off as that timer and the toggle change.
 */
using UnityEngine;
using System.Collections.Generic;

public class Switcher : MonoBehaviour {
	
	public bool activated;
	public float deltaTime = 0.2f;
	public List<SwitcherToken> activateList = new List<SwitcherToken>();
	private float tempActivate;
	private bool _activated = true;
	
	// Use this for initialization
	void Start () {
		if(GetComponent<DragByCollider>() == null)
			gameObject.AddComponent<DragByCollider>();
	}
	
	// Update is called once per frame
	void Update () {
		
		// Hiding waits for the hover timer to run out, so a click that turns the switch off while
		// hovered only takes effect after the mouse leaves.
		if(_activated && !activated && tempActivate <= 0) {
			SetActivation(false);
		}
		
		else if(!_activated && tempActivate > 0) {
			SetActivation(true);
		}
		
		if(tempActivate > 0)
			tempActivate -= Time.deltaTime;
	}
	
	 void OnEnable() {
		Reset();
	}
	 
	void OnMouseOver() {
		tempActivate = deltaTime;
	}
	 
	void SingleClick(Vector2 pos) {
		activated = !activated;
		if(tempActivate <= 0)
			SetActivation(activated);
	}
	 
	void SetActivation(bool active) {
		_activated = active;
		foreach(SwitcherToken st in activateList)
			st.SetState(active);
	}
	
	public void Reset () {
		activated = false;
		SetActivation(activated);
	}
}
