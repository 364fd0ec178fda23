// Stand-in for the NGUI widget library (2.x era): UIAnchor and UIStretch, which place and size an
// object from the UI camera's screen (or from a container widget's screen rectangle) and the
// relative values. Simplified: positions are not rounded to whole pixels, and sizes are set in
// pixels straight into the transform's scale, as NGUI 2.x does under its UIRoot.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	/// <summary>When set, the anchor is relative to this widget's screen rectangle instead of the camera's.</summary>
	public GameObject container;
	public Side side = Side.Center;
	/// <summary>Offset as a share of the screen (or container) width and height.</summary>
	public Vector2 relativeOffset = Vector2.zero;
	/// <summary>Moves the object this far along the camera's view, away from it (world units).</summary>
	public float depthOffset = 0f;

	bool useForcedUpdate;
	float appliedDepthOffset;

	/// <summary>The project's addition: true stops the anchoring every frame; it then happens only on ForceUpdate.</summary>
	public void SetUseForcedUpdate(bool use) { useForcedUpdate = use; }

	/// <summary>The project's addition: anchors at once.</summary>
	public void ForceUpdate() { Anchor(); }

	void Start() { Anchor(); }

	void Update()
	{
		if (!useForcedUpdate) Anchor();
	}

	void Anchor()
	{
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		if (uiCamera == null) return;
		Rect rect = container != null ? NGUIMath.ScreenRect(container, uiCamera) : uiCamera.pixelRect;
		Vector2 p = rect.center;
		if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) p.x = rect.xMin;
		else if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight) p.x = rect.xMax;
		if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) p.y = rect.yMin;
		else if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) p.y = rect.yMax;
		p.x += relativeOffset.x * rect.width;
		p.y += relativeOffset.y * rect.height;
		NGUIMath.MoveToScreenPoint(transform, uiCamera, p, depthOffset - appliedDepthOffset);
		appliedDepthOffset = depthOffset;
	}
}

public class UIStretch : MonoBehaviour
{
	public enum Style { None, Horizontal, Vertical, Both, BasedOnHeight }

	public Camera uiCamera;
	/// <summary>When set, the size is relative to this widget's screen rectangle instead of the camera's.</summary>
	public GameObject container;
	public Style style = Style.None;
	/// <summary>Size as a share of the screen (or container) width and height; BasedOnHeight takes both from the height.</summary>
	public Vector2 relativeSize = Vector2.one;

	/// <summary>The project's addition: stretches at once.</summary>
	public void ForceUpdate() { Stretch(); }

	void Start() { Stretch(); }
	void Update() { Stretch(); }

	void Stretch()
	{
		if (style == Style.None) return;
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		if (uiCamera == null) return;
		Rect rect = container != null ? NGUIMath.ScreenRect(container, uiCamera) : uiCamera.pixelRect;
		Vector3 scale = transform.localScale;
		if (style == Style.BasedOnHeight)
		{
			scale.x = relativeSize.x * rect.height;
			scale.y = relativeSize.y * rect.height;
		}
		else
		{
			if (style == Style.Horizontal || style == Style.Both) scale.x = relativeSize.x * rect.width;
			if (style == Style.Vertical || style == Style.Both) scale.y = relativeSize.y * rect.height;
		}
		if (transform.localScale != scale) transform.localScale = scale;
	}
}
