// Stand-in for the engine's UI (uGUI): RectTransform and CanvasGroup in UnityEngine, and the
// UnityEngine.UI components that src uses. There is no canvas rendering or layout pass: the
// components hold the values set on them, and a RectTransform's rect is computed from its anchors,
// size delta and pivot inside its parent RectTransform's rect.
using System;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }

		Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
		Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
		Vector2 anchoredPositionValue = Vector2.zero;
		Vector2 sizeDeltaValue = new Vector2(100f, 100f);
		Vector2 pivotValue = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMin { get { return anchorMinValue; } set { anchorMinValue = value; } }
		public Vector2 sizeDelta { get { return sizeDeltaValue; } set { sizeDeltaValue = value; } }
		public Vector2 pivot { get { return pivotValue; } set { pivotValue = value; } }

		/// <summary>Local rect around the pivot; its size is the parent's size between the anchors plus sizeDelta.</summary>
		public Rect rect
		{
			get
			{
				Vector2 s = Size();
				return new Rect(-pivotValue.x * s.x, -pivotValue.y * s.y, s.x, s.y);
			}
		}

		/// <summary>Lower left corner relative to the lower left anchor.</summary>
		public Vector2 offsetMin
		{
			get { return anchoredPositionValue - Scale(sizeDeltaValue, pivotValue); }
			set
			{
				Vector2 offset = value - offsetMin;
				sizeDeltaValue -= offset;
				anchoredPositionValue += Scale(offset, Vector2.one - pivotValue);
			}
		}

		/// <summary>Upper right corner relative to the upper right anchor.</summary>
		public Vector2 offsetMax
		{
			get { return anchoredPositionValue + Scale(sizeDeltaValue, Vector2.one - pivotValue); }
			set
			{
				Vector2 offset = value - offsetMax;
				sizeDeltaValue += offset;
				anchoredPositionValue += Scale(offset, pivotValue);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			int i = (int)axis;
			Vector2 d = sizeDeltaValue;
			d[i] = size - ParentSize()[i] * (anchorMaxValue[i] - anchorMinValue[i]);
			sizeDeltaValue = d;
		}

		static Vector2 Scale(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }

		Vector2 ParentSize()
		{
			Transform p = gameObject == null ? null : gameObject.transform.parent;
			RectTransform r = p == null ? null : p.GetComponent<RectTransform>();
			if (r == null) return Vector2.zero;
			Rect pr = r.rect;
			return new Vector2(pr.width, pr.height);
		}

		Vector2 Size()
		{
			Vector2 ps = ParentSize();
			return new Vector2(ps.x * (anchorMaxValue.x - anchorMinValue.x) + sizeDeltaValue.x, ps.y * (anchorMaxValue.y - anchorMinValue.y) + sizeDeltaValue.y);
		}

		/// <summary>For Instantiate: the layout values of the original.</summary>
		internal void CopyLayout(RectTransform from)
		{
			anchorMinValue = from.anchorMinValue;
			anchorMaxValue = from.anchorMaxValue;
			anchoredPositionValue = from.anchoredPositionValue;
			sizeDeltaValue = from.sizeDeltaValue;
			pivotValue = from.pivotValue;
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		public CanvasGroup() { alpha = 1f; interactable = true; }

		public float alpha { get; set; }
		public bool interactable { get; set; }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		Color colorValue = Color.white;

		public Color color { get { return colorValue; } set { colorValue = value; } }
		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
	}

	public class Text : Graphic
	{
		string textValue = string.Empty;

		public string text { get { return textValue; } set { textValue = value ?? string.Empty; } }
	}

	[RequireComponent(typeof(RectTransform))]
	public class Slider : MonoBehaviour
	{
		float valueField;

		public float value { get { return valueField; } set { valueField = value; } }
	}

	[RequireComponent(typeof(RectTransform))]
	public class Toggle : MonoBehaviour
	{
		bool isOnField = true;

		public bool isOn { get { return isOnField; } set { isOnField = value; } }
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : MonoBehaviour
	{
		float horizontal, vertical;

		/// <summary>0 is the left edge, 1 the right; kept as set (no content to scroll).</summary>
		public float horizontalNormalizedPosition { get { return horizontal; } set { horizontal = value; } }
		/// <summary>0 is the bottom, 1 the top; kept as set (no content to scroll).</summary>
		public float verticalNormalizedPosition { get { return vertical; } set { vertical = value; } }
	}

	[RequireComponent(typeof(RectTransform))]
	public class VerticalLayoutGroup : MonoBehaviour
	{
		float spacingValue;

		public float spacing { get { return spacingValue; } set { spacingValue = value; } }
	}
}
