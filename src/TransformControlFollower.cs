using UnityEngine;

/// <summary>
/// Builds a TransformControl that replays the target's marks later by delay.
/// </summary>
public class TransformControlFollower : MonoBehaviour {
	
	public TransformControl targetControl;
	public float delay;
	public bool clamp;
	
	// Use this for initialization
	void Start () {
		// Check if there is a target control, if not, delete
		if(targetControl == null) {
			Destroy(this);
			return;
		}
		
		// Creates a transform control
		TransformControl newControl = gameObject.AddComponent<TransformControl>();
		
		// Configures it
		newControl.animatorControl = targetControl.animatorControl;
		newControl.loopFrom = targetControl.loopFrom;
		newControl.loopTo = targetControl.loopTo;
		newControl.fixPoints = targetControl.fixPoints;
		newControl.position = targetControl.position;
		newControl.rotation = targetControl.rotation;
		newControl.scale = targetControl.scale;
		
		// Delays if looping
		float deltaTime = delay;
		// With a loop, the delay shifts the loop window instead of the marks. Example: loop 0 to
		// 10 with delay 2 gives 2 to 12, or 2 to 10 with clamp.
		if(newControl.loopFrom < newControl.loopTo) {
			newControl.loopFrom += deltaTime;
			if(!clamp)
				newControl.loopTo += deltaTime;
			// Zeroed so the marks are not shifted on top of the loop shift.
			deltaTime = 0;
		}
		
		// Copy all the transform marks to the new one
		foreach(TransformMark oldMark in targetControl.marks) {
			TransformMark newMark = new TransformMark();
			// Without a loop, a mark from 1 to 3 with delay 0.5 becomes 1.5 to 3.5.
			newMark.startTime = oldMark.startTime + deltaTime;
			newMark.endTime = oldMark.endTime + deltaTime;
			
			// The same Transform objects are shared, so both controls move between identical
			// targets.
			newMark.startTransform = oldMark.startTransform;
			newMark.endTransform = oldMark.endTransform;
			
			newMark.targetAnimation = oldMark.targetAnimation;
			
			// Adds
			newControl.marks.Add(newMark);
		}
	}
}
