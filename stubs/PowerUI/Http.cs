// Stand-in for PowerUI's HTTP client (UnityHttp), built on the engine's WWW, which applies the
// hosts map. A sent request is polled each frame by UI's updater object; when it is done its
// callback runs.
using System;
using System.Collections.Generic;
using PowerUI;
using UnityEngine;

namespace UnityHttp
{
	public class HttpRequest
	{
		internal static readonly List<HttpRequest> pending = new List<HttpRequest>();

		public string Url;
		/// <summary>Anything the caller wants back in its callback.</summary>
		public object ExtraData;
		/// <summary>When set, the request is a POST of these bytes.</summary>
		public byte[] PostData;
		readonly OnHttpEvent onDone;
		WWW www;

		public HttpRequest(string url, OnHttpEvent onDone)
		{
			Url = url;
			this.onDone = onDone;
		}

		public void Send()
		{
			www = PostData == null ? new WWW(Url) : new WWW(Url, PostData);
			pending.Add(this);
			UI.EnsureUpdater();
		}

		public bool Ok { get { return www != null && www.isDone && string.IsNullOrEmpty(www.error); } }
		public bool Failed { get { return !Ok; } }
		public string Error { get { return www == null ? null : www.error; } }
		public string Text { get { return Ok ? www.text : null; } }

		/// <summary>Runs the callbacks of the requests that are done.</summary>
		internal static void Poll()
		{
			foreach (HttpRequest request in pending.ToArray())
			{
				if (!request.www.isDone) continue;
				pending.Remove(request);
				if (request.onDone == null) continue;
				try { request.onDone(request); }
				catch (Exception ex) { EngineHost.LogException(ex); }
			}
		}
	}
}
