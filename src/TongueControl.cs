/*
 * Runs a zoom in three phases between a main object and its detail, driven by flags in Update that
 * share one timer, elapsedTweenTime. StartZoomIn grows the main object, after which Update hands
 * over to growing the detail. StartZoomOut shrinks the detail and reactivates the main object.
 * Reset returns both scales and all flags to their resting state.
 */
using UnityEngine;

public class TongueControl : MonoBehaviour {

	public GameObject lingua;
	public GameObject receptores;

	public float elapsedTweenTime;
	public float totalTweenTime = 3f;


	public GameObject detail;
	public GameObject body;
	public SelectManager selectManager;
	public CameraHover cm;
	public SelectableObject toSelectWhenDone;
	public Vector3 originalCamPos;
	public Quaternion originalCamRot;
	public Vector3 originalCamScale;
	public float t;

	bool zoomingIn = false;

	bool focusingDetail = false;

	bool unfocusingDetail = false;


	public Transform mainObjTransform;


	/// <summary>
	/// Unity also calls a method named Reset in the editor when the component is added or reset.
	/// </summary>
	public void Reset()
	{
		Debug.Log("Reset");
		zoomingIn = false;
		focusingDetail = false;
		unfocusingDetail = false;

		detail.transform.localScale = Vector3.one * 0.0001f;
		mainObjTransform.localScale = Vector3.one;

	}

	public void StartZoomIn()
	{
		selectManager.Hide (detail.GetComponent<SelectableObject>());
		selectManager.Select (this.GetComponent<SelectableObject>());
		zoomingIn = true;
		focusingDetail = false;
		elapsedTweenTime = 0;
	}

	public void StartZoomOut()
	{
		unfocusingDetail = true;
		elapsedTweenTime = 0;
	}

	// Update is called once per frame
	void Update () {
		if(zoomingIn)
		{
			// The timer is advanced inside the condition, so deltaTime is added on every frame
			// before the check.
			if((elapsedTweenTime += Time.deltaTime) < totalTweenTime)
			{
				// Scale grows linearly from 1 to about 1 + totalTweenTime, which is 4 with the
				// default 3 s, and then snaps back to 1 below.
				mainObjTransform.localScale = new Vector3(1 + elapsedTweenTime, 1 + elapsedTweenTime, 1 + elapsedTweenTime);
			}
			else
			{
				// On finishing, the main object returns to scale 1 and is hidden, the detail is
				// selected at a tiny scale, and the detail phase begins with the timer reset.
				zoomingIn = false;
				mainObjTransform.localScale = new Vector3(1, 1, 1);
				selectManager.Hide(mainObjTransform.gameObject.GetComponent<SelectableObject>());
				selectManager.Select (detail.GetComponent<SelectableObject>());
				detail.transform.localScale = Vector3.one * 0.001f;
				focusingDetail = true;
				elapsedTweenTime = 0;
			}
		}

		// Because focusingDetail was set above in the same frame, this block also runs at once and
		// adds another deltaTime.
		if(focusingDetail)
		{
			if((elapsedTweenTime += Time.deltaTime) < totalTweenTime)
			{
				// Detail scale is elapsed / 10, for example 0.15 at 1.5 s. With 3 s it ends near
				// 0.3, the value set on completion.
				detail.transform.localScale = new Vector3(elapsedTweenTime/10, elapsedTweenTime/10, elapsedTweenTime/10);
			}
			else
			{
				detail.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
				selectManager.Select (detail.GetComponent<SelectableObject>());
				focusingDetail = false;
				elapsedTweenTime = 0;
			}
		
		}

		if(unfocusingDetail)
		{
			// Shrinks over half the total time with scale 0.3 - elapsed / 5. With the default 3 s
			// this reaches zero at 1.5 s, just as the phase ends.
			if((elapsedTweenTime += Time.deltaTime) < totalTweenTime/2)
			{
				detail.transform.localScale = Vector3.one * (0.3000001f - elapsedTweenTime/5);
			}
			else
			{
				unfocusingDetail = false;
				detail.transform.localScale = Vector3.one * 0.00001f;
				selectManager.Hide(detail.gameObject.GetComponent<SelectableObject>());
				// Reactivates the main object's GameObject at the end of the zoom-out.
				mainObjTransform.gameObject.SetActive(true);
				elapsedTweenTime = 0;
			}
		}
	}
}
