using UnityEngine;

public class Exp_MiddleFollow : MonoBehaviour {

	public Transform transformA;
	public Transform transformB;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Lerp at 0.5 gives the midpoint of A and B, recomputed every frame.
		transform.position = Vector3.Lerp(transformA.position,transformB.position,0.5f);
	}
}
