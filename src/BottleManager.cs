/*
 * Pours water between bottles by scrubbing their animations. Clicking a bottle other than the
 * filled one plays the filled bottle's animation from 0, moves targetTransform beside the clicked
 * bottle and points waterTop at it. Update starts the target's animation at arrivalTime, and at
 * endTime makes the target the new filled bottle and goes idle. Initialize shows every bottle at
 * emptyTime except startFilledBottle, which is shown at fullTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class BottleManager : MonoBehaviour {
	public List<Bottle> bottles;
	public Bottle startFilledBottle;
	private Bottle filledBottle;
	private Bottle targetBottle;
	public Transform targetTransform;
	public float arrivalTime = 0.1666666f;
	public float endTime = 0.6665f;
	public float emptyTime = 0.6666667f;
	public float fullTime = 1;
	private bool filling;
	private bool idle;
	
	public Follower waterTop;

	void OnEnable ()
	{
		Initialize ();
	}

	private void Initialize () {
		
		idle = true;
		filling = false;
		foreach (Bottle bottle in bottles) {
			if (bottle != startFilledBottle) {
				AnimatorControl control = bottle.animatorControl;
				control.PlayAnimationAtNormalizedTime (emptyTime);
				control.DelayedPause();
			}
		}
		
		startFilledBottle.animatorControl.PlayAnimationAtNormalizedTime (fullTime);
		startFilledBottle.animatorControl.DelayedPause();
		filledBottle = startFilledBottle;
		targetBottle = null;
	}

	// Update is called once per frame
	void Update ()
	{
		if (idle)
			return;
		
		// Pour progress, as a fraction of the filled bottle's animation length.
		float currTime = filledBottle.animatorControl.GetCurrentAnimationTime() / filledBottle.animatorControl.GetTotalAnimationTime();
		if (!filling) {
			if (currTime >= arrivalTime) {
				targetBottle.animatorControl.PlayAnimationAtNormalizedTime (emptyTime);
				filling = true;
			}
		} else {
			if (currTime >= endTime) {
				idle = true;
				filledBottle = targetBottle;
				targetBottle = null;
				filling = false;
			}
		}
	}

	public void BottleClicked (Bottle bottle)
	{
		// Clicks are ignored while a pour is running, that is while targetBottle is set.
		if (filledBottle == null || targetBottle != null) {
			return;
		}
		
		if (bottle == filledBottle) {
			return;
		}

		filledBottle.animatorControl.PlayAnimationAtNormalizedTime (0);

		targetBottle = bottle;
		idle = false;
		
		Vector3 distance = targetBottle.centre.position - filledBottle.centre.position;

		// Placed at the clicked bottle's parent, shifted by the centre-to-centre offset plus the
		// pouring bottle's own offset.
		targetTransform.position = bottle.transform.parent.position + distance + filledBottle.offset;
		waterTop.target = bottle.waterTop;
	}

	void Reset ()
	{
		Initialize ();
	}
}
