using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves its object along keyframes on a timeline from 0 to endTime seconds: startPos at 0, each
/// move step at its own time, endPos at endTime. Position always follows the keys; scale follows
/// when the keys differ in scale, and rotation when rotation is set. A run that is not looping
/// sends OnMoverEnd with this mover when it reaches its end, forward or back.
/// </summary>
public class Mover : MonoBehaviour {

	[System.Serializable]
	public class MoveStep {
		public Transform position;
		public float time;
	}

	public Transform startPos;
	public Transform endPos;
	public List<MoveStep> moveSteps = new List<MoveStep>();
	public float endTime = 1;
	public float speed = 1;
	public bool loop;
	public bool autoMove;
	public bool randomStart;
	// Keys then move the object by their offset from startPos, from where the object stood on waking.
	public bool relativePositions;
	public bool rotation;

	private float currentTime;
	private bool playing;
	private bool reverse;
	private Vector3 originPosition;
	private Quaternion originRotation;

	public Transform setStartPos {
		set { startPos = value; }
	}

	public Transform setEndPos {
		set { endPos = value; }
	}

	void Awake () {
		originPosition = transform.position;
		originRotation = transform.rotation;
	}

	void Start () {
		if (autoMove) {
			Play();
			if (randomStart) {
				currentTime = Random.Range(0f, endTime);
			}
		}
	}

	void Update () {
		if (!playing)
			return;

		currentTime += (reverse ? -1 : 1) * speed * Time.deltaTime;
		bool ended = false;
		if (currentTime >= endTime) {
			if (loop) {
				currentTime = endTime > 0 ? currentTime % endTime : 0;
			} else {
				currentTime = endTime;
				ended = !reverse;
			}
		} else if (currentTime <= 0) {
			if (loop) {
				currentTime = endTime > 0 ? endTime + currentTime % endTime : 0;
			} else {
				currentTime = 0;
				ended = reverse;
			}
		}
		ApplyPose();
		if (ended) {
			playing = false;
			SendMessage("OnMoverEnd", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Restarts forward from the start.
	/// </summary>
	public void Play () {
		Play(true, false);
	}

	public void Play (bool restart) {
		Play(restart, false);
	}

	/// <summary>
	/// Plays forward or back; without restart it goes on from the current time, so a call every
	/// frame keeps one run going.
	/// </summary>
	public void Play (bool restart, bool reverse) {
		this.reverse = reverse;
		if (restart) {
			currentTime = reverse ? endTime : 0;
			ApplyPose();
		}
		playing = true;
	}

	public void PlayReverse () {
		Play(false, true);
	}

	/// <summary>
	/// Holds at the current time; Play(false) goes on from there.
	/// </summary>
	public void Pause () {
		playing = false;
	}

	public void Stop () {
		Pause();
	}

	/// <summary>
	/// Back to the start pose, stopped.
	/// </summary>
	public void Reset () {
		playing = false;
		PutInTime(0);
	}

	/// <summary>
	/// Shows the pose at time t without changing whether it plays.
	/// </summary>
	public void PutInTime (float t) {
		currentTime = Mathf.Clamp(t, 0, endTime);
		ApplyPose();
	}

	/// <summary>
	/// Puts the mover at an amount of time: wrapped round the timeline when looping, else clamped.
	/// </summary>
	public void Move (float value) {
		if (loop && endTime > 0) {
			value %= endTime;
			if (value < 0)
				value += endTime;
		}
		PutInTime(value);
	}

	public float CurrentPercent () {
		return endTime > 0 ? currentTime / endTime : 1;
	}

	void ApplyPose () {
		List<Transform> keys = new List<Transform>();
		List<float> times = new List<float>();
		AddKey(keys, times, startPos, 0);
		foreach (MoveStep step in moveSteps) {
			AddKey(keys, times, step.position, step.time);
		}
		AddKey(keys, times, endPos, endTime);
		if (keys.Count == 0)
			return;

		int i = 0;
		while (i < keys.Count - 2 && currentTime > times[i + 1])
			i++;
		Transform a = keys[i];
		Transform b = keys[Mathf.Min(i + 1, keys.Count - 1)];
		float span = times[Mathf.Min(i + 1, keys.Count - 1)] - times[i];
		float f = span > 0 ? (currentTime - times[i]) / span : 1;

		Vector3 position = Vector3.Lerp(a.position, b.position, f);
		Quaternion turn = Quaternion.Slerp(a.rotation, b.rotation, f);
		if (relativePositions && startPos != null) {
			position = originPosition + position - startPos.position;
			turn = originRotation * Quaternion.Inverse(startPos.rotation) * turn;
		}
		transform.position = position;
		if (rotation)
			transform.rotation = turn;
		foreach (Transform k in keys) {
			if (k.localScale != a.localScale) {
				transform.localScale = Vector3.Lerp(a.localScale, b.localScale, f);
				break;
			}
		}
	}

	static void AddKey (List<Transform> keys, List<float> times, Transform key, float time) {
		if (key != null) {
			keys.Add(key);
			times.Add(time);
		}
	}
}
