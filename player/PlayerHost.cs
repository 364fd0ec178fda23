// The host's part: what the Unity player does for the project's scripts. It registers the scenes,
// points the engine stand-in at this machine's folders and hosts, runs frames, and turns the
// user's commands into input. The tests drive scenes through the same class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Player
{
	public class PlayerHost
	{
		/// <summary>Frames run after each input command, so its effects show.</summary>
		public const int SettleFrames = 2;

		/// <summary>Sets up the engine for a new run; dataFolder holds PlayerPrefs and saved files.</summary>
		public PlayerHost(string dataFolder)
		{
			EngineHost.Reset();
			EngineHost.PersistentDataPath = dataFolder;
			EngineHost.DataPath = Path.Combine(dataFolder, "Data");
			EngineHost.SetScreenSize(1024, 768);
			EngineHost.Hosts.Clear();
			EngineHost.LoadHosts(Path.Combine(AppContext.BaseDirectory, "hosts.txt"));
			// The project's layers, as its tag manager names them.
			EngineHost.SetLayerName(8, "2D GUI");
			EngineHost.SetLayerName(9, "Details");
			EngineHost.SetLayerName(10, "Details3");
			Scenes.RegisterAll();
		}

		/// <summary>The app's start: scene 0.</summary>
		public void Start() { if (EngineHost.HasScene(0)) EngineHost.LoadScene(0); }

		public void Load(string scene) { EngineHost.LoadScene(scene); }
		public void Load(int scene) { EngineHost.LoadScene(scene); }

		/// <summary>
		/// The interactive player keeps to the engine's clock (a frame each Time.FrameStep of real
		/// time), so web requests answer within the frames that wait for them; tests run at full speed.
		/// </summary>
		public bool RealTime { get; set; }

		public void Frames(int n)
		{
			for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
			{
				EngineHost.Frame();
				if (RealTime) System.Threading.Thread.Sleep((int)(Time.FrameStep * 1000));
			}
		}

		public bool Quitting { get { return EngineHost.QuitRequested; } }

		/// <summary>Presses and releases a key, a frame each.</summary>
		public void Key(KeyCode key)
		{
			EngineHost.Key(key, true);
			Frames(1);
			EngineHost.Key(key, false);
			Frames(SettleFrames);
		}

		/// <summary>Text typed into whatever has the focus: an HTML input, an NGUI input or an IMGUI field.</summary>
		public void Type(string text)
		{
			PowerUI.HtmlHost.Type(text);
			EngineHost.TypeText(text);
			Frames(SettleFrames);
		}

		/// <summary>Moves the mouse to a screen point and clicks the left button there.</summary>
		public void ClickAt(float x, float y)
		{
			EngineHost.SetMousePosition(x, y);
			Frames(1);
			EngineHost.MouseButton(0, true);
			Frames(1);
			EngineHost.MouseButton(0, false);
			Frames(SettleFrames);
		}

		/// <summary>
		/// Clicks an active object by name (an NGUI widget as NGUI's camera does, a 3D object with the
		/// mouse), else the first displayed HTML element that matches a CSS selector, else an IMGUI
		/// control showing that text; false when there is none.
		/// </summary>
		public bool Click(string target)
		{
			GameObject go = GameObject.Find(target);
			if (go != null && go.GetComponentInParent<UIRoot>() != null)
			{
				NGUIHost.Click(go);
				Frames(SettleFrames);
				return true;
			}
			if (go != null)
			{
				Vector3 p = ScreenPointOf(go);
				ClickAt(p.x, p.y);
				return true;
			}
			bool html;
			try { html = PowerUI.HtmlHost.Click(target); }
			catch (AngleSharp.Dom.DomException) { html = false; }
			if (html)
			{
				Frames(SettleFrames);
				return true;
			}
			foreach (GuiControl c in EngineHost.GuiControls)
				if (c.Text == target && (c.Kind == "Button" || c.Kind == "TextField" || c.Kind == "TextArea"))
				{
					ClickAt(c.Rect.center.x, Screen.height - c.Rect.center.y);
					return true;
				}
			return false;
		}

		/// <summary>Where an object shows on screen, through the camera that draws its layer.</summary>
		static Vector3 ScreenPointOf(GameObject go)
		{
			Vector3 world = go.collider != null ? go.collider.bounds.center : go.transform.position;
			Camera best = null;
			foreach (Camera c in Camera.allCameras)
				if ((c.cullingMask & (1 << go.layer)) != 0 && (best == null || c.depth > best.depth)) best = c;
			return best == null ? Vector3.zero : best.WorldToScreenPoint(world);
		}

		/// <summary>The scene as text: the level, then what shows on screen.</summary>
		public string Show()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("[scene " + Application.loadedLevel + " " + Application.loadedLevelName + "]");
			string html = PowerUI.HtmlHost.VisibleText();
			if (html.Trim().Length > 0) sb.AppendLine(html.TrimEnd());
			foreach (string label in NGUIHost.VisibleLabels()) sb.AppendLine("(label) " + label);
			foreach (GuiControl c in EngineHost.GuiControls)
				if (c.Kind != "DrawTexture" && c.Kind != "Draw") sb.AppendLine("(" + c.Kind + ") " + c.Text);
			return sb.ToString().TrimEnd();
		}

		/// <summary>One command line; returns what to print, or null to quit.</summary>
		public string Execute(string line)
		{
			line = line.Trim();
			if (line.Length == 0) return string.Empty;
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp);
			string arg = sp < 0 ? string.Empty : line.Substring(sp + 1).Trim();
			switch (cmd)
			{
				case "quit":
					return null;
				case "frames":
					int n;
					if (!int.TryParse(arg, out n) || n < 0) return "usage: frames N";
					Frames(n);
					return "ran " + n + " frames";
				case "click":
					if (arg.Length == 0) return "usage: click <object name | CSS selector>";
					return Click(arg) ? "clicked " + arg : "nothing to click: " + arg;
				case "key":
					KeyCode key;
					if (!Enum.TryParse(arg, true, out key)) return "unknown key: " + arg;
					Key(key);
					return "pressed " + key;
				case "type":
					Type(arg);
					return "typed " + arg.Length + " characters";
				case "show":
					return Show();
				default:
					return "commands: frames N | click <name or CSS selector> | key <KeyCode> | type <text> | show | quit";
			}
		}
	}
}
