/*
 * Shows or hides every descendant of this object according to which frame of a looping Animation
 * clip is playing. Start caches the clip name and its frame count. Each Update maps the clip time
 * to a frame, picks the first mark whose range contains that frame, and applies that mark's
 * enabled flag to the children.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BloodVisibilityControllerMark {
	public float startTime;
	public float endTime;
	public bool enabled;
}

public class BloodVisibilityController : MonoBehaviour {
	public Animation ownAnimation;
	private string animationName;
	public List<BloodVisibilityControllerMark> marks;
	private BloodVisibilityControllerMark currentMark;
	private int frameCount;
	// Use this for initialization
	void Start () {
		animationName = ownAnimation.clip.name;
		frameCount = (int)(ownAnimation[animationName].clip.frameRate * ownAnimation[animationName].clip.length);	
	}

	void Update () {
		// Time wraps at the clip length before it is scaled to frames: a 2 s clip at 30 fps gives
		// frameCount 60, and time 2.5 wraps to 0.5, so 0.5 / 2 * 60 = frame 15.
		int currentFrame = (int)((ownAnimation[animationName].time % ownAnimation[animationName].length) / ownAnimation[animationName].length * frameCount); 
		foreach(BloodVisibilityControllerMark mark in marks) {
			// The first matching mark wins. On frames outside every mark, the children are left as
			// they were.
			if(currentFrame >= mark.startTime && currentFrame < mark.endTime){
				currentMark = mark;
				break;
			}
		}
		if(currentMark != null) {
			Transform[] children = GetComponentsInChildren<Transform>(true);
			foreach(Transform child in children) {
				// GetComponentsInChildren also returns this object's own Transform, and the name
				// check skips it along with any child that has the same name.
				if(child.name != name)
				child.gameObject.SetActive(currentMark.enabled);
			}	
		}
		// Cleared so that a frame with no matching mark does not reuse the previous frame's mark.
		currentMark = null;
	}
}
