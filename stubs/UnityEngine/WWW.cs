// Stand-in for the engine (UnityEngine): WWW and WWWForm.
using System;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		public WWW(string url) { }
		public WWW(string url, WWWForm form) { }
		public WWW(string url, byte[] postData) { }
		public bool isDone { get { throw new NotImplementedException(); } }
		public string text { get { throw new NotImplementedException(); } }
		public byte[] bytes { get { throw new NotImplementedException(); } }
		public string error { get { throw new NotImplementedException(); } }
		public override bool keepWaiting { get { return !isDone; } }
		public void Dispose() { }
		public static string EscapeURL(string s) { throw new NotImplementedException(); }
	}

	public class WWWForm
	{
		public void AddField(string fieldName, string value) { throw new NotImplementedException(); }
	}
}
