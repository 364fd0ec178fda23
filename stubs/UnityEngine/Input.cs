// Stand-in for the engine (UnityEngine): keyboard, mouse and touch input, Time and Screen. The host
// sets them: what it queues applies at the start of the next frame and lasts one frame for the
// Down/Up queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<Action> queued = new List<Action>();
		static Vector3 mouse, lastMouse;
		static float scroll;
		static string typed = string.Empty;

		public static Vector3 mousePosition { get { return mouse; } }
		public static string inputString { get { return typed; } }
		/// <summary>
		/// Always 0 in this stub, and no touches are ever reported, unlike Unity, which counts the
		/// touches of the current frame.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index", "Index out of bounds."); }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		/// <summary>The engine's default axes: mouse motion, the wheel, and the arrow keys.</summary>
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Mouse X": return (mouse.x - lastMouse.x) * 0.1f;
				case "Mouse Y": return (mouse.y - lastMouse.y) * 0.1f;
				case "Mouse ScrollWheel": return scroll;
				// Gives only -1, 0 or 1, and changes at once, in this stub, unlike Unity, whose
				// keyboard axes ramp toward the target by the axis's sensitivity and gravity.
				case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
				case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		static KeyCode Parse(string name)
		{
			switch (name)
			{
				case "return": return KeyCode.Return;
				case "enter": return KeyCode.KeypadEnter;
				case "escape": return KeyCode.Escape;
				case "space": return KeyCode.Space;
				case "tab": return KeyCode.Tab;
				case "backspace": return KeyCode.Backspace;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
			}
			if (name.Length == 1 && char.IsLetter(name[0])) return KeyCode.A + (char.ToLowerInvariant(name[0]) - 'a');
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			// Names outside the list above and other than a single letter or digit throw here,
			// though Unity also knows names such as "f1" or "mouse 0".
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		// Host side

		internal static void Queue(Action a) { queued.Add(a); }
		internal static void SetMouse(Vector3 p) { mouse = p; }
		/// <summary>Backspace also puts '\b' in the typed text, as the engine does.</summary>
		internal static void Press(KeyCode k)
		{
			if (!held.Add(k)) return;
			down.Add(k);
			if (k == KeyCode.Backspace) typed += "\b";
		}
		internal static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
		internal static void AddScroll(float d) { scroll += d; }
		internal static void AddText(string s) { typed += s; }

		internal static void BeginFrame()
		{
			Action[] now = queued.ToArray();
			queued.Clear();
			foreach (Action a in now) a();
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			typed = string.Empty;
			scroll = 0f;
			lastMouse = mouse;
		}

		internal static void ResetState()
		{
			held.Clear(); down.Clear(); up.Clear(); queued.Clear();
			mouse = lastMouse = Vector3.zero;
			scroll = 0f;
			typed = string.Empty;
		}
	}

	public static partial class EngineHost
	{
		/// <summary>Moves the pointer now (screen pixels, origin bottom left).</summary>
		public static void SetMousePosition(float x, float y) { Input.SetMouse(new Vector3(x, y, 0f)); }
		/// <summary>Presses or releases a mouse button at the start of the next frame.</summary>
		public static void MouseButton(int button, bool pressed) { Key(KeyCode.Mouse0 + button, pressed); }
		/// <summary>Presses or releases a key at the start of the next frame.</summary>
		public static void Key(KeyCode key, bool pressed)
		{
			Input.Queue(() => { if (pressed) Input.Press(key); else Input.Release(key); });
		}
		/// <summary>Text typed during the next frame (Input.inputString, focused text fields).</summary>
		public static void TypeText(string text) { Input.Queue(() => Input.AddText(text)); }
		public static void Scroll(float delta) { Input.Queue(() => Input.AddScroll(delta)); }
		public static void SetScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }
	}

	public static class Time
	{
		/// <summary>Each frame advances the clock by this many seconds (times timeScale).</summary>
		public const float FrameStep = 0.02f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float fixedDeltaTime { get; set; }
		/// <summary>
		/// Here this counts frames of FrameStep seconds and moves only when Advance runs, unlike
		/// Unity, where it is wall-clock time since startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; }

		static Time() { ResetClock(); }

		internal static void ResetClock()
		{
			time = unscaledTime = 0f;
			deltaTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = FrameStep;
		}

		internal static void Advance()
		{
			if (frameCount > 0)
			{
				deltaTime = FrameStep * timeScale;
				time += deltaTime;
				unscaledTime += FrameStep;
			}
			else deltaTime = FrameStep * timeScale;
			frameCount++;
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Screen
	{
		static int w = 1024, h = 768;

		public static int width { get { return w; } internal set { w = value; } }
		public static int height { get { return h; } internal set { h = value; } }
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; }
		/// <summary>
		/// The refresh rate is fixed at 60, and resolutions below lists only the current size, in
		/// this stub, unlike Unity, which reports the display's real values.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = w, height = h, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new[] { currentResolution }; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			w = width;
			h = height;
			fullScreen = fullscreen;
		}
		/// <summary>
		/// The preferred refresh rate is ignored in this stub, unlike Unity.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
	}
}
