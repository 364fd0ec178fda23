// Stand-in for the engine (UnityEngine): the immediate-mode GUI (GUI, GUILayout) and its pass of
// the frame. Each frame every enabled script with OnGUI gets the frame's input events (mouse down
// and up, key down, typed characters), then Layout and Repaint. In Repaint every control records
// what it shows (kind, rect in GUI coordinates with the origin top left, text) for the host.
// Buttons answer a press and release inside them; a clicked text field takes keyboard focus and
// then the typed text. GUILayout stacks its controls in simple rects: down a vertical group,
// across a horizontal one, with Width/Height options or the content's plain size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>One control drawn in the last frame's Repaint.</summary>
	public class GuiControl
	{
		/// <summary>Button, Box, Label, TextField, TextArea, DrawTexture, or Draw (a style drawn directly).</summary>
		public string Kind { get; internal set; }
		/// <summary>In GUI coordinates of the screen: origin top left, y down.</summary>
		public Rect Rect { get; internal set; }
		/// <summary>The text shown; for a control that shows only an image, the image's name.</summary>
		public string Text { get; internal set; }
		/// <summary>The name given by GUI.SetNextControlName, or null.</summary>
		public string Name { get; internal set; }
	}

	public static partial class EngineHost
	{
		internal static readonly List<GuiControl> guiControls = new List<GuiControl>();

		/// <summary>The controls that OnGUI drew in the last frame, in drawing order.</summary>
		public static IList<GuiControl> GuiControls { get { return guiControls.AsReadOnly(); } }

		static bool RunsGui(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static partial void GuiPass()
		{
			GuiState.ForgetDestroyed();
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (Component c in all)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && RunsGui(mb) && Pick(mb, "OnGUI", null) != null) scripts.Add(mb);
			}
			List<GuiControl> recorded = new List<GuiControl>();
			GuiState.recording = recorded;
			foreach (Event e in GuiState.FrameEvents())
			{
				EventType type = e.type;
				foreach (MonoBehaviour mb in scripts)
				{
					if (!RunsGui(mb)) continue;
					Event.current = e;
					GuiState.BeginScript(mb);
					try { Call(mb, "OnGUI", null, false); }
					finally { GuiState.EndScript(); }
				}
				// A press that no control took takes the keyboard focus away; a release ends any press.
				if (type == EventType.MouseDown && e.button == 0 && e.type != EventType.Used) GUIUtility.keyboardControl = 0;
				if (type == EventType.MouseUp && e.button == 0) GUIUtility.hotControl = 0;
			}
			Event.current = null;
			GuiState.recording = null;
			guiControls.Clear();
			guiControls.AddRange(recorded);
		}
	}

	/// <summary>The GUI pass's state: the script being run, control ids and names, groups and layout.</summary>
	internal static class GuiState
	{
		class Group { public Vector2 origin; public Rect clip; }

		internal class Layout
		{
			public bool horizontal;
			public Rect rect;
			public float cursor, extent;
			public float fixedWidth = -1f, fixedHeight = -1f;

			public Vector2 Next { get { return horizontal ? new Vector2(rect.x + cursor, rect.y) : new Vector2(rect.x, rect.y + cursor); } }
			public float AvailableWidth { get { return horizontal ? Math.Max(0f, rect.width - cursor) : rect.width; } }
			public float AvailableHeight { get { return horizontal ? rect.height : Math.Max(0f, rect.height - cursor); } }

			public void Advance(float w, float h)
			{
				if (horizontal) { cursor += w; extent = Math.Max(extent, h); }
				else { cursor += h; extent = Math.Max(extent, w); }
			}
		}

		const int IdsPerScript = 100000;

		internal static List<GuiControl> recording;
		static readonly Dictionary<MonoBehaviour, int> idBases = new Dictionary<MonoBehaviour, int>();
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		static readonly Dictionary<string, int> namedIds = new Dictionary<string, int>();
		static readonly List<Group> groups = new List<Group>();
		static readonly List<Layout> layouts = new List<Layout>();
		static int idBase, counter, nextBase = IdsPerScript;
		static string nextName, pendingFocus;

		internal static void ResetState()
		{
			recording = null;
			idBases.Clear();
			names.Clear();
			namedIds.Clear();
			groups.Clear();
			layouts.Clear();
			idBase = counter = 0;
			nextBase = IdsPerScript;
			nextName = pendingFocus = null;
		}

		// The frame's events

		internal static List<Event> FrameEvents()
		{
			Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			List<Event> events = new List<Event>();
			for (int b = 0; b < 3; b++)
				if (Input.GetMouseButtonDown(b)) events.Add(new Event { type = EventType.MouseDown, button = b, screenMouse = mouse });
			for (int b = 0; b < 3; b++)
				if (Input.GetMouseButtonUp(b)) events.Add(new Event { type = EventType.MouseUp, button = b, screenMouse = mouse });
			foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
			{
				// Backspace comes with the typed text below, as its '\b'.
				if (k == KeyCode.None || k == KeyCode.Backspace || k >= KeyCode.Mouse0 || !Input.GetKeyDown(k)) continue;
				char c = k == KeyCode.Return || k == KeyCode.KeypadEnter ? '\n' : k == KeyCode.Tab ? '\t' : '\0';
				events.Add(new Event { type = EventType.KeyDown, keyCode = k, character = c, screenMouse = mouse });
			}
			// Typed text: a character event each, as the engine sends them after the key's own event.
			foreach (char ch in Input.inputString)
			{
				if (ch == '\b') events.Add(new Event { type = EventType.KeyDown, keyCode = KeyCode.Backspace, screenMouse = mouse });
				else events.Add(new Event { type = EventType.KeyDown, character = ch == '\r' ? '\n' : ch, screenMouse = mouse });
			}
			events.Add(new Event { type = EventType.Layout, screenMouse = mouse });
			events.Add(new Event { type = EventType.Repaint, screenMouse = mouse });
			return events;
		}

		// Scripts and control ids

		internal static void BeginScript(MonoBehaviour mb)
		{
			if (!idBases.TryGetValue(mb, out idBase))
			{
				idBase = nextBase;
				nextBase += IdsPerScript;
				idBases[mb] = idBase;
			}
			counter = 0;
			nextName = null;
			groups.Clear();
			layouts.Clear();
			GUI.skin = null;
			GUI.color = GUI.backgroundColor = GUI.contentColor = Color.white;
		}

		internal static void EndScript()
		{
			groups.Clear();
			layouts.Clear();
			nextName = null;
		}

		/// <summary>Drops the ids, names and state objects of scripts that were destroyed.</summary>
		internal static void ForgetDestroyed()
		{
			foreach (KeyValuePair<MonoBehaviour, int> p in new List<KeyValuePair<MonoBehaviour, int>>(idBases))
			{
				if (!p.Key.destroyed) continue;
				int lo = p.Value;
				Predicate<int> mine = id => id >= lo && id < lo + IdsPerScript;
				idBases.Remove(p.Key);
				GUIUtility.Forget(mine);
				foreach (int id in new List<int>(names.Keys))
					if (mine(id)) { namedIds.Remove(names[id]); names.Remove(id); }
			}
		}

		/// <summary>The next control's id, stable while a script draws the same controls in the same order.</summary>
		internal static int NextId()
		{
			int id = idBase + (++counter);
			string old;
			if (names.TryGetValue(id, out old) && namedIds.ContainsKey(old) && namedIds[old] == id) namedIds.Remove(old);
			if (nextName != null)
			{
				names[id] = nextName;
				namedIds[nextName] = id;
				if (pendingFocus == nextName) { GUIUtility.keyboardControl = id; pendingFocus = null; }
				nextName = null;
			}
			else names.Remove(id);
			return id;
		}

		internal static string NameOf(int id)
		{
			string n;
			return names.TryGetValue(id, out n) ? n : null;
		}

		internal static void SetNextName(string name) { nextName = name; }

		internal static void Focus(string name)
		{
			int id;
			if (name != null && namedIds.TryGetValue(name, out id)) { GUIUtility.keyboardControl = id; pendingFocus = null; }
			else
			{
				GUIUtility.keyboardControl = 0;
				pendingFocus = string.IsNullOrEmpty(name) ? null : name;
			}
		}

		// Groups: coordinates and clipping

		internal static Vector2 Origin { get { return groups.Count > 0 ? groups[groups.Count - 1].origin : Vector2.zero; } }
		static Rect Clip { get { return groups.Count > 0 ? groups[groups.Count - 1].clip : new Rect(0f, 0f, Screen.width, Screen.height); } }

		internal static Rect ToScreen(Rect r)
		{
			Vector2 o = Origin;
			return new Rect(r.x + o.x, r.y + o.y, r.width, r.height);
		}

		static Rect Intersect(Rect a, Rect b)
		{
			float x = Math.Max(a.xMin, b.xMin), y = Math.Max(a.yMin, b.yMin);
			return new Rect(x, y, Math.Max(0f, Math.Min(a.xMax, b.xMax) - x), Math.Max(0f, Math.Min(a.yMax, b.yMax) - y));
		}

		/// <summary>Local coordinates now start at origin (a local point); what lies outside view (local) is clipped.</summary>
		static void PushGroup(Vector2 origin, Rect view)
		{
			Vector2 o = Origin;
			groups.Add(new Group { origin = o + origin, clip = Intersect(Clip, ToScreen(view)) });
		}

		static void PopGroup() { if (groups.Count > 0) groups.RemoveAt(groups.Count - 1); }

		static bool Hit(Rect screenRect)
		{
			Vector2 m = Event.current.screenMouse;
			return screenRect.Contains(m) && Clip.Contains(m);
		}

		// Recording

		internal static string TextOf(GUIContent content)
		{
			if (content == null) return string.Empty;
			if (!string.IsNullOrEmpty(content.text)) return content.text;
			return content.image != null ? content.image.name : string.Empty;
		}

		internal static void Record(string kind, Rect screenRect, string text, string name)
		{
			if (recording != null) recording.Add(new GuiControl { Kind = kind, Rect = screenRect, Text = text ?? string.Empty, Name = name });
		}

		static bool Repaint { get { return Event.current != null && Event.current.type == EventType.Repaint; } }

		// Controls

		internal static void Show(string kind, Rect position, GUIContent content)
		{
			if (Repaint) Record(kind, ToScreen(position), TextOf(content), null);
		}

		internal static bool Button(Rect position, GUIContent content)
		{
			int id = NextId();
			Rect screen = ToScreen(position);
			Event e = Event.current;
			switch (e.type)
			{
				case EventType.MouseDown:
					if (e.button == 0 && Hit(screen)) { GUIUtility.hotControl = id; e.Use(); }
					break;
				case EventType.MouseUp:
					if (e.button == 0 && GUIUtility.hotControl == id)
					{
						GUIUtility.hotControl = 0;
						e.Use();
						return Hit(screen);
					}
					break;
				case EventType.Repaint:
					Record("Button", screen, TextOf(content), NameOf(id));
					break;
			}
			return false;
		}

		internal static string TextField(Rect position, string text, GUIStyle style, bool multiline)
		{
			int id = NextId();
			Rect screen = ToScreen(position);
			TextEditor editor = (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor), id);
			bool focused = GUIUtility.keyboardControl == id;
			if (focused)
			{
				editor.Sync(text);
				editor.position = position;
			}
			Event e = Event.current;
			switch (e.type)
			{
				case EventType.MouseDown:
					if (e.button == 0 && Hit(screen))
					{
						GUIUtility.keyboardControl = id;
						GUIUtility.hotControl = id;
						editor.Sync(text);
						editor.position = position;
						editor.pos = editor.selectPos = style.GetCursorStringIndex(position, editor.content, e.mousePosition);
						e.Use();
						return text;
					}
					break;
				case EventType.MouseUp:
					if (e.button == 0 && GUIUtility.hotControl == id) { GUIUtility.hotControl = 0; e.Use(); }
					break;
				case EventType.KeyDown:
					if (focused && editor.HandleKey(e.keyCode, e.character, multiline)) e.Use();
					break;
				case EventType.Repaint:
					Record(multiline ? "TextArea" : "TextField", screen, focused ? editor.content.text : text, NameOf(id));
					break;
			}
			return focused ? editor.content.text : text;
		}

		// GUILayout

		static Layout Current
		{
			get
			{
				if (layouts.Count == 0) layouts.Add(new Layout { rect = new Rect(0f, 0f, Screen.width, Screen.height) });
				return layouts[layouts.Count - 1];
			}
		}

		static float Option(GUILayoutOption[] options, GUILayoutOption.Kind kind)
		{
			float v = -1f;
			if (options != null)
				foreach (GUILayoutOption o in options)
					if (o != null && o.kind == kind) v = o.value;
			return v;
		}

		/// <summary>The next rect of the current layout group: fixed by the options, else the group's width
		/// (down a vertical group) or the content's width, and the content's height.</summary>
		internal static Rect LayoutRect(GUIStyle style, GUIContent content, GUILayoutOption[] options)
		{
			Layout g = Current;
			float w = Option(options, GUILayoutOption.Kind.Width);
			float h = Option(options, GUILayoutOption.Kind.Height);
			if (w < 0f) w = g.horizontal ? style.CalcSize(content, 0f).x : g.AvailableWidth;
			if (h < 0f) h = style.CalcSize(content, w).y;
			Vector2 p = g.Next;
			g.Advance(w, h);
			return new Rect(p.x, p.y, w, h);
		}

		internal static void BeginArea(Rect area)
		{
			PushGroup(new Vector2(area.x, area.y), area);
			layouts.Add(new Layout { rect = new Rect(0f, 0f, area.width, area.height) });
		}

		internal static void EndArea()
		{
			if (layouts.Count > 0) layouts.RemoveAt(layouts.Count - 1);
			PopGroup();
		}

		internal static Vector2 BeginScrollView(Vector2 scrollPosition, GUILayoutOption[] options)
		{
			Layout g = Current;
			float w = Option(options, GUILayoutOption.Kind.Width);
			float h = Option(options, GUILayoutOption.Kind.Height);
			if (w < 0f) w = g.AvailableWidth;
			if (h < 0f) h = g.AvailableHeight;
			Vector2 p = g.Next;
			g.Advance(w, h);
			Rect view = new Rect(p.x, p.y, w, h);
			PushGroup(new Vector2(p.x - scrollPosition.x, p.y - scrollPosition.y), view);
			layouts.Add(new Layout { rect = new Rect(0f, 0f, w, h) });
			return scrollPosition;
		}

		internal static void EndScrollView() { EndArea(); }

		internal static void BeginHorizontal(GUILayoutOption[] options)
		{
			Layout g = Current;
			Vector2 p = g.Next;
			Layout h = new Layout { horizontal = true };
			h.fixedWidth = Option(options, GUILayoutOption.Kind.Width);
			h.fixedHeight = Option(options, GUILayoutOption.Kind.Height);
			h.rect = new Rect(p.x, p.y, h.fixedWidth >= 0f ? h.fixedWidth : g.AvailableWidth, h.fixedHeight >= 0f ? h.fixedHeight : g.AvailableHeight);
			layouts.Add(h);
		}

		internal static void EndHorizontal()
		{
			if (layouts.Count < 2 || !layouts[layouts.Count - 1].horizontal) return;
			Layout h = layouts[layouts.Count - 1];
			layouts.RemoveAt(layouts.Count - 1);
			Layout parent = layouts[layouts.Count - 1];
			float w = h.fixedWidth >= 0f ? h.fixedWidth : parent.horizontal ? h.cursor : h.rect.width;
			parent.Advance(w, h.fixedHeight >= 0f ? h.fixedHeight : h.extent);
		}
	}

	public static class GUI
	{
		static GUISkin skinSet;
		static GUISkin defaultSkin = new GUISkin();

		static GUI()
		{
			color = backgroundColor = contentColor = Color.white;
		}

		/// <summary>The skin of the controls; each script's OnGUI starts with the default skin.</summary>
		public static GUISkin skin { get { return skinSet != null ? skinSet : defaultSkin; } set { skinSet = value; } }
		public static Color color { get; set; }
		public static Color backgroundColor { get; set; }
		public static Color contentColor { get; set; }

		public static void Label(Rect position, string text) { GuiState.Show("Label", position, new GUIContent(text, null)); }

		public static void Box(Rect position, string text) { GuiState.Show("Box", position, new GUIContent(text, null)); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, text); }

		public static bool Button(Rect position, Texture image) { return GuiState.Button(position, new GUIContent(string.Empty, image)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, image); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return GuiState.Button(position, content); }

		public static string TextField(Rect position, string text) { return GuiState.TextField(position, text, skin.textField, false); }
		public static string TextArea(Rect position, string text) { return GuiState.TextField(position, text, skin.textArea, true); }

		public static void DrawTexture(Rect position, Texture image)
		{
			if (Event.current == null || Event.current.type != EventType.Repaint) return;
			if (image == null)
			{
				Debug.LogWarning("null texture passed to GUI.DrawTexture");
				return;
			}
			GuiState.Record("DrawTexture", GuiState.ToScreen(position), image.name, null);
		}

		/// <summary>Names the next control, for FocusControl and GetNameOfFocusedControl.</summary>
		public static void SetNextControlName(string name) { GuiState.SetNextName(name); }
		public static string GetNameOfFocusedControl() { return GuiState.NameOf(GUIUtility.keyboardControl) ?? string.Empty; }
		/// <summary>Gives the named control keyboard focus (at once if it was drawn already, else when it is).</summary>
		public static void FocusControl(string name) { GuiState.Focus(name); }

		/// <summary>Forgets focus, control state, names and the last frame's controls; a fresh default skin.</summary>
		internal static void ResetState()
		{
			skinSet = null;
			defaultSkin = new GUISkin();
			color = backgroundColor = contentColor = Color.white;
			GUIUtility.ResetState();
			GuiState.ResetState();
			EngineHost.guiControls.Clear();
			Event.current = null;
		}
	}

	public sealed class GUILayoutOption
	{
		internal enum Kind { Width, Height }

		internal readonly Kind kind;
		internal readonly float value;

		internal GUILayoutOption(Kind kind, float value) { this.kind = kind; this.value = value; }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Kind.Height, height); }

		/// <summary>A fixed area (local coordinates start at its corner) holding a vertical layout.</summary>
		public static void BeginArea(Rect screenRect) { GuiState.BeginArea(screenRect); }
		public static void EndArea() { GuiState.EndArea(); }

		/// <summary>A view that takes its rect from the layout; its content is laid out from its top,
		/// moved by the scroll position, and clipped to the view.</summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return GuiState.BeginScrollView(scrollPosition, options); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
		{
			return GuiState.BeginScrollView(scrollPosition, options);
		}
		public static void EndScrollView() { GuiState.EndScrollView(); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { GuiState.BeginHorizontal(options); }
		public static void EndHorizontal() { GuiState.EndHorizontal(); }

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(new GUIContent(text, null), options); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(new GUIContent(string.Empty, image), options); }

		static bool Button(GUIContent content, GUILayoutOption[] options)
		{
			return GuiState.Button(GuiState.LayoutRect(GUI.skin.button, content, options), content);
		}

		public static void Box(string text, params GUILayoutOption[] options)
		{
			GUIContent content = new GUIContent(text, null);
			GuiState.Show("Box", GuiState.LayoutRect(GUI.skin.box, content, options), content);
		}
	}
}
