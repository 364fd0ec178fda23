using UnityEngine;

/// <summary>
/// Turns its object about a local axis by degreesPerSecond, until Stop.
/// </summary>
public class RotateConstantly : MonoBehaviour {

	public float degreesPerSecond;
	public Vector3 axis = Vector3.forward;
	private bool playing = true;

	void Update () {
		if (playing) {
			transform.Rotate(axis, degreesPerSecond * Time.deltaTime);
		}
	}

	public void Play () {
		playing = true;
	}

	public void Stop () {
		playing = false;
	}
}
