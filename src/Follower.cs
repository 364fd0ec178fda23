using UnityEngine;

/// <summary>
/// Keeps its object on the target's position; Lock stops the following for a while.
/// </summary>
public class Follower : MonoBehaviour {

	public Transform target;
	private float lockedFor;

	void LateUpdate () {
		if (lockedFor > 0) {
			lockedFor -= Time.deltaTime;
			return;
		}
		if (target != null) {
			transform.position = target.position;
		}
	}

	public void Lock (float seconds) {
		lockedFor = seconds;
	}
}
