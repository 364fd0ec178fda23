/*
 * Switches three objects on and off in three phases according to the current frame of a parent
 * Animation.
 */
using UnityEngine;

public class MarcadorBatimentos : MonoBehaviour {
	public Animation parentAnimation;
	private string parentAnimationName;
	private int parentFrameCount;
	public int delay;
	public GameObject xpto1;
	public GameObject xpto2;
	public GameObject xpto3;
	public float rate = 1;
	// Use this for initialization
	void Start () {
		parentAnimationName = parentAnimation.clip.name;
		parentFrameCount = (int)(parentAnimation[parentAnimationName].clip.frameRate * parentAnimation[parentAnimationName].clip.length);	
	}
	
	// Update is called once per frame
	void Update () {
		// The parent's time wraps at its length, becomes a frame, and is scaled by rate.
		int parentFrame = (int)(rate * ((parentAnimation[parentAnimationName].time % parentAnimation[parentAnimationName].length) / parentAnimation[parentAnimationName].length * parentFrameCount));
		// Frames below 125 hide xpto1, frames 125 to 159 hide xpto3, and frames from 160 on hide
		// xpto2. The other two objects stay active in each phase.
		if(parentFrame < 125) {
			xpto1.SetActive(false);
			xpto3.SetActive(true);
			xpto2.SetActive(true);
		} else if(parentFrame < 160) {
			xpto1.SetActive(true);
			xpto3.SetActive(false);
			xpto2.SetActive(true);
		} else {
			xpto1.SetActive(true);
			xpto3.SetActive(true);
			xpto2.SetActive(false);
		}
	}
}
