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
			LoadPrograms(Path.Combine(AppContext.BaseDirectory, "programs.txt"));
			// The project's layers, as its tag manager names them.
			EngineHost.SetLayerName(8, "2D GUI");
			EngineHost.SetLayerName(9, "Details");
			EngineHost.SetLayerName(10, "Details3");
			Scenes.RegisterAll();
			this.dataFolder = dataFolder;
		}

		readonly string dataFolder;

		/// <summary>
		/// FileBrowser.BaseFolder() is empty on this platform, so the folders under it (a lesson's
		/// quizzes) are relative to the working folder: the app works in the data folder, where the
		/// files shipped in player/BaseFolder/ are copied when they are not there yet.
		/// </summary>
		public void UseDataFolder()
		{
			Directory.CreateDirectory(dataFolder);
			Directory.SetCurrentDirectory(dataFolder);
			string shipped = Path.Combine(AppContext.BaseDirectory, "BaseFolder");
			foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
			{
				string target = Path.Combine(dataFolder, Path.GetRelativePath(shipped, file));
				if (File.Exists(target)) continue;
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target);
			}
		}

		/// <summary>The app's start: in the data folder (see UseDataFolder), scene 0.</summary>
		public void Start()
		{
			UseDataFolder();
			if (EngineHost.HasScene(0)) EngineHost.LoadScene(0);
		}

		/// <summary>The installer's start: its first scene.</summary>
		public void StartInstaller() { EngineHost.LoadScene(InstallerScene.ServiceName); }

		/// <summary>
		/// Reads lines "Name.exe=arguments" into XProcess.Programs: each Windows program runs as this
		/// player (dotnet and its assembly) with those arguments. Blank lines and # comments are skipped.
		/// </summary>
		static void LoadPrograms(string file)
		{
			XProcess.Programs.Clear();
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.Length == 0 || line.StartsWith("#") || eq <= 0) continue;
				List<string> command = new List<string> { "dotnet", typeof(PlayerHost).Assembly.Location };
				command.AddRange(line.Substring(eq + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
				XProcess.Programs[line.Substring(0, eq).Trim()] = command.ToArray();
			}
		}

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

		/// <summary>Moves the mouse to a screen point, a frame.</summary>
		public void MoveMouse(float x, float y)
		{
			EngineHost.SetMousePosition(x, y);
			Frames(1);
		}

		/// <summary>Presses the left button at a screen point, moves by (dx, dy) in steps, a frame each, and releases it.</summary>
		public void DragAt(float x, float y, float dx, float dy, int steps = 10)
		{
			MoveMouse(x, y);
			EngineHost.MouseButton(0, true);
			Frames(1);
			for (int i = 1; i <= steps; i++) MoveMouse(x + dx * i / steps, y + dy * i / steps);
			EngineHost.MouseButton(0, false);
			Frames(SettleFrames);
		}

		/// <summary>
		/// Drags an active object by name by (dx, dy) screen pixels: an NGUI widget as NGUI's camera
		/// does, a 3D object with the mouse from where it shows; false when there is none.
		/// </summary>
		public bool Drag(string target, float dx, float dy)
		{
			GameObject go = GameObject.Find(target);
			if (go == null) return false;
			if (go.GetComponentInParent<UIRoot>() != null)
			{
				if (!NGUIHost.Drag(go, new Vector2(dx, dy), 10)) return false;
				Frames(SettleFrames);
				return true;
			}
			Vector3 p = ScreenPointOf(go);
			DragAt(p.x, p.y, dx, dy);
			return true;
		}

		/// <summary>Turns the mouse wheel by delta, a frame.</summary>
		public void Scroll(float delta)
		{
			EngineHost.Scroll(delta);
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
				if (!NGUIHost.Click(go)) return false;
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

		/// <summary>The numbers of a command's argument, or null when one is not a number.</summary>
		static float[] Numbers(string arg)
		{
			string[] parts = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			float[] values = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				if (!float.TryParse(parts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out values[i])) return null;
			return values;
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
				case "move":
					float[] at = Numbers(arg);
					if (at == null || at.Length != 2) return "usage: move X Y";
					MoveMouse(at[0], at[1]);
					return "mouse at " + at[0] + " " + at[1];
				case "drag":
					float[] d = Numbers(arg);
					if (d != null && d.Length == 4)
					{
						DragAt(d[0], d[1], d[2], d[3]);
						return "dragged";
					}
					int last = arg.LastIndexOf(' ');
					int mid = last < 0 ? -1 : arg.LastIndexOf(' ', last - 1);
					float[] by = mid < 0 ? null : Numbers(arg.Substring(mid + 1));
					if (by == null) return "usage: drag X Y DX DY | drag <name> DX DY";
					return Drag(arg.Substring(0, mid).Trim(), by[0], by[1]) ? "dragged " + arg.Substring(0, mid).Trim() : "nothing to drag: " + arg;
				case "scroll":
					float[] w = Numbers(arg);
					if (w == null || w.Length != 1) return "usage: scroll D";
					Scroll(w[0]);
					return "scrolled " + w[0];
				case "show":
					return Show();
				default:
					return "commands: frames N | click <name or CSS selector> | move X Y | drag X Y DX DY | drag <name> DX DY | scroll D | key <KeyCode> | type <text> | show | quit";
			}
		}
	}
}
