/*
 * Counts activation requests so the object stays active until the same number of deactivations
 * arrive.
 */
using UnityEngine;

public class SwitcherToken : MonoBehaviour {
	
	private int count;
	
	public void SetState(bool activate) {
		if(activate)
			ActivateToken();
		else
			DeactivateToken();
	}
	
	public void ActivateToken() {
		gameObject.SetActive(true);
		count ++;
	}
	
	public void DeactivateToken() {
		// Extra deactivations keep count at zero.
		if(count <= 0) {
			count = 0;
			gameObject.SetActive(false);
			return;
		}
		count --;
		if(count == 0)
			gameObject.SetActive(false);
	}
}
