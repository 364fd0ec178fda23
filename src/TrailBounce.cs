using UnityEngine;

public class TrailBounce : MonoBehaviour {
	
	// Bounces the object back and forth every frame
	public Vector3 amount;
	public bool local;
	
	// Update is called once per frame
	void Update () {
		if(local)
			transform.localPosition = transform.localPosition + amount;
		else
			transform.position = transform.position + amount;
		
		// Negating each frame makes the object alternate between two positions: offset by amount,
		// then back.
		amount = -amount;
	}
}
