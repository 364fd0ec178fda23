/*
 * Each call adds amount times frame time to the Accumulator's speed, then calls BlockCamera.
 */
using UnityEngine;

public class AccumulatorTrigger : MonoBehaviour {
	
	public Accumulator ac;
	public float amount = 1f;
	
	void Holding() {
		
		ac.AddSpeed(amount*Time.deltaTime);
		ac.BlockCamera();
	}
}
