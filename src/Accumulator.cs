using UnityEngine;

/// <summary>
/// Integrates speed into amount every frame and reports each time amount crosses a multiple of
/// threshold away from zero as a gear change.
/// </summary>
public class Accumulator : MonoBehaviour {
	
	public float amount; // Holded Amount
	public float speed; // Current Speed of amount changing
	public float maxSpeed = 10f; // Maximum value for -speed-
	public float minSpeed = -10f; // Minimum value for -speed-
	public float maxAmount = 10f; // Maximum value for -amount-
	public float minAmount = -10f; // Minimum value for -amount-
	public float startAmount; // -amount- value at start
	public float zero; // Zero value for -amount-
	public int startLevel; // Start level of "gears"
	public int currentLevel; // Current level of "gears"
	public float threshold = 10f; // If amount value reaches the threshold, then next or previous "gear" is selected
	public float startSpeed; // -speed- vale at start
	public float snapBackTime; // Time until -speed- value will reach the -zero- if there are no user actions
	private bool moved; // True if when there were some user actions
	private float fallbackTime, fallbackSpeed;
	private bool fallback;
	
	void Update () {
		
		// Amount is clamped, so the reachable gear levels are bounded by (maxAmount - zero) /
		// threshold and (minAmount - zero) / threshold.
		amount = Mathf.Clamp(amount + speed*Time.deltaTime, minAmount, maxAmount); // Every frame -amount- increases by -speed-
		if (threshold > 0f){
			float dif = amount - zero;
			// The cast truncates toward zero, so level 0 covers the range from -threshold to
			// +threshold; e.g. with threshold 10, amounts -9.9 and 9.9 both give 0, 10 gives 1 and
			// -10 gives -1.
			int newLevel = (int)(dif / threshold); // Calculate new level of "gears"
			if (newLevel != currentLevel){ // If the value differs from the current one...
			
				// Threshold compares against the old currentLevel to choose Next or Previous, so
				// it must run before currentLevel is updated.
				Threshold(newLevel); // Method is called to set new "gears" level and to send message
				currentLevel = newLevel; // Store new level
			}
		}
		
		// moved is only set by AddSpeed during the frame, so any frame without input starts the
		// decay.
		if (!moved && !fallback && speed != 0f){ // If no user actions and no fallback
			
			SetFallBack(); // Set fallback mode
		}
		if (fallback){
			
			FallBack(); // Nullify the -speed- over the fallbackTime gradually 
		}
		// Cleared each frame so input must keep arriving, e.g. through AccumulatorTrigger.Holding,
		// to hold off the decay.
		moved = false;
	}
	
	public void AddSpeed(float plusSpeed){ // Accumulating the -speed- value
								   
		moved = true; // Means that user did some actions
		fallback = false; // No need to set the fallback
		fallbackTime = 0f; // Reset falloff to zero
		speed = Mathf.Clamp(plusSpeed + speed, minSpeed, maxSpeed); // Adding new value to current amount of -speed-
	}
	public void BlockCamera(){
	}
	private void SetFallBack(){ // Setting this up until no user actions are observed
		
		if (snapBackTime > 0f){
			// Linear decay: e.g. speed 6 with snapBackTime 2 loses 3 per second and reaches 0
			// after 2 seconds.
			fallbackSpeed = -speed / snapBackTime; // Distribute -speed- over snapBackTime
			fallbackTime = snapBackTime; // Set -fallbackTime- to nullify all done with -speed- value
		} else {
			speed = zero; // If there's no fallbackTime - set -speed- to nullify on the next frame
		}
		fallback = true;
	}
	private void FallBack(){ // Method which sets the speed to the -zero- over the snapBackTime value
		
		fallbackTime -= Time.deltaTime;
		if (fallbackTime <= 0f)
		{
			// Speed is forced to exactly 0 at the end so rounding in the step-wise decay leaves no
			// residue.
			fallback = false;
			speed = 0f;		   
			return;
		}
		speed = speed + fallbackSpeed*Time.deltaTime;
	}
	private void Threshold(int newLevel){ // For sending messages for actions and setting the new "gears" level
		
		// All three messages are optional for receivers on this GameObject.
		gameObject.SendMessage("LevelChange", newLevel, SendMessageOptions.DontRequireReceiver); // Changing "gear"
		if (newLevel > currentLevel) gameObject.SendMessage("Next", SendMessageOptions.DontRequireReceiver);
		else if (newLevel < currentLevel) gameObject.SendMessage("Previous", SendMessageOptions.DontRequireReceiver);
	}
	
	public void Reset(){ // If something has gone wrong
		
		amount = startAmount; // Set amount to it's start value
		speed = startSpeed; // Set speed to it's start value
		currentLevel = startLevel; // Set level of "gears" to it's start value
	}
}
