// Stand-in for the NGUI widget library (2.x era): the NGUITools and NGUIMath helpers that the
// project calls, and the widget geometry the other stand-in classes share.
using UnityEngine;

public static class NGUITools
{
	/// <summary>The first enabled camera that draws the layer, or null.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in Camera.allCameras)
			if (cam != null && (cam.cullingMask & mask) != 0) return cam;
		return null;
	}

	/// <summary>A random integer from min to max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min >= max) return min;
		return Random.Range(min, max + 1);
	}
}

public static class NGUIMath
{
	/// <summary>World bounds of every active widget at or under the transform; empty at its position when there is none.</summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(trans.position, Vector3.zero);
		Bounds b = new Bounds(WorldCorners(widgets[0])[0], Vector3.zero);
		foreach (UIWidget w in widgets)
			foreach (Vector3 c in WorldCorners(w)) b.Encapsulate(c);
		return b;
	}

	/// <summary>Where the pivot sits in the widget: 0 left or bottom, 1 right or top.</summary>
	internal static Vector2 PivotFraction(UIWidget.Pivot p)
	{
		float x = 0.5f, y = 0.5f;
		if (p == UIWidget.Pivot.TopLeft || p == UIWidget.Pivot.Left || p == UIWidget.Pivot.BottomLeft) x = 0f;
		else if (p == UIWidget.Pivot.TopRight || p == UIWidget.Pivot.Right || p == UIWidget.Pivot.BottomRight) x = 1f;
		if (p == UIWidget.Pivot.BottomLeft || p == UIWidget.Pivot.Bottom || p == UIWidget.Pivot.BottomRight) y = 0f;
		else if (p == UIWidget.Pivot.TopLeft || p == UIWidget.Pivot.Top || p == UIWidget.Pivot.TopRight) y = 1f;
		return new Vector2(x, y);
	}

	/// <summary>The widget's four corners in world space: its local size around the pivot, through its transform.</summary>
	internal static Vector3[] WorldCorners(UIWidget w)
	{
		Vector2 s = w.localSize;
		Vector2 f = PivotFraction(w.pivot);
		float x0 = -f.x * s.x, x1 = (1f - f.x) * s.x, y0 = -f.y * s.y, y1 = (1f - f.y) * s.y;
		Transform t = w.transform;
		return new[]
		{
			t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
			t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f))
		};
	}

	/// <summary>The screen rectangle (pixels) of an object's widget, or of the widgets under it.</summary>
	internal static Rect ScreenRect(GameObject go, Camera cam)
	{
		UIWidget own = go.GetComponent<UIWidget>();
		Bounds b;
		if (own != null)
		{
			Vector3[] c = WorldCorners(own);
			b = new Bounds(c[0], Vector3.zero);
			foreach (Vector3 v in c) b.Encapsulate(v);
		}
		else b = CalculateAbsoluteWidgetBounds(go.transform);
		Vector3 a = cam.WorldToScreenPoint(b.min), z = cam.WorldToScreenPoint(b.max);
		return new Rect(Mathf.Min(a.x, z.x), Mathf.Min(a.y, z.y), Mathf.Abs(z.x - a.x), Mathf.Abs(z.y - a.y));
	}

	/// <summary>Moves the transform onto a screen point, keeping its distance from the camera plus depthDelta.</summary>
	internal static void MoveToScreenPoint(Transform t, Camera cam, Vector2 screenPoint, float depthDelta)
	{
		float z = cam.WorldToScreenPoint(t.position).z + depthDelta;
		Vector3 v = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, z));
		if (t.position != v) t.position = v;
	}
}
