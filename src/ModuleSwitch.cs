/*
 * Switches the GameObjects in Modules on and off, all together or by array index. Start turns
 * every module off, and ToggleOn makes the chosen one the only active module.
 */
using UnityEngine;

public class ModuleSwitch : MonoBehaviour {

	public GameObject[] Modules;
	
	void Start(){
		turnAllOff();
	}
	
	public void turnAllOff(){
		foreach(GameObject module in Modules){
			module.SetActive(false);
		}
	}

	public void turnAllOn(){
		foreach(GameObject module in Modules){
			module.SetActive(true);
		}
	}	
	
	public void ToggleAll(){
		foreach(GameObject module in Modules){
			// The flip reads activeInHierarchy, so a module under an inactive parent is set active
			// even if it is already active itself.
			module.SetActive(!module.activeInHierarchy);
		}
	}
	
	public void turnOff(int item){
		// An index outside Modules throws IndexOutOfRangeException.
		Modules[item].SetActive(false);
	}
		
	public void turnOn(int item){
		Modules[item].SetActive(true);
	}

	public void Toggle(int item){
		Modules[item].SetActive(!Modules[item].activeInHierarchy);
	}
	
	public void ToggleOn(int item){
		turnAllOff();
		turnOn(item);
	}
}
