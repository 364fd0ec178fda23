// Stand-in for the engine (UnityEngine): the immediate-mode GUI's events, control state and the text
// editor behind TextField/TextArea (caret, selection, editing keys, copy and paste through a
// process-wide clipboard).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, Repaint = 7, Layout = 8, Used = 12 }

	public class Event
	{
		/// <summary>The event being handled, during OnGUI; null outside it.</summary>
		public static Event current { get; internal set; }

		public EventType type { get; internal set; }
		/// <summary>The pointer in the coordinates of the current GUI group (origin top left).</summary>
		public Vector2 mousePosition { get { return screenMouse - GuiState.Origin; } }
		public KeyCode keyCode { get; internal set; }
		public char character { get; internal set; }

		internal int button;
		internal Vector2 screenMouse;

		/// <summary>A control took the event: the others of this pass see it as Used.</summary>
		internal void Use() { type = EventType.Used; }
	}

	public static class GUIUtility
	{
		static readonly Dictionary<int, object> states = new Dictionary<int, object>();

		/// <summary>The id of the control with keyboard focus (0: none).</summary>
		public static int keyboardControl { get; set; }
		/// <summary>The control the mouse was pressed in, until the button is released.</summary>
		internal static int hotControl;
		internal static string systemCopyBuffer = string.Empty;

		/// <summary>The state object of a control (the TextEditor of a text field), made on first use.</summary>
		public static object GetStateObject(Type t, int controlID)
		{
			object o;
			if (!states.TryGetValue(controlID, out o) || !t.IsInstanceOfType(o))
			{
				o = Activator.CreateInstance(t);
				states[controlID] = o;
			}
			return o;
		}

		internal static void Forget(Predicate<int> which)
		{
			foreach (int id in new List<int>(states.Keys)) if (which(id)) states.Remove(id);
			if (which(keyboardControl)) keyboardControl = 0;
			if (which(hotControl)) hotControl = 0;
		}

		internal static void ResetState()
		{
			states.Clear();
			keyboardControl = 0;
			hotControl = 0;
			systemCopyBuffer = string.Empty;
		}
	}

	public class TextEditor
	{
		public GUIContent content = new GUIContent();
		/// <summary>The rect of the text field, in the coordinates it was drawn in.</summary>
		public Rect position;
		/// <summary>The caret index; selectPos is the other end of the selection.</summary>
		public int pos;
		public int selectPos;
		public Vector2 scrollOffset;

		int Length { get { return content.text == null ? 0 : content.text.Length; } }
		int SelStart { get { return Math.Min(pos, selectPos); } }
		int SelEnd { get { return Math.Max(pos, selectPos); } }

		/// <summary>Collapses a selection to its left end, or moves the caret one character left.</summary>
		public void MoveLeft()
		{
			Clamp();
			if (pos != selectPos) pos = SelStart;
			else if (pos > 0) pos--;
			selectPos = pos;
		}

		/// <summary>Collapses a selection to its right end, or moves the caret one character right.</summary>
		public void MoveRight()
		{
			Clamp();
			if (pos != selectPos) pos = SelEnd;
			else if (pos < Length) pos++;
			selectPos = pos;
		}

		public void SelectAll()
		{
			selectPos = 0;
			pos = Length;
		}

		/// <summary>Puts the selected text on the clipboard.</summary>
		public void Copy()
		{
			Clamp();
			if (pos != selectPos) GUIUtility.systemCopyBuffer = content.text.Substring(SelStart, SelEnd - SelStart);
		}

		/// <summary>Replaces the selection with the clipboard's text; false when the clipboard is empty.</summary>
		public bool Paste()
		{
			string clip = GUIUtility.systemCopyBuffer;
			if (string.IsNullOrEmpty(clip)) return false;
			Insert(clip);
			return true;
		}

		// The text field's side

		internal void Clamp()
		{
			pos = Mathf.Clamp(pos, 0, Length);
			selectPos = Mathf.Clamp(selectPos, 0, Length);
		}

		/// <summary>The field's current text, as the script passed it in.</summary>
		internal void Sync(string text)
		{
			content.text = text;
			Clamp();
		}

		internal void Insert(string s)
		{
			Clamp();
			string text = content.text ?? string.Empty;
			int a = SelStart;
			content.text = text.Substring(0, a) + s + text.Substring(SelEnd);
			pos = selectPos = a + s.Length;
		}

		void Erase(int from, int to)
		{
			content.text = content.text.Substring(0, from) + content.text.Substring(to);
			pos = selectPos = from;
		}

		/// <summary>One KeyDown of the focused field; returns whether the field took it.</summary>
		internal bool HandleKey(KeyCode key, char c, bool multiline)
		{
			Clamp();
			switch (key)
			{
				case KeyCode.Backspace:
					if (pos != selectPos) Erase(SelStart, SelEnd);
					else if (pos > 0) Erase(pos - 1, pos);
					return true;
				case KeyCode.Delete:
					if (pos != selectPos) Erase(SelStart, SelEnd);
					else if (pos < Length) Erase(pos, pos + 1);
					return true;
				case KeyCode.LeftArrow: MoveLeft(); return true;
				case KeyCode.RightArrow: MoveRight(); return true;
				case KeyCode.Home: pos = selectPos = 0; return true;
				case KeyCode.End: pos = selectPos = Length; return true;
			}
			if (c == '\n')
			{
				if (!multiline) return false;
				Insert("\n");
				return true;
			}
			if (c == '\0' || char.IsControl(c)) return false;
			Insert(c.ToString());
			return true;
		}
	}
}
