/*
 * Activates or deactivates every target after a delay scheduled through Invoke.
 */
using UnityEngine;

public class DelayedActivate : MonoBehaviour {

	public GameObject[] targets;

	protected void Off(){
		foreach(GameObject go in targets){
			go.SetActive(false);
		}
	}

	protected void On(){
		foreach(GameObject go in targets){
			go.SetActive(true);
		}
	}

	public void TurnOn(float delay){
		Invoke("On",delay);
	}

	public void TurnOff(float delay){
		// Cancels a pending activation, so an earlier TurnOn still waiting cannot undo this
		// TurnOff.
		CancelInvoke("On");
		Invoke("Off",delay);	
	}
}
