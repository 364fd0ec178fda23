using UnityEngine;

/// <summary>
/// Sends message to target once, time seconds after it starts: at Start when autoRun is set, or
/// at each Reset. Then it removes itself when autoDestroy is set, else it waits for the next Reset.
/// </summary>
public class DelayedMessage : MonoBehaviour {

	public string message;
	public float time;
	public GameObject target;
	public bool autoDestroy = true;
	public bool autoRun = true;

	private bool running;
	private float elapsed;
	// Set by a Stop or Reset that comes before Start, which then leaves the timer as it was told.
	private bool told;

	void Start () {
		if (autoRun && !told) {
			Reset();
		}
	}

	void Update () {
		if (!running)
			return;

		// time is read every frame, as callers set it after adding the component.
		elapsed += Time.deltaTime;
		if (elapsed >= time) {
			running = false;
			(target != null ? target : gameObject).SendMessage(message, SendMessageOptions.DontRequireReceiver);
			if (autoDestroy) {
				Destroy(this);
			}
		}
	}

	/// <summary>
	/// Cancels the countdown without sending.
	/// </summary>
	public void Stop () {
		running = false;
		told = true;
	}

	/// <summary>
	/// Starts the countdown again from time.
	/// </summary>
	public void Reset () {
		elapsed = 0;
		running = true;
		told = true;
	}
}
