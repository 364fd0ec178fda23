using UnityEngine;

/// <summary>
/// Turns the local rotation toward target each frame, by speed times the frame's time of the
/// remaining way.
/// </summary>
public class RotationInterpolator : MonoBehaviour {

	public float speed = 1;
	public Quaternion target;

	public bool Match {
		get { return transform.localRotation == target; }
	}

	void Awake () {
		target = transform.localRotation;
	}

	void Update () {
		Jump(speed * Time.deltaTime);
	}

	/// <summary>
	/// Goes that fraction of the remaining way at once.
	/// </summary>
	public void Jump (float fraction) {
		transform.localRotation = Quaternion.Slerp(transform.localRotation, target, fraction);
	}
}
