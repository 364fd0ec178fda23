// Stand-in for the engine (UnityEngine): Resources.Load from the Resources/ folder, TextAsset, PlayerPrefs.
using System;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get { throw new NotImplementedException(); } }
		public byte[] bytes { get { throw new NotImplementedException(); } }
	}

	public static class Resources
	{
		public static Object Load(string path) { throw new NotImplementedException(); }
		public static Object Load(string path, Type systemTypeInstance) { throw new NotImplementedException(); }
	}

	public static class PlayerPrefs
	{
		public static string GetString(string key) { throw new NotImplementedException(); }
		public static void SetString(string key, string value) { throw new NotImplementedException(); }
		public static int GetInt(string key) { throw new NotImplementedException(); }
		public static void SetInt(string key, int value) { throw new NotImplementedException(); }
		public static bool HasKey(string key) { throw new NotImplementedException(); }
		public static void Save() { throw new NotImplementedException(); }
	}
}
