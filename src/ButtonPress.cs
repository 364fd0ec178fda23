/*
 * A clickable button. When click is enabled, a single click plays clickMover and restarts a
 * DelayedMessage that carries clickMessage to clickTarget after messageDelay. Enabling or
 * disabling swaps targetRenderer between the two materials, and OnEnable reapplies startEnabled
 * each time the object is enabled.
 */
using UnityEngine;

public class ButtonPress : MonoBehaviour {

	public Material disabledMaterial;
	public Material enabledMaterial;
	public bool startEnabled = true;
	public Mover clickMover;
	public float messageDelay = 0.2f;
	private bool _clickEnabled;

	public string clickMessage;
	public GameObject clickTarget;
	
	public Renderer targetRenderer;
	private DelayedMessage dm;

	private bool initialized = false;

	/// <summary>
	/// Setting the property goes through SetClick, so the material changes along with the flag.
	/// </summary>
	public bool clickEnabled {
		get {
			return _clickEnabled;		
		}
		set {
			SetClick (value);
		}
	}

	void OnEnable ()
	{
		if (!initialized) {
			if (GetComponent<DragByCollider> () == null) {
				gameObject.AddComponent<DragByCollider> ();
			}

			if (targetRenderer == null) {
				targetRenderer = renderer;
			}

			initialized = true;
			
		}

		if (clickTarget == null) {
			clickTarget = gameObject;
		}

		if (startEnabled) {
			EnableClick ();
		} else {
			DisableClick ();
		}
		if (dm == null) {
			dm = gameObject.AddComponent<DelayedMessage>();
		}
		dm.autoDestroy = false;
		dm.message = clickMessage;
		dm.target = clickTarget;
		dm.time = messageDelay;
		// The message is set up and stopped here, and SingleClick restarts it with Reset.
		dm.Stop();
	}

	void Update ()
	{
	
	}

	void SingleClick ()
	{
		if (_clickEnabled) {
			if (clickMover != null) {
				clickMover.Play ();
			}

			dm.Reset();
		}
	}

	public void EnableClick ()
	{
		_clickEnabled = true;
		SetMaterial (true);
	}

	public void DisableClick ()
	{
		_clickEnabled = false;
		SetMaterial (false);
	}

	public void SetMaterial (bool enabledMat)
	{
		// Without an enabledMaterial the renderer is left untouched in either state.
		if (enabledMaterial == null)
			return;

		if (enabledMat) {
			targetRenderer.material = enabledMaterial;
		} else {
			targetRenderer.material = disabledMaterial;
		}
	}

	public void SetClick (bool enable)
	{
		if (enable) {
			EnableClick();
		} else {
			DisableClick ();
		}
	}
}
