// Stand-in for the engine (UnityEngine): the immediate-mode GUI's looks: styles and their states,
// skins, content and offsets. They hold the values set on them; a style also measures text with a
// plain fixed-width font model (half the font size a character, 1.2 times it a line), which the
// GUILayout rects and the text caret use.
using System;

namespace UnityEngine
{
	/// <summary>
	/// GUISkin builds five styles that differ only in name, padding, border, word wrap and
	/// alignment; GUILayout sizes its rects with CalcSize, and a click in a text field places the
	/// caret through GetCursorStringIndex, both using CharWidth and LineHeight, so a fontSize of 0
	/// falls back to DefaultFontSize for both.
	/// </summary>
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public enum ImagePosition { ImageLeft = 0, ImageAbove = 1, ImageOnly = 2, TextOnly = 3 }

	public class RectOffset
	{
		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }

		internal int horizontal { get { return left + right; } }
		internal int vertical { get { return top + bottom; } }
		internal RectOffset Copy() { return new RectOffset(left, right, top, bottom); }
	}

	public class GUIContent
	{
		public GUIContent() { text = string.Empty; tooltip = string.Empty; }
		internal GUIContent(string text, Texture image) { this.text = text; this.image = image; tooltip = string.Empty; }

		public string text { get; set; }
		public Texture image { get; set; }
		public string tooltip { get; set; }
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }

		internal GUIStyleState Copy() { return new GUIStyleState { background = background, textColor = textColor }; }
	}

	public class GUIStyle
	{
		/// <summary>The font size of a style whose fontSize is 0 (the skin's font).</summary>
		internal const int DefaultFontSize = 13;

		public GUIStyle()
		{
			name = string.Empty;
			normal = new GUIStyleState();
			onNormal = new GUIStyleState();
			active = new GUIStyleState();
			onHover = new GUIStyleState();
			onActive = new GUIStyleState();
			margin = new RectOffset(0, 0, 0, 0);
			border = new RectOffset(0, 0, 0, 0);
			padding = new RectOffset(0, 0, 0, 0);
		}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = other.normal.Copy();
			onNormal = other.onNormal.Copy();
			active = other.active.Copy();
			onHover = other.onHover.Copy();
			onActive = other.onActive.Copy();
			margin = other.margin.Copy();
			border = other.border.Copy();
			padding = other.padding.Copy();
			alignment = other.alignment;
			imagePosition = other.imagePosition;
			wordWrap = other.wordWrap;
			fontSize = other.fontSize;
		}

		internal GUIStyle(string name, int pad, int border, bool wordWrap, TextAnchor alignment) : this()
		{
			this.name = name;
			padding = new RectOffset(pad, pad, pad, pad);
			this.border = new RectOffset(border, border, border, border);
			this.wordWrap = wordWrap;
			this.alignment = alignment;
		}

		public string name { get; set; }
		public GUIStyleState normal { get; set; }
		public GUIStyleState onNormal { get; set; }
		public GUIStyleState active { get; set; }
		public GUIStyleState onHover { get; set; }
		public GUIStyleState onActive { get; set; }
		public RectOffset margin { get; set; }
		public RectOffset border { get; set; }
		public RectOffset padding { get; set; }
		public TextAnchor alignment { get; set; }
		public ImagePosition imagePosition { get; set; }
		public bool wordWrap { get; set; }
		public int fontSize { get; set; }

		/// <summary>Draws the content in the rect: in the Repaint event the control is recorded.</summary>
		public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
		{
			// The hover, active, on and keyboard-focus flags are ignored here, whereas Unity uses
			// them to choose which style state (normal, active, onNormal and so on) it draws.
			if (Event.current != null && Event.current.type == EventType.Repaint)
				GuiState.Record("Draw", GuiState.ToScreen(position), GuiState.TextOf(content), null);
		}

		/// <summary>Where the caret before the character at cursorStringIndex is drawn.</summary>
		public Vector2 GetCursorPixelPosition(Rect position, GUIContent content, int cursorStringIndex)
		{
			string text = content.text ?? string.Empty;
			int index = Mathf.Clamp(cursorStringIndex, 0, text.Length);
			int lineStart = index == 0 ? 0 : text.LastIndexOf('\n', index - 1) + 1;
			int line = 0;
			for (int i = 0; i < lineStart; i++) if (text[i] == '\n') line++;
			// Unlike Unity, which lays the text out with its alignment, wrapping and image, this
			// places the caret as if the text were unwrapped and aligned top left.
			return new Vector2(position.x + padding.left + (index - lineStart) * CharWidth, position.y + padding.top + line * LineHeight);
		}

		/// <summary>The caret index nearest to a point (a click in a text field).</summary>
		internal int GetCursorStringIndex(Rect position, GUIContent content, Vector2 point)
		{
			string text = content.text ?? string.Empty;
			int line = Math.Max(0, (int)((point.y - position.y - padding.top) / LineHeight));
			int start = 0;
			for (int l = 0; l < line; l++)
			{
				int nl = text.IndexOf('\n', start);
				if (nl < 0) return text.Length;
				start = nl + 1;
			}
			int end = text.IndexOf('\n', start);
			if (end < 0) end = text.Length;
			int column = (int)Math.Round((point.x - position.x - padding.left) / CharWidth);
			return start + Mathf.Clamp(column, 0, end - start);
		}

		internal float CharWidth { get { return (fontSize > 0 ? fontSize : DefaultFontSize) * 0.5f; } }
		internal float LineHeight { get { return Mathf.Ceil((fontSize > 0 ? fontSize : DefaultFontSize) * 1.2f); } }

		/// <summary>The content's natural size: its text (wrapped to width when wordWrap is set and a width is given) or its image, plus padding.</summary>
		internal Vector2 CalcSize(GUIContent content, float width)
		{
			float w = 0f, h = 0f;
			string text = content.text ?? string.Empty;
			if (content.image != null && imagePosition != ImagePosition.TextOnly)
			{
				w = content.image.width;
				h = content.image.height;
			}
			if (text.Length > 0 && imagePosition != ImagePosition.ImageOnly)
			{
				bool wrap = width > 0f && wordWrap;
				int perLine = wrap ? Math.Max(1, (int)((width - padding.horizontal) / CharWidth)) : 0;
				int lines = 0, longest = 0;
				foreach (string part in text.Split('\n'))
				{
					lines += !wrap || part.Length == 0 ? 1 : (part.Length + perLine - 1) / perLine;
					longest = Math.Max(longest, wrap ? Math.Min(part.Length, perLine) : part.Length);
				}
				w = Math.Max(w, longest * CharWidth);
				h = Math.Max(h, lines * LineHeight);
			}
			return new Vector2(w + padding.horizontal, h + padding.vertical);
		}
	}

	public class GUISkin : ScriptableObject
	{
		public GUISkin()
		{
			box = new GUIStyle("box", 4, 6, false, TextAnchor.UpperCenter);
			button = new GUIStyle("button", 4, 6, false, TextAnchor.MiddleCenter);
			label = new GUIStyle("label", 3, 0, true, TextAnchor.UpperLeft);
			textField = new GUIStyle("textfield", 3, 3, false, TextAnchor.UpperLeft);
			textArea = new GUIStyle("textarea", 3, 3, true, TextAnchor.UpperLeft);
		}

		public Font font { get; set; }
		public GUIStyle box { get; set; }
		public GUIStyle button { get; set; }
		public GUIStyle label { get; set; }
		public GUIStyle textField { get; set; }
		public GUIStyle textArea { get; set; }
	}
}
