using UnityEngine;

/// <summary>
/// On the top and bottom bars: a vertical drag toward the bar's screen edge slides it off the
/// screen, a drag toward the center slides it back. The bar's widget (a UIPositionElement) is
/// placed at its pivot, on the screen edge: relativePos.y 0 shows the whole bar, and one bar
/// height toward the edge hides it.
/// </summary>
public class UIDragToHideBar : MonoBehaviour
{
	private UIPositionElement bar;
	private bool showing;
	// +1 for a bar at the top of the screen, -1 for one at the bottom.
	private float edge;
	private float slideTime = 0.2f;

	void Awake()
	{
		bar = gameObject.GetComponent<UIPositionElement>();
		UIWidget.Pivot p = bar.pivot;
		edge = (p == UIWidget.Pivot.TopLeft || p == UIWidget.Pivot.Top || p == UIWidget.Pivot.TopRight) ? 1f : -1f;
		// More than half of it on the screen counts as showing.
		showing = Mathf.Abs(bar.relativePos.y) < bar.relativeSize.y * 0.5f;
	}

	void Update()
	{
		float target = showing ? 0f : edge * bar.relativeSize.y;
		float step = bar.relativeSize.y * Time.deltaTime / slideTime;
		bar.relativePos = new Vector2(bar.relativePos.x, Mathf.MoveTowards(bar.relativePos.y, target, step));
	}

	/// <summary>
	/// The NGUI drag message; FullScreenBtn also calls it to open and shut the bar.
	/// </summary>
	public void OnDrag(Vector2 delta)
	{
		if (delta.y * edge > 0)
			showing = false;
		else if (delta.y * edge < 0)
			showing = true;
	}

	/// <summary>
	/// Whether the bar is shown, or sliding in.
	/// </summary>
	public bool IsShowing()
	{
		return showing;
	}
}
