// Stand-in for the NGUI widget library (2.x era): the slider, checkbox and text input controls.
// They take NGUI's touch events (OnDrag, OnClick, OnSelect) as messages, which the host sends
// through NGUIHost.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public enum Direction { Horizontal, Vertical }

	/// <summary>The bar whose scale follows the value along the direction (its pivot at the left or bottom).</summary>
	public Transform foreground;
	/// <summary>Moved to the end of the foreground; dragging it drags the slider.</summary>
	public Transform thumb;
	public Direction direction = Direction.Horizontal;
	/// <summary>Gets functionName(value) by SendMessage whenever the value changes.</summary>
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	/// <summary>More than one makes the value snap to that many evenly spaced steps.</summary>
	public int numberOfSteps = 0;

	[SerializeField] float rawValue = 1f;
	[SerializeField] Vector2 mSize = Vector2.zero;

	/// <summary>The value, 0 to 1, snapped to the steps; setting it clamps it.</summary>
	public float sliderValue
	{
		get { return Stepped(rawValue); }
		set { Set(value, false); }
	}

	/// <summary>The foreground's full size (local units, pixels under a UIRoot); by default its scale at Start.</summary>
	public Vector2 fullSize
	{
		get { return mSize; }
		set
		{
			if (mSize == value) return;
			mSize = value;
			ForceUpdate();
		}
	}

	/// <summary>Redraws the foreground and thumb for the current value.</summary>
	public void ForceUpdate() { Set(rawValue, true); }

	void Start()
	{
		if (mSize == Vector2.zero && foreground != null) mSize = foreground.localScale;
		ForceUpdate();
	}

	float Stepped(float v)
	{
		if (numberOfSteps > 1) return Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
		return v;
	}

	void Set(float value, bool redraw)
	{
		float before = sliderValue;
		rawValue = Mathf.Clamp01(value);
		float after = sliderValue;
		if (redraw || after != before) Redraw(after);
		if (after != before && eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, after, SendMessageOptions.DontRequireReceiver);
	}

	void Redraw(float v)
	{
		if (foreground == null || mSize == Vector2.zero) return;
		bool horizontal = direction == Direction.Horizontal;
		foreground.localScale = new Vector3(horizontal ? mSize.x * v : mSize.x, horizontal ? mSize.y : mSize.y * v, foreground.localScale.z);
		if (thumb == null) return;
		Vector3 end = foreground.localPosition + (horizontal ? new Vector3(mSize.x * v, 0f, 0f) : new Vector3(0f, mSize.y * v, 0f));
		Vector3 world = foreground.parent != null ? foreground.parent.TransformPoint(end) : end;
		world.z = thumb.position.z;
		thumb.position = world;
	}

	/// <summary>
	/// A drag on the slider or on its thumb moves the value by the drag along the direction over
	/// the full size; a screen pixel counts as one local unit, as under a UIRoot. (NGUI reads the
	/// touch position instead; here only the drag's delta is known, so a press alone changes nothing.)
	/// </summary>
	void OnDrag(Vector2 delta) { DragBy(delta); }

	internal void DragBy(Vector2 delta)
	{
		float span = direction == Direction.Horizontal ? mSize.x : mSize.y;
		if (span == 0f) return;
		sliderValue = rawValue + (direction == Direction.Horizontal ? delta.x : delta.y) / span;
	}
}

public class UICheckbox : MonoBehaviour
{
	[SerializeField] bool mChecked = true;

	public bool isChecked { get { return mChecked; } set { mChecked = value; } }

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}
}

/// <summary>
/// A text field: selected by a click (UICamera's OnSelect), it then takes the typed text
/// (Input.inputString) each frame; Backspace deletes, Enter ends the selection. The label shows the text.
/// </summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;

	[SerializeField] string mText = string.Empty;
	bool mSelected;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? string.Empty;
			if (label != null) label.text = mText;
		}
	}

	public bool selected { get { return mSelected; } }

	void OnSelect(bool isSelected) { mSelected = isSelected; }

	void Update()
	{
		if (!mSelected) return;
		string typed = Input.inputString;
		if (string.IsNullOrEmpty(typed)) return;
		string t = mText;
		foreach (char c in typed)
		{
			if (c == '\b') { if (t.Length > 0) t = t.Substring(0, t.Length - 1); }
			else if (c == '\n' || c == '\r')
			{
				text = t;
				NGUIHost.Select(null);
				return;
			}
			else if (c >= ' ') t += c;
		}
		text = t;
	}
}
