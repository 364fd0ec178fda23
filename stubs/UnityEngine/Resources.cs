// Stand-in for the engine (UnityEngine): Resources.Load from the project's Resources/ folder (images
// as Texture2D, any other file as TextAsset, plus assets that the host registers), TextAsset, and
// PlayerPrefs kept in a text file in persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;
		string textValue;

		public TextAsset(string text)
		{
			textValue = text ?? string.Empty;
			data = Encoding.UTF8.GetBytes(textValue);
		}
		internal TextAsset(byte[] bytes)
		{
			data = bytes ?? new byte[0];
		}

		/// <summary>The file's bytes as UTF-8, without a byte order mark.</summary>
		public string text
		{
			get
			{
				if (textValue == null) textValue = DecodeText(data, Encoding.UTF8);
				return textValue;
			}
		}
		public byte[] bytes { get { return data; } }

		public override string ToString() { return text; }

		internal static string DecodeText(byte[] b, Encoding encoding)
		{
			if (b == null || b.Length == 0) return string.Empty;
			if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) return Encoding.UTF8.GetString(b, 3, b.Length - 3);
			if (b.Length >= 2 && b[0] == 0xFF && b[1] == 0xFE) return Encoding.Unicode.GetString(b, 2, b.Length - 2);
			if (b.Length >= 2 && b[0] == 0xFE && b[1] == 0xFF) return Encoding.BigEndianUnicode.GetString(b, 2, b.Length - 2);
			return encoding.GetString(b);
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>
		/// The asset at path (no extension) that is of the type asked for, or null: the files in
		/// ResourcesPath whose name without extension is the path's last part.
		/// The same file gives the same object until it is destroyed.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			path = EngineHost.ResourceKey(path);
			foreach (string file in FindFiles(path))
			{
				if (!type.IsAssignableFrom(IsImage(file) ? typeof(Texture2D) : typeof(TextAsset))) continue;
				Object asset;
				if (!loaded.TryGetValue(file, out asset) || !asset)
				{
					asset = LoadFile(file);
					loaded[file] = asset;
				}
				return asset;
			}
			return null;
		}

		static bool IsImage(string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			return ext == ".png" || ext == ".jpg" || ext == ".jpeg";
		}

		static Object LoadFile(string file)
		{
			byte[] data = File.ReadAllBytes(file);
			Object asset;
			if (IsImage(file))
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(data);
				asset = tex;
			}
			else asset = new TextAsset(data);
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		/// <summary>Folders and names match case-insensitively (as on the platforms the project was made on), exact case first.</summary>
		static List<string> FindFiles(string path)
		{
			List<string> found = new List<string>();
			string dir = EngineHost.ResourcesPath;
			if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir) || path.Length == 0) return found;
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				dir = Match(Directory.GetDirectories(dir), parts[i]);
				if (dir == null) return found;
			}
			string last = parts[parts.Length - 1];
			List<string> files = new List<string>();
			foreach (string f in Directory.GetFiles(dir))
				if (!f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase) && string.Equals(Path.GetFileNameWithoutExtension(f), last, StringComparison.OrdinalIgnoreCase))
					files.Add(f);
			files.Sort(StringComparer.Ordinal);
			foreach (string f in files) if (Path.GetFileNameWithoutExtension(f) == last) found.Add(f);
			foreach (string f in files) if (!found.Contains(f)) found.Add(f);
			return found;
		}

		static string Match(string[] entries, string name)
		{
			string loose = null;
			foreach (string e in entries)
			{
				string n = Path.GetFileName(e);
				if (n == name) return e;
				if (loose == null && string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) loose = e;
			}
			return loose;
		}
	}

	public static partial class EngineHost
	{
		/// <summary>The folder Resources.Load reads: by default the nearest "Resources" folder above the current directory or the program.</summary>
		public static string ResourcesPath = FindResourcesFolder();


		internal static string ResourceKey(string path) { return path.Replace('\\', '/').Trim().Trim('/'); }

		static string FindResourcesFolder()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string candidate = Path.Combine(d.FullName, "Resources");
					if (Directory.Exists(candidate)) return candidate;
				}
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
		}
	}

	/// <summary>
	/// Kept in memory and written to PlayerPrefs.txt in persistentDataPath at every change and at Save,
	/// one "type TAB key TAB value" line each (type i, f or s; backslash, tab, CR and LF escaped).
	/// </summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, object> table;
		static string file;

		public static string GetString(string key)
		{
			object v;
			return Table().TryGetValue(key, out v) && v is string ? (string)v : string.Empty;
		}
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

		public static int GetInt(string key)
		{
			object v;
			return Table().TryGetValue(key, out v) && v is int ? (int)v : 0;
		}
		public static void SetInt(string key, int value) { Set(key, value); }

		public static bool HasKey(string key) { return Table().ContainsKey(key); }

		public static void Save()
		{
			Table();
			Write();
		}

		/// <summary>Forgets the table, so the next access reads the file in the then current persistentDataPath.</summary>
		internal static void ResetState()
		{
			table = null;
			file = null;
		}

		static void Set(string key, object value)
		{
			Table()[key] = value;
			Write();
		}

		static Dictionary<string, object> Table()
		{
			if (table != null) return table;
			table = new Dictionary<string, object>();
			file = Path.Combine(EngineHost.PersistentDataPath, FileName);
			if (!File.Exists(file)) return table;
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Unescape(f[1]), value = Unescape(f[2]);
				if (f[0] == "i") { int i; if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) table[key] = i; }
				else if (f[0] == "f") { float x; if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out x)) table[key] = x; }
				else if (f[0] == "s") table[key] = value;
			}
			return table;
		}

		static void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> e in table)
			{
				string type = e.Value is int ? "i" : e.Value is float ? "f" : "s";
				string value = e.Value is float ? ((float)e.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(e.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			string temp = file + ".tmp";
			File.WriteAllText(temp, sb.ToString(), new UTF8Encoding(false));
			File.Move(temp, file, true);
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
		}

		static string Unescape(string s)
		{
			if (s.IndexOf('\\') < 0) return s;
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c != '\\' || i + 1 == s.Length) { sb.Append(c); continue; }
				char n = s[++i];
				sb.Append(n == 't' ? '\t' : n == 'r' ? '\r' : n == 'n' ? '\n' : n);
			}
			return sb.ToString();
		}
	}
}
