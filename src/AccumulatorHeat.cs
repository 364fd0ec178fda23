using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Maps the accumulator's speed to a rotation angle and a colour tint, and passes its amount on to
/// each Mover every frame.
/// </summary>
public class AccumulatorHeat : MonoBehaviour { // For some heat visual effects and movement influence by -amount- value of Accumulator
	
	public Accumulator acc;
	public float maxSpeed = 10f;
	public float minSpeed = -10f;
	public float maxAngle = 120f;
	public float minAngle = -120f;
	public List<Mover> objectsToMove = new List<Mover>();
	private Quaternion origin;
	public Transform rotationTarget;
	public Vector3 rotationDirection = Vector3.forward;
	public Color defaultColor, maxColor, minColor;
	public Transform colorTarget;
	
	// Use this for initialization
	void Start () {
		
		if (acc == null){
			Debug.LogWarning("No Accumulator found!");
			// Destroy takes effect at the end of the frame, so Start still continues below after
			// this.
			Destroy(this);
		}
		if (rotationTarget != null) origin = rotationTarget.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		
		float val, angle;
		Color c;
		if (acc.speed > 0f){
			
			// val is speed as a fraction of this component's own range; both divisions assume
			// maxSpeed and minSpeed have the same sign as the speed they divide.
			val = acc.speed/maxSpeed;
			angle = val*maxAngle;
			c = maxColor;
		} else if (acc.speed < 0f) {
			
			val = acc.speed/minSpeed;
			angle = val*minAngle;
			c = minColor;
		} else {
			
			Reset();
			return;
		}
		if(rotationTarget != null){// Rotating the provided transform by performing some calculations for better precision
			
			// Rotating from the stored origin each frame, instead of adding to the current
			// rotation, keeps errors from building up.
			rotationTarget.rotation = origin;
			rotationTarget.Rotate(rotationDirection, angle);
		}
		// Color.Lerp clamps val to 0..1, so a speed beyond maxSpeed just gives the full tint.
		if(colorTarget != null)colorTarget.renderer.material.color = Color.Lerp(defaultColor, c, val);
		
		foreach (Mover m in objectsToMove){
			
			m.Move(acc.amount);
		}
	}
	
	private void Reset(){ // For control update
		
		if(rotationTarget != null){
			
			rotationTarget.rotation = origin; // Set back the rotation
		}
		if(colorTarget != null)colorTarget.renderer.material.color = defaultColor; // Set back the color
	}
	
	[System.Serializable]
	public class StepPosition {
		
		public Transform position;
		public float amount;
	}
}
