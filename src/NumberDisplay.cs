/*
 * Holds an integer shown across several digit renderers through a CharManager, and notifies
 * registered listeners whenever it changes. Initialization works out pow, the place value of the
 * highest digit, and can also happen lazily from SetNumber.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumberDisplay : MonoBehaviour {
	public List<Renderer> displays = new List<Renderer>();
	public int digits = 2;
	public int startNumber = 0;
	public CharManager manager;
	public NumberDisplay next;
	
	int pow;
	
	bool initialized;
	
	public ColorFade errorColor;
	
	int _number;
	public int number{
		get {
			return _number;
		}
		set {
			SetNumber(value);
		}
	}
	
	public delegate void NumberChange();
	
	event NumberChange changed;
	
	// Use this for initialization
	void Start () {
		if(!initialized) {
			Initialize();
			number = startNumber;
		}
	}
	
	void Initialize() {
		digits = Mathf.Max(digits,1);
		// For example, digits 2 gives pow 10 and digits 3 gives 100.
		pow = (int)(Mathf.Pow(10, digits-1));
		initialized = true;
	}
	
	public void Highlight() {
		if(errorColor != null) {
			errorColor.Play();
		}
	}
	
	public void SetNumber(int number) {
		if(!initialized) {
			Initialize();
		}
		
		_number = number;
		int p = 0;
		foreach(Renderer dr in displays) {
			manager.SetNumber(dr, _number / (int)(Mathf.Pow(pow,p)));
			p++;
		}
		if(changed != null){
			changed();
		}
	}
	
	public void Select() {
		manager.Select(this);
	}
	
	public void SelectNext() {
		if(next != null) {
			next.Select();
		}
	}
	
	public void SetDigit(int n) {
		// Shifts digits left: with pow 10, a value of 7 followed by SetDigit(3) gives 73, then
		// SetDigit(5) drops the 7 and gives 35.
		if(_number >= pow) {
			_number = _number % pow;
		}
		SetNumber(n + pow * _number);	
	}
	
	public void Reset() {
		number = 0;
	}
	
	public void RegistryEvent(NumberChange func){
		changed += func;
	}
}
