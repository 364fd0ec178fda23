/*
 * One clickable bottle: it forwards clicks to its BottleManager and looks up its AnimatorControl
 * from its transform when none is assigned.
 */
using UnityEngine;

public class Bottle : MonoBehaviour {
	public AnimatorControl animatorControl;
	public BottleManager manager;
	public Transform centre;
	public Vector3 offset;
	public Transform waterTop;

	void Start (){
		if (manager == null) {
			Destroy (this);
		}

		if (animatorControl == null) {
			animatorControl = AnimatorControl.FindControler(transform);
		}
	}

	void WasClicked(Vector2 pos)
	{
		manager.BottleClicked (this);
	}
}
