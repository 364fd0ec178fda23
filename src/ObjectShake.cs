/*
 * Makes an object wobble by building a looping Mover path through random anchor points on a circle
 * around its original position. Awake creates a holder at the object's pose, adds the anchors and
 * timed steps, then parents the object under the holder at its local origin.
 */
using UnityEngine;

public class ObjectShake : MonoBehaviour {
	public Transform targetTransform;
	
	public int sides = 2;
	public float range = 1;
	public float speed = 1;
	float amplitude = Mathf.PI/3;
	
	int anchors = 0;
	float lastPoint = 0;
	
	void Awake () {
	
		if(targetTransform == null) {
			targetTransform = transform;
		}
		
		if(sides < 2) {
			sides = 2;
		}
		
		// The radius grows with the object's scale, so larger objects shake further.
		range *= targetTransform.localScale.magnitude;
		
		GameObject holder = new GameObject(name+"_movers");
		holder.transform.parent = transform.parent;
		holder.transform.position = transform.position;
		holder.transform.rotation = transform.rotation;
		
		Mover moving = gameObject.AddComponent<Mover>();
		
		Transform startPosition = CreateAnchor(holder.transform);
		moving.setStartPos = startPosition;
		moving.setEndPos = startPosition;
		moving.randomStart = true;
		moving.relativePositions = false;
		moving.autoMove = true;
		moving.loop = true;
		
		float accumulateTime = 0;
		Vector3 lastPosition = startPosition.position;
		for(int i = 1; i < sides; i++) {
			Mover.MoveStep move = new Mover.MoveStep();
			move.position = CreateAnchor(holder.transform);
			// Step times are cumulative arrival times: each one adds the leg length divided by
			// speed to the previous total.
			accumulateTime = move.time = (lastPosition - move.position.position).magnitude/speed + accumulateTime;
			moving.moveSteps.Add(move);
			lastPosition = move.position.position;
		}
		
		moving.endTime = (lastPosition - startPosition.position).magnitude/speed + accumulateTime;
		
		transform.parent = holder.transform;
		transform.localPosition = Vector3.zero;
	}
	
	void Update () {
	
	}
	
	Transform CreateAnchor(Transform parent) {
		Transform anchor = new GameObject("anchor_"+(anchors++).ToString("00")).transform;
		float delta = Random.Range(0, amplitude*2);
		// Each anchor sits half a turn from the last, give or take up to a third of pi, so
		// consecutive points lie roughly opposite each other.
		float position = lastPoint + Mathf.PI + (delta - amplitude);
		lastPoint = position;
		anchor.parent = parent;
		anchor.localPosition = new Vector3(Mathf.Cos(position)*range, Mathf.Sin(position)*range, 0);
		return anchor;
	}
}
