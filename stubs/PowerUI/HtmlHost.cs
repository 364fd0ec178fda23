// Stand-in for PowerUI, host side: what the player and the tests use in place of a mouse and a
// keyboard over the HTML UIs, and to read what they show.
using System;
using System.Collections.Generic;
using System.Text;
using AngleSharp.Dom;
using PowerUI.Css;
using UnityEngine;

namespace PowerUI
{
	public static class HtmlHost
	{
		/// <summary>The live documents: the screen UI's, then those of the WorldUIs whose GameObject is alive and active, newest first.</summary>
		public static IEnumerable<Document> Documents
		{
			get
			{
				if (UI.HasScreenDocument) yield return UI.document;
				List<WorldUI> live = UI.LiveWorldUIs();
				for (int i = live.Count - 1; i >= 0; i--)
					if (live[i].gameObject.activeInHierarchy) yield return live[i].document;
			}
		}

		/// <summary>
		/// Clicks the first displayed element that matches the CSS selector in the live documents,
		/// where the mouse lies on it, else at its top left corner: a press, then a release, then a
		/// click, each sent to the nearest element (the clicked one or an ancestor) that has a
		/// handler for it. An input or textarea clicked gets the focus. False when nothing displayed
		/// matches.
		/// </summary>
		public static bool Click(string cssSelector)
		{
			foreach (Document doc in Documents)
			{
				foreach (IElement match in doc.html.QuerySelectorAll(cssSelector))
				{
					Element element = Element.For(match);
					if (!Displayed(element)) continue;
					ComputedStyle box = element.computedStyle;
					Vector2 at = MouseOn(doc);
					bool on = at.x >= box.OffsetLeft && at.x < box.OffsetLeft + box.PixelWidth && at.y >= box.OffsetTop && at.y < box.OffsetTop + box.PixelHeight;
					Press(element, on ? new UIEvent((int)at.x, (int)at.y, true) : new UIEvent(box.OffsetLeft, box.OffsetTop, true));
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Where the mouse lies on a document, in its pixels from the top left: on the screen UI, the
		/// screen point; on a WorldUI, where the ray of PowerUI's input camera through the mouse meets
		/// the UI's plane (x right, y up from its GameObject, which stands at its origin). NaN when
		/// there is no such point.
		/// </summary>
		static Vector2 MouseOn(Document doc)
		{
			Vector3 mouse = UnityEngine.Input.mousePosition;
			WorldUI ui = doc.worldUI;
			if (ui == null) return new Vector2(mouse.x, Screen.height - mouse.y);
			if (Input.CameraFor3DInput == null) return new Vector2(float.NaN, float.NaN);
			float enter;
			Ray ray = Input.CameraFor3DInput.ScreenPointToRay(mouse);
			if (!new Plane(ui.transform.forward, ui.transform.position).Raycast(ray, out enter)) return new Vector2(float.NaN, float.NaN);
			Vector3 local = ui.transform.InverseTransformPoint(ray.GetPoint(enter));
			return new Vector2(ui.originX * ui.width + local.x * ui.pixelsPerUnitX, (1f - ui.originY) * ui.height - local.y * ui.pixelsPerUnitY);
		}

		/// <summary>Typed text goes to the focused input or textarea's value; '\b' removes the last character.</summary>
		public static void Type(string text)
		{
			Element focused = Input.focused;
			if (focused == null || (focused.tagName != "input" && focused.tagName != "textarea")) return;
			StringBuilder value = new StringBuilder(focused.value ?? string.Empty);
			foreach (char c in text)
			{
				if (c != '\b') value.Append(c);
				else if (value.Length > 0) value.Length--;
			}
			focused.value = value.ToString();
		}

		/// <summary>The displayed text of the live documents: a line per block element, input values in brackets.</summary>
		public static string VisibleText()
		{
			List<string> lines = new List<string>();
			StringBuilder line = new StringBuilder();
			foreach (Document doc in Documents)
			{
				Walk(doc.body, line, lines);
				Flush(line, lines);
			}
			return string.Join("\n", lines);
		}

		static void Walk(Element e, StringBuilder line, List<string> lines)
		{
			if (e.IsText)
			{
				string raw = e.textContent;
				if (raw.Trim().Length == 0) return;
				if (char.IsWhiteSpace(raw[0])) line.Append(' ');
				line.Append(raw.Trim());
				if (char.IsWhiteSpace(raw[raw.Length - 1])) line.Append(' ');
				return;
			}
			string tag = e.tagName;
			if (ComputedStyle.Hidden(e)) return;
			if (tag == "br") { Flush(line, lines); return; }
			if (tag == "input" || tag == "textarea")
			{
				line.Append(line.Length == 0 ? "[" : " [").Append(e.value).Append("] ");
				return;
			}
			bool block = !ComputedStyle.InlineLevel(e);
			if (block) Flush(line, lines);
			foreach (Element child in e.childNodes) Walk(child, line, lines);
			if (block) Flush(line, lines);
			else if (e.style.Get("display") == "inline-block") line.Append(' ');
		}

		static void Flush(StringBuilder line, List<string> lines)
		{
			string text = string.Join(" ", line.ToString().Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries));
			if (text.Length > 0) lines.Add(text);
			line.Length = 0;
		}

		/// <summary>Neither it nor an ancestor has display:none.</summary>
		static bool Displayed(Element e)
		{
			for (; e != null; e = e.parentNode)
				if (ComputedStyle.Hidden(e)) return false;
			return true;
		}

		/// <summary>A press, a release and a click on the element, as PowerUI sends them.</summary>
		internal static void Press(Element element, UIEvent uiEvent)
		{
			string tag = element.tagName;
			if (tag == "input" || tag == "textarea") element.Focus();
			else Input.focused = null;
			Document doc = element.document;
			uiEvent.worldUI = doc == null ? null : doc.worldUI;
			uiEvent.heldDown = true;
			Send(element, uiEvent, e => e.OnMouseDown);
			uiEvent.heldDown = false;
			Send(element, uiEvent, e => e.OnMouseUp);
			Send(element, uiEvent, e => e.OnClick);
		}

		/// <summary>Runs the handler of the nearest element that has one, with it as the target; an exception is logged, as the engine does.</summary>
		static void Send(Element from, UIEvent uiEvent, Func<Element, EventHandler> handlerOf)
		{
			for (Element e = from; e != null; e = e.parentNode)
			{
				EventHandler handler = handlerOf(e);
				if (handler == null) continue;
				uiEvent.target = e;
				try { handler(uiEvent); }
				catch (Exception ex) { EngineHost.LogException(ex); }
				return;
			}
		}
	}
}
