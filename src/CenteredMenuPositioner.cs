using UnityEngine;

/// <summary>
/// On the background of the object controls strip: reports the strip's rectangle on the screen,
/// which sizes the html of the controls.
/// </summary>
public class CenteredMenuPositioner : MonoBehaviour {
	private Camera uiCamera;

	/// <summary>
	/// In screen pixels: x and y are the top-left corner, width and height the projected edge
	/// lengths (as TopHtmlPlacer does). It may be asked before the first frame of the strip.
	/// </summary>
	public Rect GetScreenRenderRect()
	{
		if (uiCamera == null)
			uiCamera = ReferenceManager.GetReference("Camera").camera;

		Bounds absoluteBounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
		Vector3 boundsCenterWorldPosition = absoluteBounds.center + (0.5f * new Vector3(-absoluteBounds.size.x, absoluteBounds.size.y,0f));
		Vector3 horizontalWorldProjection = boundsCenterWorldPosition + new Vector3(absoluteBounds.size.x,0f,0f);
		Vector3 verticalWorldProjection = boundsCenterWorldPosition - new Vector3(0f,absoluteBounds.size.y,0f);

		boundsCenterWorldPosition = uiCamera.WorldToScreenPoint(boundsCenterWorldPosition);
		horizontalWorldProjection = uiCamera.WorldToScreenPoint(horizontalWorldProjection);
		verticalWorldProjection = uiCamera.WorldToScreenPoint(verticalWorldProjection);

		return new Rect(boundsCenterWorldPosition.x,
		                boundsCenterWorldPosition.y,
		                (horizontalWorldProjection - boundsCenterWorldPosition).magnitude,
		                (verticalWorldProjection - boundsCenterWorldPosition).magnitude);
	}
}
