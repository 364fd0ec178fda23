/*
 * Each late frame, shifts this object's UIAnchor sideways by the HTML render area's showing
 * percentage, added to the start offset, then forces the anchor to reapply.
 */
using UnityEngine;

public class AttachAnchorToTarget : MonoBehaviour {

	UIAnchor myAnchor;
	UIPlaceHTMLRendererArea ContentAnchor;
	float origX;
	void Start () {
		myAnchor = gameObject.GetComponent<UIAnchor>();
		ContentAnchor = ReferenceManager.GetReference("HtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();

		// The start offset is kept so that each frame's shift is added to it rather than piling
		// up.
		origX = myAnchor.relativeOffset.x;
		myAnchor.SetUseForcedUpdate(true);
	}
	

	void LateUpdate () {
		myAnchor.relativeOffset = new Vector2(origX + ContentAnchor.GetHtmlShowingPercentage(),myAnchor.relativeOffset.y);
		myAnchor.ForceUpdate();
	}
}
