/*
 * Each frame, shifts this object's UIAnchor horizontally by the fraction of HTML that the right
 * render area reports as showing, measured from the offset captured in Start.
 */
using UnityEngine;

public class AnchorElementSidePanel : MonoBehaviour {
    UIAnchor myAnchor;
    float origX;
    UIPlaceHTMLRendererArea rightContentArea;

	// Use this for initialization
	void Start () {
        myAnchor = gameObject.GetComponent<UIAnchor>();
        origX = myAnchor.relativeOffset.x;
        rightContentArea = ReferenceManager.GetReference("RightHtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();
    }
	
	// Update is called once per frame
	void Update () {
        // Always subtracts from the original x, never from the current value, so the shift does
        // not build up over frames; the y offset is kept.
        myAnchor.relativeOffset = new Vector2(origX - rightContentArea.GetHtmlShowingPercentage(), myAnchor.relativeOffset.y);
    }
}
