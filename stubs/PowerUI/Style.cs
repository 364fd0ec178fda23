// Stand-in for PowerUI: an element's style (the values set on it, kept in its style attribute, so
// e.style.fontSize reads "20px" from style="font-size:20px" and innerHTML shows what was set) and
// its computed sizes. There is no layout engine: sizes come from the element's own style values
// and its children, by these plain rules:
// - font size: its own font-size (px, pt, em, %), else its parent's, else 16px;
// - width: an explicit width (px, em, % of the parent); else a block takes its parent's width (the
//   body takes the document's), and an inline element (span, img, input, display:inline or
//   inline-block, text) is as wide as its content; text is 0.5 em a character;
// - ContentWidth is the sum of its children's widths, as if they stood in a row (as the
//   horizontal scrollers need), and an element's ParentOffsetLeft is the sum of the widths of the
//   siblings before it, unless it has an explicit left;
// - height: an explicit height, else its content's: inline children share a line (the tallest
//   counts), each block child takes its own, a text line is 1.2 em (text wraps at its parent's
//   width when that width doesn't come from the content);
// - display:none (and title, style, script) take no room;
// - only the style attribute counts: style sheets and classes are not applied.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using AngleSharp.Dom;

namespace PowerUI.Css
{
	public class ElementStyle
	{
		readonly Element element;
		readonly ComputedStyle computed;
		Dictionary<string, string> values = new Dictionary<string, string>();
		string parsedFrom = string.Empty;

		internal ElementStyle(Element element)
		{
			this.element = element;
			computed = new ComputedStyle(element);
		}

		public ComputedStyle Computed { get { return computed; } }

		public string fontSize { get { return Get("font-size"); } set { Set("font-size", value); } }
		public string padding { get { return Get("padding"); } set { Set("padding", value); } }
		public string width { get { return Get("width"); } set { Set("width", value); } }
		public string height { get { return Get("height"); } set { Set("height", value); } }
		public string left { get { return Get("left"); } set { Set("left", value); } }
		public string top { get { return Get("top"); } set { Set("top", value); } }
		public string display { get { return Get("display"); } set { Set("display", value); } }
		public string color { get { return Get("color"); } set { Set("color", value); } }
		public string backgroundColor { get { return Get("background-color"); } set { Set("background-color", value); } }
		public string borderWidth { get { return Get("border-width"); } set { Set("border-width", value); } }
		public string wordSpacing { get { return Get("word-spacing"); } set { Set("word-spacing", value); } }

		/// <summary>The image path, with any url(...) around it taken off.</summary>
		public string backgroundImage
		{
			get
			{
				string v = Get("background-image");
				if (v == null || !v.StartsWith("url(", StringComparison.OrdinalIgnoreCase) || !v.EndsWith(")")) return v;
				return v.Substring(4, v.Length - 5).Trim().Trim('"', '\'');
			}
			set { Set("background-image", value); }
		}

		/// <summary>border-color, or the colour given in the border shorthand.</summary>
		public string borderColor
		{
			get
			{
				string v = Get("border-color");
				if (v != null) return v;
				string border = Get("border");
				if (border == null) return null;
				foreach (string part in border.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
					if (part.StartsWith("#") || part.StartsWith("rgb", StringComparison.OrdinalIgnoreCase)) return part;
				return null;
			}
			set { Set("border-color", value); }
		}

		/// <summary>The value of a CSS property, or null when it isn't set.</summary>
		internal string Get(string property)
		{
			string v;
			return Values().TryGetValue(property, out v) ? v : null;
		}

		internal void Set(string property, string value)
		{
			Dictionary<string, string> map = Values();
			if (property == "padding" || property == "border")
				foreach (string key in new List<string>(map.Keys))
					if (key.StartsWith(property + "-")) map.Remove(key);
			if (string.IsNullOrEmpty(value) || value.Trim().Length == 0) map.Remove(property);
			else map[property] = value.Trim();
			IElement tag = element.node as IElement;
			if (tag == null) return;
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, string> p in map)
				text.Append(text.Length == 0 ? string.Empty : " ").Append(p.Key).Append(':').Append(p.Value).Append(';');
			parsedFrom = text.ToString();
			if (parsedFrom.Length == 0) tag.RemoveAttribute("style");
			else tag.SetAttribute("style", parsedFrom);
		}

		/// <summary>The declarations of the style attribute, parsed again whenever the attribute changed.</summary>
		Dictionary<string, string> Values()
		{
			IElement tag = element.node as IElement;
			if (tag == null) return values;
			string raw = tag.GetAttribute("style") ?? string.Empty;
			if (raw == parsedFrom) return values;
			values = new Dictionary<string, string>();
			foreach (string declaration in raw.Split(';'))
			{
				int colon = declaration.IndexOf(':');
				if (colon <= 0) continue;
				string name = declaration.Substring(0, colon).Trim().ToLowerInvariant();
				string value = declaration.Substring(colon + 1).Trim();
				if (value.Length > 0) values[name] = value;
			}
			parsedFrom = raw;
			return values;
		}
	}

	/// <summary>Sizes and offsets in pixels, computed on each read by the rules at the top of this file.</summary>
	public class ComputedStyle
	{
		static readonly HashSet<string> inlineTags = new HashSet<string>
		{
			"#text", "span", "a", "b", "i", "u", "em", "strong", "font", "small", "big", "sub", "sup",
			"img", "input", "textarea", "select", "button", "label", "br"
		};

		readonly Element element;

		internal ComputedStyle(Element element) { this.element = element; }

		public int PixelWidth { get { return Round(OuterWidth(element)); } }
		public int PixelHeight { get { return Round(OuterHeight(element)); } }
		public int PaddedWidth { get { return Hidden(element) ? 0 : Round(InnerWidth(element) + Pad(element, "left") + Pad(element, "right")); } }
		public int PaddedHeight { get { return Hidden(element) ? 0 : Round(InnerHeight(element) + Pad(element, "top") + Pad(element, "bottom")); } }
		public int ContentWidth { get { return Round(ContentW(element)); } }
		public int ContentHeight { get { return Round(ContentH(element)); } }
		public int PaddingLeft { get { return Round(Pad(element, "left")); } }
		public int PaddingRight { get { return Round(Pad(element, "right")); } }
		public int PaddingTop { get { return Round(Pad(element, "top")); } }
		public int PaddingBottom { get { return Round(Pad(element, "bottom")); } }
		public int ScrollLeft { get { return element.scrollLeft; } }
		public int ScrollTop { get { return element.scrollTop; } }
		/// <summary>Offset from the parent's top left corner.</summary>
		public int ParentOffsetLeft { get { return Round(OffsetX(element)); } }
		/// <summary>Offset from the document's top left corner.</summary>
		public int OffsetLeft { get { return Round(AbsoluteX(element)); } }
		public int OffsetTop { get { return Round(AbsoluteY(element)); } }

		static int Round(float v) { return (int)Math.Round(v); }

		static readonly HashSet<string> neverShown = new HashSet<string> { "head", "title", "style", "script", "meta", "link" };

		/// <summary>display:none, or a tag that is never shown (title, style, script...).</summary>
		internal static bool Hidden(Element e) { return e.style.Get("display") == "none" || neverShown.Contains(e.tagName); }

		internal static bool InlineLevel(Element e)
		{
			string display = e.style.Get("display");
			if (display != null && display != "none") return display.StartsWith("inline");
			return inlineTags.Contains(e.tagName);
		}

		static bool IsRoot(Element e)
		{
			string tag = e.tagName;
			return e.parentNode == null || tag == "body" || tag == "html";
		}

		static int DocWidth(Element e) { Document d = e.document; return d == null ? 0 : d.Width; }
		static int DocHeight(Element e) { Document d = e.document; return d == null ? 0 : d.Height; }

		/// <summary>A length in pixels ("12px", "1.5em", "10%", "9pt", "12"), or NaN when it isn't one (auto).</summary>
		static float Length(string value, float percentOf, float em)
		{
			if (value == null) return float.NaN;
			string v = value.Trim().ToLowerInvariant();
			float factor = 1f;
			if (v.EndsWith("px")) v = v.Substring(0, v.Length - 2);
			else if (v.EndsWith("%")) { v = v.Substring(0, v.Length - 1); factor = percentOf / 100f; }
			else if (v.EndsWith("em")) { v = v.Substring(0, v.Length - 2); factor = em; }
			else if (v.EndsWith("pt")) { v = v.Substring(0, v.Length - 2); factor = 4f / 3f; }
			float n;
			if (!float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out n)) return float.NaN;
			return n * factor;
		}

		static bool IsPercent(string value) { return value != null && value.Trim().EndsWith("%"); }

		static float FontSize(Element e)
		{
			Element parent = e.parentNode;
			float inherited = parent == null ? 16f : FontSize(parent);
			float own = Length(e.style.Get("font-size"), inherited, inherited);
			return float.IsNaN(own) ? inherited : own;
		}

		static float Pad(Element e, string side)
		{
			if (e.IsText) return 0f;
			string v = e.style.Get("padding-" + side);
			if (v == null)
			{
				string all = e.style.Get("padding");
				if (all == null) return 0f;
				string[] parts = all.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				int index = side == "top" ? 0 : side == "right" ? 1 : side == "bottom" ? 2 : 3;
				if (parts.Length == 1) index = 0;
				else if (parts.Length == 2) index %= 2;
				else if (parts.Length == 3 && index == 3) index = 1;
				v = parts[index];
			}
			float px = Length(v, DocWidth(e), FontSize(e));
			return float.IsNaN(px) ? 0f : px;
		}

		static float Border(Element e)
		{
			if (e.IsText) return 0f;
			string v = e.style.Get("border-width");
			if (v == null)
			{
				string border = e.style.Get("border");
				if (border == null) return 0f;
				foreach (string part in border.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
					if (part.EndsWith("px")) { v = part; break; }
			}
			if (v == null) return 0f;
			float px = Length(v.Split(' ')[0], 0f, FontSize(e));
			return float.IsNaN(px) ? 0f : px;
		}

		// Width

		/// <summary>True when the element's width comes from its content (it shrinks to fit).</summary>
		static bool WidthFromContent(Element e)
		{
			if (e.IsText) return true;
			string w = e.style.Get("width");
			float px = Length(w, 0f, FontSize(e));
			if (!float.IsNaN(px) && !IsPercent(w)) return false;
			if (IsRoot(e)) return false;
			if (float.IsNaN(px) && InlineLevel(e)) return true;
			return WidthFromContent(e.parentNode);
		}

		static float InnerWidth(Element e)
		{
			if (WidthFromContent(e)) return ContentW(e);
			string w = e.style.Get("width");
			if (IsRoot(e) && w == null) return DocWidth(e);
			// A fixed width needs no parent: a parent sized by its content would come back here.
			float own = Length(w, 0f, FontSize(e));
			if (!float.IsNaN(own) && !IsPercent(w)) return own;
			float parent = IsRoot(e) ? DocWidth(e) : InnerWidth(e.parentNode);
			float px = Length(w, parent, FontSize(e));
			return float.IsNaN(px) ? parent : px;
		}

		static float OuterWidth(Element e)
		{
			if (Hidden(e)) return 0f;
			return InnerWidth(e) + Pad(e, "left") + Pad(e, "right") + 2f * Border(e);
		}

		static float TextWidth(Element e)
		{
			string text = string.Join(" ", e.node.TextContent.Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries));
			return text.Length * FontSize(e) * 0.5f;
		}

		/// <summary>Width a text wraps at: its parent's, unless that comes from the content.</summary>
		static float WrapWidth(Element text)
		{
			Element parent = text.parentNode;
			if (parent == null || WidthFromContent(parent)) return float.PositiveInfinity;
			float w = InnerWidth(parent);
			return w > 0f ? w : float.PositiveInfinity;
		}

		static float ContentW(Element e)
		{
			if (e.IsText) return Math.Min(TextWidth(e), WrapWidth(e));
			string tag = e.tagName;
			if (tag == "input" || tag == "textarea" || tag == "select") return FontSize(e) * 10f;
			float sum = 0f;
			foreach (Element child in e.childNodes) sum += OuterWidth(child);
			return sum;
		}

		static float OffsetX(Element e)
		{
			Element parent = e.parentNode;
			if (parent == null) return 0f;
			float left = Length(e.style.Get("left"), InnerWidth(parent), FontSize(e));
			if (!float.IsNaN(left)) return left;
			float x = Pad(parent, "left");
			foreach (Element sibling in parent.childNodes)
			{
				if (sibling == e) break;
				x += OuterWidth(sibling);
			}
			return x;
		}

		static float AbsoluteX(Element e)
		{
			Element parent = e.parentNode;
			return parent == null ? OffsetX(e) : AbsoluteX(parent) + OffsetX(e);
		}

		// Height

		static bool HeightFromContent(Element e)
		{
			if (e.IsText) return true;
			if (IsRoot(e)) return false;
			string h = e.style.Get("height");
			float px = Length(h, 0f, FontSize(e));
			if (float.IsNaN(px)) return true;
			return IsPercent(h) && HeightFromContent(e.parentNode);
		}

		static float InnerHeight(Element e)
		{
			if (HeightFromContent(e)) return ContentH(e);
			string h = e.style.Get("height");
			if (IsRoot(e) && h == null) return DocHeight(e);
			// A fixed height needs no parent: a parent sized by its content would come back here.
			float own = Length(h, 0f, FontSize(e));
			if (!float.IsNaN(own) && !IsPercent(h)) return own;
			float parent = IsRoot(e) ? DocHeight(e) : InnerHeight(e.parentNode);
			float px = Length(h, parent, FontSize(e));
			return float.IsNaN(px) ? parent : px;
		}

		static float OuterHeight(Element e)
		{
			if (Hidden(e)) return 0f;
			return InnerHeight(e) + Pad(e, "top") + Pad(e, "bottom") + 2f * Border(e);
		}

		static float ContentH(Element e)
		{
			float line = FontSize(e) * 1.2f;
			if (e.IsText)
			{
				float wrap = WrapWidth(e);
				float lines = float.IsInfinity(wrap) ? 1f : Math.Max(1f, (float)Math.Ceiling(TextWidth(e) / wrap));
				return lines * line;
			}
			string tag = e.tagName;
			if (tag == "input" || tag == "select") return line;
			if (tag == "textarea") return line * 3f;
			return LinesHeight(e.childNodes, null);
		}

		/// <summary>Height of the lines the children make, up to (not including) the line that stop starts.</summary>
		static float LinesHeight(List<Element> children, Element stop)
		{
			float total = 0f, run = 0f;
			foreach (Element child in children)
			{
				if (child == stop)
				{
					if (!InlineLevel(child)) total += run;
					return total;
				}
				if (Hidden(child)) continue;
				if (InlineLevel(child) && child.tagName != "br")
				{
					run = Math.Max(run, OuterHeight(child));
					continue;
				}
				total += run;
				run = 0f;
				if (child.tagName != "br") total += OuterHeight(child);
			}
			return total + run;
		}

		static float OffsetY(Element e)
		{
			Element parent = e.parentNode;
			if (parent == null) return 0f;
			float top = Length(e.style.Get("top"), InnerHeight(parent), FontSize(e));
			if (!float.IsNaN(top)) return top;
			return Pad(parent, "top") + LinesHeight(parent.childNodes, e);
		}

		static float AbsoluteY(Element e)
		{
			Element parent = e.parentNode;
			return parent == null ? OffsetY(e) : AbsoluteY(parent) + OffsetY(e);
		}
	}
}
