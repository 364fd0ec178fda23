/*
 * Grows this object from zero to a fixed uniform scale over totalTweenTime each time it is
 * enabled.
 */
using UnityEngine;

public class NefronControl : MonoBehaviour {

	public float totalTweenTime;
	Vector3 fullScale;
	float t;

	void OnEnable()
	{
		t = 0;
	}

	void OnDisable()
	{
		transform.localScale = Vector3.zero;
	}

	void Start () {
		fullScale = Vector3.one * 3.828073f;
		// Deactivating the parent also disables this object, so OnDisable zeroes the scale. The
		// tween then waits until something enables it again.
		transform.parent.gameObject.SetActive(false);

		
	}
	
	void Update () {
		if(t < totalTweenTime)
		{
			// The check runs before the increment, so the last frame can leave the scale just
			// short of full.
			transform.localScale = fullScale * (t / totalTweenTime);
			t += Time.deltaTime;
		}
	}
}
