/*
 * A clickable name token that fades to its select color when correct, flashes the wrong color when
 * not, and passes clicks to its NameMatch manager. Awake builds its fades, collider, drag and
 * highlight components from the manager's colors, so manager must be set before then.
 */
using UnityEngine;

public class NameMatchToken : MonoBehaviour {
	
	ColorFade colorFade;
	ColorFade mouseFade;
	ColorFade wrongFade;
	public bool selected;
	public Color selectColor;
	MouseHighlight mh;
	
	bool initialized;
	public NameMatch manager;

	void Awake () {
		if(manager == null) {
			Destroy (this);
			return;
		}
		
		colorFade = gameObject.AddComponent<ColorFade>();
		colorFade.toColor = selectColor;
		colorFade.fromColor = Color.white;
		colorFade.timeout = 0.6f;
		
		mouseFade = gameObject.AddComponent<ColorFade>();
		mouseFade.toColor = Color.white;
		mouseFade.fromColor = manager.highlightColor;
		mouseFade.timeout = 0.7f;
		mouseFade.waitTime = 0.2f;
		mouseFade.inverted = true;
		
		wrongFade = gameObject.AddComponent<ColorFade>();
		wrongFade.toColor = Color.white;
		wrongFade.fromColor = manager.wrongColor;
		wrongFade.timeout = 0.7f;
		wrongFade.waitTime = 0.2f;
		wrongFade.inverted = true;
		
		gameObject.AddComponent<BoxCollider>();
		gameObject.AddComponent<DragByCollider>();
		
		mh = gameObject.AddComponent<MouseHighlight>();
		mh.toFade = mouseFade;
		initialized = true;
	}
	
	void OnEnable() {
		Reset();
	}
	
	void Update () {
	
	}
	
	public void Reset() {
		// Skips tokens whose Awake has not run, such as tokens never activated, when the manager
		// resets every option.
		if(!initialized) {
			return;
		}
		renderer.material.color = Color.white;
		selected = false;
		mh.EnableHighlight();
		mouseFade.Unlock();
	}
	
	public void Stop() {
		mouseFade.Lock();
		mh.DisableHighlight();
		// Marks the token as selected so that later Correct or Wrong calls do nothing.
		selected = true;
	}
	
	public void Correct() {
		if(selected) {
			return;
		}
		colorFade.Play();
		selected = true;
		mh.DisableHighlight();
		mouseFade.Stop();
	}
	
	public void Wrong() {
		if(selected) {
			return;
		}
		// Unlike Correct, this leaves selected false, so the token can still be picked later.
		mh.DisableFor(1);
		wrongFade.Play();
		mouseFade.Stop();
	}
	
	public void Select() {
		manager.Select(this);
	}
}
