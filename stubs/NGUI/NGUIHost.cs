// Stand-in for the NGUI widget library, host side: the player and the tests send NGUI's touch
// events to an object as NGUI's event camera (UICamera) does for a mouse, with the engine's mouse
// press and release that its collider gets, by SendMessage with DontRequireReceiver, and read the
// visible labels.
using System.Collections.Generic;
using UnityEngine;

public static class NGUIHost
{
	static GameObject selected;

	/// <summary>
	/// A click: OnHover(true), the engine's OnMouseDown, OnSelect (false to the object selected
	/// before, true to this one, as UICamera does on a press), OnPress(true), the engine's
	/// OnMouseUp, OnPress(false), OnClick, OnHover(false), all at once. The pointer
	/// (Input.mousePosition) is put on the object's widgets first. False when UICamera can't reach
	/// the object (see Reachable).
	/// </summary>
	public static bool Click(GameObject go)
	{
		if (!Reachable(go)) return false;
		PointAt(go);
		Send(go, "OnHover", true);
		Send(go, "OnMouseDown", null);
		Select(go);
		Send(go, "OnPress", true);
		Send(go, "OnMouseUp", null);
		Send(go, "OnPress", false);
		Send(go, "OnClick", null);
		Send(go, "OnHover", false);
		return true;
	}

	/// <summary>
	/// A drag: OnMouseDown, the selection and OnPress(true) as for a click; then `steps` times a
	/// frame and OnDrag(delta / steps), the pointer moving by as much; then a frame, OnMouseUp and
	/// OnPress(false). A drag on a slider's thumb drags the slider too. It stops early if the
	/// object goes away. False when UICamera can't reach the object (see Reachable).
	/// </summary>
	public static bool Drag(GameObject go, Vector2 delta, int steps)
	{
		if (!Reachable(go)) return false;
		if (steps < 1) steps = 1;
		Vector2 step = delta / steps;
		PointAt(go);
		Send(go, "OnMouseDown", null);
		Select(go);
		Send(go, "OnPress", true);
		for (int i = 0; i < steps; i++)
		{
			EngineHost.Frames(1);
			if (!go || !go.activeInHierarchy) return true;
			Vector3 m = Input.mousePosition;
			EngineHost.SetMousePosition(m.x + step.x, m.y + step.y);
			Send(go, "OnDrag", step);
			foreach (UISlider s in Object.FindObjectsOfType<UISlider>())
				if (s.thumb != null && s.thumb.gameObject == go && s.gameObject != go) s.DragBy(step);
		}
		EngineHost.Frames(1);
		if (go && go.activeInHierarchy)
		{
			Send(go, "OnMouseUp", null);
			Send(go, "OnPress", false);
		}
		return true;
	}

	/// <summary>UICamera reaches an active object only through its enabled collider.</summary>
	static bool Reachable(GameObject go)
	{
		return go != null && go.activeInHierarchy && go.collider != null && go.collider.enabled;
	}

	/// <summary>The text of every active, enabled UILabel that has some.</summary>
	public static IEnumerable<string> VisibleLabels()
	{
		List<string> texts = new List<string>();
		foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
			if (label.enabled && !string.IsNullOrEmpty(label.text)) texts.Add(label.text);
		return texts;
	}

	/// <summary>Makes the object the selected one (null: none), sending OnSelect as UICamera does.</summary>
	internal static void Select(GameObject go)
	{
		if (selected == go) return;
		GameObject old = selected;
		selected = go;
		if (old != null) Send(old, "OnSelect", false);
		if (go != null) Send(go, "OnSelect", true);
	}

	static void Send(GameObject go, string message, object arg)
	{
		go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	static void PointAt(GameObject go)
	{
		Camera cam = NGUITools.FindCameraForLayer(go.layer);
		if (cam == null) return;
		Vector3 p = cam.WorldToScreenPoint(NGUIMath.CalculateAbsoluteWidgetBounds(go.transform).center);
		EngineHost.SetMousePosition(p.x, p.y);
	}

	internal static void ResetState()
	{
		selected = null;
		UIItemSlot.ResetState();
	}
}
