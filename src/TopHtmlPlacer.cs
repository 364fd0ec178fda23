/*
 * Gives the on-screen rectangle of this object's NGUI widgets, which the header and planes use as
 * the reference for sizes and offsets.
 */
using UnityEngine;

public class TopHtmlPlacer : MonoBehaviour {
	public Camera uiCamera;
	
	// Use this for initialization
	void Start () {
		// Falls back only in Start, so calls made before Start need uiCamera assigned.
		if (uiCamera == null)
		{
			uiCamera = ReferenceManager.GetReference("Camera").camera;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Projects the world bounds' top-left corner, a point one width right of it and one height
	/// below it; the two projected distances give width and height in pixels.
	/// </summary>
	public Rect GetScreenRenderRect()
	{
		Bounds absoluteBounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
		Vector3 boundsCenterWorldPosition = absoluteBounds.center + (0.5f * new Vector3(-absoluteBounds.size.x, absoluteBounds.size.y,0f));
		Vector3 horizontalWorldProjection = boundsCenterWorldPosition + new Vector3(absoluteBounds.size.x,0f,0f);
		Vector3 verticalWorldProjection = boundsCenterWorldPosition - new Vector3(0f,absoluteBounds.size.y,0f);

		//proj point also has world coordinates
		boundsCenterWorldPosition = uiCamera.WorldToScreenPoint(boundsCenterWorldPosition);
		horizontalWorldProjection = uiCamera.WorldToScreenPoint(horizontalWorldProjection);
		verticalWorldProjection = uiCamera.WorldToScreenPoint(verticalWorldProjection);

		return new Rect(boundsCenterWorldPosition.x,
		                boundsCenterWorldPosition.y,
		                (horizontalWorldProjection - boundsCenterWorldPosition).magnitude,
		                (verticalWorldProjection - boundsCenterWorldPosition).magnitude);
	}
}
