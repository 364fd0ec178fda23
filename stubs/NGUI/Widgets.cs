// Stand-in for the NGUI widget library (2.x era): the widgets (UIWidget; the project's customised
// UIPositionElement under the label, sprite and texture widgets; UILabel, UISprite, UITexture) and
// UIRoot. Nothing is drawn: widgets hold the values set on them. Their geometry is NGUI 2.x's: a
// widget covers its local size (a unit square, or the printed text of a label) placed by its pivot
// and scaled by the transform, and under a UIRoot one local unit is one screen pixel.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;

	public Color color { get { return mColor; } set { mColor = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	/// <summary>The drawn area in local units before the transform's scale: a unit square.</summary>
	internal virtual Vector2 localSize { get { return Vector2.one; } }
}

/// <summary>
/// The project's customised base class under the label, sprite and texture widgets. It places
/// its widget in screen-relative units, the scheme of the project's UISidePanel: x is a share of
/// the screen width, y a share of the width divided by the ideal ratio 1.7021277 (so, on a screen
/// of that ratio, a share of the height). The widget's pivot goes to the same point of the UI
/// camera's screen (a TopLeft pivot to the top left corner, Center to the centre...), moved by
/// relativePos; relativeSize, when not zero, sets the widget's size in pixels. Like UISidePanel
/// it acts only when a value, or the screen size, changed since it last placed the widget, and
/// never while both values are zero (a widget that doesn't use it stays where it is).
/// </summary>
public abstract class UIPositionElement : UIWidget
{
	const float idealRatio = 1.7021277f;

	public Vector2 relativePos = Vector2.zero;
	public Vector2 relativeSize = Vector2.zero;

	Vector2 lastPos, lastSize;
	int lastWidth, lastHeight;

	void LateUpdate()
	{
		bool screenChanged = lastWidth != Screen.width || lastHeight != Screen.height;
		if (relativePos == lastPos && relativeSize == lastSize && !screenChanged) return;
		if (relativePos == Vector2.zero && relativeSize == Vector2.zero && lastPos == Vector2.zero && lastSize == Vector2.zero) return;
		Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
		if (cam == null) return;
		lastPos = relativePos;
		lastSize = relativeSize;
		lastWidth = Screen.width;
		lastHeight = Screen.height;

		Rect screen = cam.pixelRect;
		float unitY = screen.width / idealRatio;
		Vector2 f = NGUIMath.PivotFraction(pivot);
		Vector2 p = new Vector2(screen.x + f.x * screen.width + relativePos.x * screen.width, screen.y + f.y * screen.height + relativePos.y * unitY);
		NGUIMath.MoveToScreenPoint(transform, cam, p, 0f);
		if (relativeSize != Vector2.zero)
			transform.localScale = new Vector3(relativeSize.x * screen.width, relativeSize.y * unitY, transform.localScale.z);
	}
}

public class UILabel : UIPositionElement
{
	/// <summary>Average glyph width as a share of the font size: there are no font metrics here.</summary>
	const float glyphWidth = 0.5f;

	[SerializeField] string mText = string.Empty;

	public string text { get { return mText; } set { mText = value ?? string.Empty; } }

	/// <summary>
	/// The printed size of the text in units of the font size (the transform's scale), as NGUI
	/// 2.x's label reports it: x is the longest line at an average glyph width, y the number of
	/// lines; one by one for no text. It hides the placement size of UIPositionElement, which a
	/// reference of that type still reads and writes.
	/// </summary>
	public new Vector2 relativeSize
	{
		get
		{
			if (string.IsNullOrEmpty(mText)) return Vector2.one;
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string line in lines) if (line.Length > longest) longest = line.Length;
			return new Vector2(longest * glyphWidth, lines.Length);
		}
	}

	internal override Vector2 localSize { get { return relativeSize; } }
}

public class UISprite : UIPositionElement
{
	[SerializeField] string mSpriteName = string.Empty;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? string.Empty; } }
}

public class UITexture : UIPositionElement
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;

	public Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
		set
		{
			mTexture = value;
			if (mMat != null) mMat.mainTexture = value;
		}
	}

	/// <summary>The texture's material; without one set, a material of its own is made on first use (NGUI makes it once a texture is set).</summary>
	public Material material
	{
		get
		{
			if (mMat == null)
			{
				mMat = new Material(Shader.Find("Unlit/Transparent Colored"));
				mMat.mainTexture = mTexture;
			}
			return mMat;
		}
		set { mMat = value; }
	}
}

/// <summary>
/// The root of an NGUI hierarchy, automatic style: its scale makes one local unit of its children
/// one screen pixel under a UI camera of orthographic size 1 placed at the root.
/// </summary>
public class UIRoot : MonoBehaviour
{
	void Awake() { Scale(); }
	void Update() { Scale(); }

	void Scale()
	{
		float s = Screen.height > 0 ? 2f / Screen.height : 1f;
		Vector3 scale = new Vector3(s, s, s);
		if (transform.localScale != scale) transform.localScale = scale;
	}
}
