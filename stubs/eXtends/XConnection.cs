// Replacement of the utility library (eXtends): the connection check and file downloads. Nothing here
// opens a socket itself: downloads go through UnityEngine.WWW, whose hosts map sends the project's
// named hosts to this machine and refuses every other host.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class XConnection
{
	public enum Mode { Default }

	/// <summary>
	/// Whether a connection is there: the network this program reaches is the hosts map, so there is
	/// one while the map names a host, and none when it is empty (the installer then shows its
	/// connection dialog). No request is made.
	/// </summary>
	public static bool hasConnection { get { return EngineHost.Hosts.Count > 0; } }

	/// <summary>Downloads the address through WWW on the XCoroutine runner, and reports once it ends.</summary>
	public class Download
	{
		/// <summary>The callback gets progress 1 and the bytes when done, or progress 0 and the error text.</summary>
		public Download(string url, Mode mode, bool saveToFile, string filePath, Action<float, byte[], string> callback)
		{
			XCoroutine.Call(Run(url, saveToFile, filePath, callback));
		}

		static IEnumerator Run(string url, bool saveToFile, string filePath, Action<float, byte[], string> callback)
		{
			WWW www = new WWW(url);
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				callback(0f, null, www.error);
				yield break;
			}
			byte[] bytes = www.bytes;
			if (saveToFile) File.WriteAllBytes(XPath.Native(filePath), bytes);
			callback(1f, bytes, string.Empty);
		}
	}
}
