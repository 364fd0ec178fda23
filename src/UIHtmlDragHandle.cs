/*
 * Forwards NGUI horizontal drag deltas to one of two HTML render areas. rightSide selects the
 * right area and flips the sign, so the same drag moves the two areas in opposite directions.
 */
using UnityEngine;

public class UIHtmlDragHandle : MonoBehaviour {
	UIPlaceHTMLRendererArea area;
	public Camera myCam;

	public bool rightSide;

	// Use this for initialization
	void Start () {		
		if (myCam == null)
		{
			myCam = NGUITools.FindCameraForLayer(gameObject.layer);
		}

		if (!rightSide)
			area = ReferenceManager.GetReference ("HtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea> ();
		else
			area = ReferenceManager.GetReference ("RightHtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea> ();
	}

	void OnDrag(Vector2 delta)
	{
		if (!rightSide)
			area.DragIt (delta.x);
		else
			area.DragIt (-delta.x);
	}
}
