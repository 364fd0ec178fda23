/*
 * Starts the detail animation once the camera tween has finished. OnEnable shows the body and arms
 * the check. Update waits until cm.GetTweenTime reaches zero, then selects the detail and plays
 * animCtrl once: from 0.51 when zooming in, or from 0 after ZoomOut. ZoomOut also moves a playing
 * animation forward by half its total time and arms the check again.
 */
using UnityEngine;

public class PeleDetalheControl : MonoBehaviour {


	public GameObject detail;
	public GameObject body;
	public SelectManager selectManager;
	public CameraHover cm;
	public SelectableObject toSelectWhenDone;
	public Vector3 originalCamPos;
	public Quaternion originalCamRot;
	public Vector3 originalCamScale;
	public float t;
	public AnimatorControl animCtrl;
	private bool playAnim = false;

	public float totalTweenTime = 3f;
	bool zoomIn = true;
	bool checkAnimTween = true;

	void OnEnable()
	{
		TurnOnBody ();
		checkAnimTween = true;
		zoomIn = true;
		
	}

	void OnDisable()
	{
		detail.transform.localScale = Vector3.one * 0.0001f;
	}

	/// <summary>
	/// Packs the detail's minimum, ideal and maximum observation distances into x, y and z.
	/// </summary>
	public Vector3 TargetDetailSelectDistances()
	{
		return new Vector3(detail.GetComponent<SelectableObject>().minObservationDistance,
		                   detail.GetComponent<SelectableObject>().idealObservationDistance,
		                   detail.GetComponent<SelectableObject>().maxObservationDistance);
	}

	void Start () {
	
		// Replaces any inspector value with this object's own AnimatorControl.
		animCtrl = this.GetComponent<AnimatorControl> ();

	}

	public void ZoomOut()
	{
		// ZoomOut acts only once per zoom-in. Further calls return until OnEnable sets zoomIn
		// again.
		if (!zoomIn)
			return;
		if(animCtrl.IsPlaying ()){
			animCtrl.PlayAnimationAtNormalizedTime(animCtrl.GetCurrentAnimationTime () + (animCtrl.GetTotalAnimationTime () / 2));
		}
		if(checkAnimTween){
			checkAnimTween = false;
		}
		// checkAnimTween ends up true whichever branch ran above, so the next Update with zero or
		// negative camera tween time starts the zoom-out playback.
		checkAnimTween = true;
		zoomIn = false;
	}

	public void TurnOffBody()
	{
		body.SetActive (false);
	 }

	public void TurnOnBody()
	{
		body.SetActive (true);
	}

	void Update () {
		// Fires once per arming. The flag is cleared here and set again only by OnEnable or
		// ZoomOut.
		if(cm.GetTweenTime() <= 0 && checkAnimTween){

			playAnim = true;
			checkAnimTween = false;
			
		}
		if(playAnim){
			// Zooming in starts the animation at 0.51 of its normalized time, and zooming out
			// starts it at 0. Both play once and hide the animation bar.
			if(zoomIn){
				animCtrl.Stop ();
				selectManager.Select (detail.GetComponent<SelectableObject> ());
				animCtrl.PlayAnimationAtNormalizedTime (0.51f);
				animCtrl.currentAnimation().wrapMode = WrapMode.Once;
				this.GetComponent<SelectableObject>().showAnimationBar = false;
				playAnim = false;
			} else {
				selectManager.Select (detail.GetComponent<SelectableObject> ());
				animCtrl.PlayAnimationAtNormalizedTime (0);
				animCtrl.currentAnimation().wrapMode = WrapMode.Once;
				this.GetComponent<SelectableObject>().showAnimationBar = false;
				playAnim = false;
			}
		}
	}
}
