/*
 * Keeps this object's legacy Animation frame-locked to a parent Animation, offset by delay frames
 * and scaled by rate. Start caches the clip names and frame counts and starts the own clip. Update
 * then overwrites its time every frame, so the clip never advances on its own.
 */
using UnityEngine;

public class LookToParentAnimation : MonoBehaviour {
	public Animation parentAnimation;
	private string animationName;
	private string parentAnimationName;
	private int frameCount;
	private int parentFrameCount;
	public int delay;
	public float rate = 1;
	// Use this for initialization
	void Start () {
		animationName = animation.clip.name;
		frameCount = (int)(animation[animationName].clip.frameRate * animation[animationName].clip.length);	
		parentAnimationName = parentAnimation.clip.name;
		parentFrameCount = (int)(parentAnimation[parentAnimationName].clip.frameRate * parentAnimation[parentAnimationName].clip.length);	
		animation.Play ();
	}
	
	// Update is called once per frame
	void Update () {
		// The parent's wrapped time is turned into a frame and multiplied by rate, so rate 2 makes
		// this clip run at twice the parent's pace.
		int parentFrame = (int)(rate * ((parentAnimation[parentAnimationName].time % parentAnimation[parentAnimationName].length) / parentAnimation[parentAnimationName].length * parentFrameCount));
		// Example: with frameCount 100, parentFrame 95 and delay 10, (105 % 100) / 100 = 0.05 of
		// the own clip's length.
		animation[animationName].time = ((parentFrame + delay) % frameCount) / (float)frameCount * animation[animationName].length;
	}
}
