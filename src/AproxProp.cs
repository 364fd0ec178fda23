/*
 * Base for proximity effects. Each frame it turns the distance between two transforms into an
 * amount, from 0 at maxDist or beyond to 1 at minDist or closer, and passes it to the subclass's
 * SetPosition.
 */
using UnityEngine;

public abstract class AproxProp : MonoBehaviour {
	
	public Transform target1;
	public Transform target2;
	
	public float maxDist;
	public float minDist;
	
	protected virtual void Start()
	{
		if (target2 == null) {
			Destroy(this);
			return;
		}
		
		// use this object as target1 if not set
		if (target1 == null) {
			target1 =  transform;
		}

		// use the initial distance if not set
		if (maxDist == minDist) {
			maxDist = Vector3.Distance (target1.position, target2.position);
		}
	}

	protected void Update ()
	{
		float _dist = Vector3.Distance (target1.position, target2.position);

		if (_dist > maxDist) {
			SetPosition(0);
		} else if (_dist < minDist) {
			SetPosition(1);
		} else {
			// Linear between the limits, e.g. minDist 2, maxDist 10 and distance 4 give 1 - 2/8 =
			// 0.75.
			float amount = 1 - ((_dist - minDist) / (maxDist - minDist));
			SetPosition(amount);
		}
	}

	protected abstract void SetPosition(float amount);
}
