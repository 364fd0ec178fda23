// Stand-in for PowerUI: the HTML document and its elements. The DOM is AngleSharp's: innerHTML is
// parsed by its HTML parser and every query goes to its tree. Each DOM node (element or text) maps
// to one Element object for its whole life, so elements compare with == and can be kept in fields.
// Whitespace-only text nodes and comments are dropped as markup is parsed, as PowerUI does, so
// childNodes[0] of "<div>\n  <div id=a>" is the inner div.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using AngleSharp.Html.Parser;
using PowerUI.Css;
using UnityEngine;

namespace PowerUI
{
	public class Document
	{
		static readonly ConditionalWeakTable<IDocument, Document> documents = new ConditionalWeakTable<IDocument, Document>();

		internal readonly IHtmlDocument html;
		/// <summary>The WorldUI showing this document; null for the screen UI's document.</summary>
		internal readonly WorldUI worldUI;

		internal Document(WorldUI worldUI)
		{
			this.worldUI = worldUI;
			html = new HtmlParser().ParseDocument(string.Empty);
			documents.Add(html, this);
		}

		internal static Document For(IDocument doc)
		{
			Document d;
			return doc != null && documents.TryGetValue(doc, out d) ? d : null;
		}

		/// <summary>The document's size in pixels: the WorldUI's dimensions, or the screen.</summary>
		internal int Width { get { return worldUI != null ? worldUI.width : Screen.width; } }
		internal int Height { get { return worldUI != null ? worldUI.height : Screen.height; } }

		public Element body { get { return Element.For(html.Body); } }

		/// <summary>The text of the first title element, wherever the markup put it.</summary>
		public string title
		{
			get
			{
				IElement t = html.QuerySelector("title");
				return t == null ? string.Empty : t.TextContent.Trim();
			}
		}

		/// <summary>Setting it replaces the whole page; head tags in the markup land in the body.</summary>
		public string innerHTML
		{
			get { return html.DocumentElement.InnerHtml; }
			set { body.innerHTML = value; }
		}

		public Element getElementById(string id) { return Element.For(html.GetElementById(id)); }
		public List<Element> getElementsByTagName(string tag) { return Element.List(html.GetElementsByTagName(tag)); }
		public List<Element> getElementsByClassName(string name) { return Element.List(html.GetElementsByClassName(name)); }
	}

	public class Element
	{
		static readonly ConditionalWeakTable<INode, Element> elements = new ConditionalWeakTable<INode, Element>();

		internal readonly INode node;
		readonly ElementStyle elementStyle;
		int scrollX, scrollY;

		/// <summary>Handlers of a press, a release and a click; see HtmlHost for how they are sent.</summary>
		public EventHandler OnMouseDown;
		public EventHandler OnMouseUp;
		public EventHandler OnClick;

		Element(INode node)
		{
			this.node = node;
			elementStyle = new ElementStyle(this);
		}

		internal static Element For(INode node)
		{
			if (node == null) return null;
			return elements.GetValue(node, n => new Element(n));
		}

		internal static List<Element> List(IEnumerable<INode> nodes)
		{
			List<Element> list = new List<Element>();
			foreach (INode n in nodes) list.Add(For(n));
			return list;
		}

		IElement Tag { get { return node as IElement; } }
		internal Document document { get { return Document.For(node.Owner); } }
		internal bool IsText { get { return node.NodeType == NodeType.Text; } }

		/// <summary>An attribute, or null when the element doesn't have it; setting null removes it.</summary>
		public string this[string attribute]
		{
			get { return Tag == null ? null : Tag.GetAttribute(attribute); }
			set
			{
				if (Tag == null) return;
				if (value == null) Tag.RemoveAttribute(attribute);
				else Tag.SetAttribute(attribute, value);
			}
		}

		public string id { get { return this["id"]; } set { this["id"] = value; } }
		public string className { get { return this["class"]; } set { this["class"] = value; } }
		/// <summary>The lower-case tag name; "#text" for a text node.</summary>
		public string tagName { get { return Tag == null ? "#text" : Tag.LocalName; } }

		public ElementStyle style { get { return elementStyle; } }
		public ComputedStyle computedStyle { get { return elementStyle.Computed; } }

		public string innerHTML
		{
			get { return Tag == null ? node.TextContent : Tag.InnerHtml; }
			set
			{
				if (Tag == null) { node.TextContent = value ?? string.Empty; return; }
				Tag.InnerHtml = value ?? string.Empty;
				Clean(Tag);
			}
		}

		public string textContent
		{
			get { return node.TextContent; }
			set { node.TextContent = value ?? string.Empty; }
		}

		/// <summary>What an input or textarea holds: an input's value attribute ("" when it has none), a textarea's text.</summary>
		public string value
		{
			get
			{
				if (tagName == "textarea") return node.TextContent;
				if (tagName == "input") return this["value"] ?? string.Empty;
				return this["value"];
			}
			set
			{
				if (tagName == "textarea") node.TextContent = value ?? string.Empty;
				else this["value"] = value;
			}
		}

		public bool @checked
		{
			get { return this["checked"] != null; }
			set { this["checked"] = value ? "checked" : null; }
		}

		/// <summary>Child elements and text nodes.</summary>
		public List<Element> childNodes
		{
			get
			{
				List<Element> list = new List<Element>();
				foreach (INode n in node.ChildNodes)
					if (n.NodeType == NodeType.Element || n.NodeType == NodeType.Text) list.Add(For(n));
				return list;
			}
		}

		/// <summary>Child elements only.</summary>
		public List<Element> children { get { return Tag == null ? new List<Element>() : List(Tag.Children); } }
		public int childElementCount { get { return Tag == null ? 0 : Tag.ChildElementCount; } }

		/// <summary>The parent element; null at the top of the tree or once removed.</summary>
		public Element parentNode { get { return For(node.ParentElement); } }

		public Element firstChild
		{
			get
			{
				List<Element> nodes = childNodes;
				return nodes.Count == 0 ? null : nodes[0];
			}
		}


		public Element removeChild(Element child)
		{
			node.RemoveChild(child.node);
			return child;
		}


		/// <summary>Descendant elements with this tag, in document order.</summary>
		public List<Element> getElementsByTagName(string tag)
		{
			return Tag == null ? new List<Element>() : List(Tag.GetElementsByTagName(tag));
		}

		/// <summary>The first descendant element whose attribute has this value.</summary>
		public Element getElementByAttribute(string attribute, string value)
		{
			if (Tag == null) return null;
			foreach (IElement e in Tag.QuerySelectorAll("*"))
				if (e.GetAttribute(attribute) == value) return For(e);
			return null;
		}

		/// <summary>Typed text (HtmlHost.Type) goes to the focused input or textarea.</summary>
		public void Focus() { Input.focused = this; }

		public int scrollLeft { get { return scrollX; } set { scrollX = value; } }
		public int scrollTop { get { return scrollY; } set { scrollY = value; } }

		/// <summary>Scrolls the content to this offset; scrollTo(0) goes back to the start.</summary>
		public void scrollTo(int x, int y = 0)
		{
			scrollX = x;
			scrollY = y;
		}

		public void scrollBy(int x, int y)
		{
			scrollX += x;
			scrollY += y;
		}

		/// <summary>Language variables (&amp;name;) are not substituted here, so there is nothing to resolve again.</summary>
		public void ResetAllVariables() { }

		public override string ToString() { return Tag == null ? node.TextContent : Tag.OuterHtml; }

		/// <summary>Drops comments and whitespace-only text (outside pre and textarea) from freshly parsed markup.</summary>
		internal static void Clean(INode parent)
		{
			string tag = parent is IElement ? ((IElement)parent).LocalName : string.Empty;
			if (tag == "pre" || tag == "textarea" || tag == "script" || tag == "style") return;
			foreach (INode n in new List<INode>(parent.ChildNodes))
			{
				if (n.NodeType == NodeType.Comment || (n.NodeType == NodeType.Text && n.TextContent.Trim().Length == 0))
					parent.RemoveChild(n);
				else if (n.NodeType == NodeType.Element)
					Clean(n);
			}
		}
	}
}
