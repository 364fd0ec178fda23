/*
 * Moves this object along a possibly axis-locked direction toward its paired AproxIma, scaled by
 * the proximity amount, or away from it when the two signs differ. A click flips the sign; Update
 * times the flip over totalTime and toggles positive when it completes, and dragging suspends
 * movement. After each step, CheckBounds clamps the object into moveLimit and keeps it at least
 * minMagDist from the pair.
 */
using UnityEngine;

public class AproxIma : AproxProp
{
	public bool positive = true;
	public float speed = 1.0f;
	public float minMagDist = 1.0f;
	public enum lockDirection {X,Y,Z, None};
	public lockDirection lockAxis = lockDirection.None;

	public Mover flipMover;
	private float time;
	private float totalTime = 1.0f;

	private bool rotating;

	public AproxIma pair;

	public bool dragging;

	public BoxCollider moveLimit;

	protected override void Start ()
	{
		base.Start ();
		if (flipMover != null) {
			// The flip lasts half the mover's running time, e.g. endTime 2 at speed 1 gives 1
			// second.
			totalTime = flipMover.endTime / flipMover.speed / 2;
		}

		if (pair == null) {
			Destroy(this);
			return;
		}
		pair.speed = speed;
	}

	void Update ()
	{
		if (rotating) {
			if (positive) {
				time += Time.deltaTime;
				if (time > totalTime) {
					rotating = false;
					positive = false;
				}
			} else {
				time -= Time.deltaTime;
				if (time < 0) {
					rotating = false;
					positive = true;
				}
			}
		}

		base.Update ();
	}

	public void OnEnable () {
		positive = true;

		if (flipMover != null) {
			flipMover.Reset();
		}
	}

	protected override void SetPosition (float amount)
	{
		if (dragging)
			return;

		Vector3 aux = pair.transform.position - transform.position;
		Vector3 magDirection = GetDirection(aux);
		float speedScale = 1f;

		// Opposite signs reverse the direction so the two push apart, at 95% speed.
		if (positive != pair.positive) {
			magDirection = -magDirection;
			speedScale = 0.95f;
		}

		if (amount > 0) {
			transform.position = transform.position + magDirection * Time.deltaTime * speed * amount * speedScale;

		}

		CheckBounds ();
	}

	public void Flip ()
	{
		
		if (flipMover != null) {
			flipMover.Play(true, !positive);
		}

		// A positive magnet counts time up from 0 and a negative one counts down from totalTime;
		// Update toggles positive only when the count leaves that range, so movement keeps the old
		// sign during the flip.
		if (positive) {
			time = 0;
		} else {
			time = totalTime;
		}
		rotating = true;
	}

	void SingleClick ()
	{
		Flip ();
	}

	void WasDragged (Vector2 delta)
	{
		dragging = true;
	}

	void DragEnd ()
	{
		dragging = false;
	}

	void CheckBounds ()
	{
		if (!moveLimit.bounds.Contains(transform.position)) {
			transform.position = moveLimit.ClosestPointOnBounds(transform.position);
		}

		Vector3 aux = pair.transform.position - transform.position;
		Vector3 magDirection = GetDirection(aux);

		if (aux.magnitude < minMagDist) {
			// Puts the object exactly minMagDist from the pair, back along the locked direction;
			// with lockAxis None the raw offset is used unnormalized, as in SetPosition.
			transform.position = pair.transform.position - magDirection.normalized * minMagDist;
		}


	}

	Vector3 GetDirection(Vector3 initialDirection)
	{
		Vector3 magDirection = initialDirection;

		switch (lockAxis) {
			case lockDirection.X :
				magDirection = new Vector3(initialDirection.x, 0, 0).normalized;
				break;
			case lockDirection.Y :
				magDirection = new Vector3(0, initialDirection.y, 0).normalized;
				break;
			case lockDirection.Z :
				magDirection = new Vector3(0, 0, initialDirection.z).normalized;
				break;
		}

		return magDirection;
	}
}
