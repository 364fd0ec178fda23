/*
 * Toggles two lists of GameObjects depending on whether two transforms are closer than a threshold
 * distance. Start checks the targets, and both OnEnable and Update call CheckDist. CheckDist calls
 * Set when the targets are in range and Reset when they are not. After Set has run, Update stops
 * checking unless reenable is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class AproxActivate : MonoBehaviour
{
	public Transform target1;
	public Transform target2;

	public List<GameObject> toActivate = new List<GameObject>();
	public List<GameObject> toDeactivate = new List<GameObject>();

	public float dist;
	private bool done;
	public bool reenable;

	void Start () {
		if (target2 == null) {
			Destroy(this);
			return;
		}
		
		// use this object as target1 if not set
		if (target1 == null) {
			target1 =  transform;
		}
	}
	void OnEnable()
	{
		done = false;
		if (target1 != null && target2 != null)
			CheckDist();
	}

	public void Reset ()
	{
		done = false;
		foreach (GameObject obj in toActivate) {
			obj.SetActive(false);
		}
		foreach (GameObject obj in toDeactivate) {
			obj.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// only check once
		if (done && !reenable)
			return;
		
		CheckDist ();
	}

	void CheckDist ()
	{
		float _dist = Vector3.Distance (target1.position, target2.position);

		// The comparison is strict, so at exactly dist the objects are reset, not set.
		if (_dist < dist) {
			Set();
		} else {
			Reset();
		}
	}

	void Set ()
	{
		foreach (GameObject obj in toActivate) {
			obj.SetActive(true);
		}
		foreach (GameObject obj in toDeactivate) {
			obj.SetActive(false);
		}
		
		done = true;
	}
}
