// Stand-in for the project's servers, on 127.0.0.1 only: the licence check (always refuses), the
// account sign-in (always refuses), the analytics upload (keeps what is posted and answers as
// the client expects) and the developer's build upload (keeps the posted file). The players reach
// them through the hosts map (player/hosts.txt).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;

namespace Servers
{
	public class StandInServers : IDisposable
	{
		/// <summary>What the analytics client expects in the answer when the upload was stored.</summary>
		public const string UploadAccepted = "SUCESSFULLY";

		readonly HttpListener listener = new HttpListener();
		readonly string storeFolder;
		readonly List<string> uploads = new List<string>();
		readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		Thread worker;

		public int ActivationPort { get; private set; }
		public int AuthPort { get; private set; }
		public int AnalyticsPort { get; private set; }
		public int BuildUploadPort { get; private set; }

		/// <summary>Each service on its own port (the build upload only when its port is given); storeFolder keeps the uploads (null: memory only).</summary>
		public StandInServers(int activationPort, int authPort, int analyticsPort, string storeFolder, int buildUploadPort = 0)
		{
			ActivationPort = activationPort;
			AuthPort = authPort;
			AnalyticsPort = analyticsPort;
			BuildUploadPort = buildUploadPort;
			this.storeFolder = storeFolder;
			foreach (int port in new[] { activationPort, authPort, analyticsPort, buildUploadPort })
				if (port != 0) listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		/// <summary>The bodies posted to the analytics upload, oldest first.</summary>
		public List<string> Uploads { get { lock (uploads) return new List<string>(uploads); } }

		/// <summary>The files posted to the build upload, by their file name.</summary>
		public Dictionary<string, byte[]> Files { get { lock (files) return new Dictionary<string, byte[]>(files); } }

		public void Start()
		{
			listener.Start();
			worker = new Thread(Serve) { IsBackground = true };
			worker.Start();
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (HttpListenerException) { return; }
				catch (ObjectDisposedException) { return; }
				try { Answer(context); }
				catch (Exception ex) { Console.Error.WriteLine(ex); }
			}
		}

		void Answer(HttpListenerContext context)
		{
			int port = context.Request.LocalEndPoint.Port;
			string body = string.Empty;
			if (port != BuildUploadPort)
				using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			string reply;
			if (port == BuildUploadPort) reply = StoreFiles(context.Request);
			else if (port == AnalyticsPort) reply = Store(body);
			// The account sign-in: "::ERROR::4::" is the client's wrong e-mail or password.
			else if (port == AuthPort) reply = "::ERROR::4::";
			// The licence check: "::ERROR::1::" is the client's invalid key. No key passes.
			else reply = "::ERROR::1::";
			Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " -> " + reply);
			byte[] bytes = Encoding.UTF8.GetBytes(reply);
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		string Store(string body)
		{
			if (body.Length == 0) return "::ERROR::EMPTY::";
			lock (uploads)
			{
				uploads.Add(body);
				if (storeFolder != null)
				{
					Directory.CreateDirectory(storeFolder);
					File.WriteAllText(Path.Combine(storeFolder, "upload-" + uploads.Count.ToString("D5") + ".txt"), body);
				}
			}
			return UploadAccepted;
		}

		/// <summary>Keeps each file of a multipart form under its file name; answers what was stored.</summary>
		string StoreFiles(HttpListenerRequest request)
		{
			MediaTypeHeaderValue type;
			if (!MediaTypeHeaderValue.TryParse(request.ContentType, out type) || type.Boundary.Length == 0) return "::ERROR::NOFILE::";
			MultipartReader reader = new MultipartReader(HeaderUtilities.RemoveQuotes(type.Boundary).Value, request.InputStream);
			List<string> stored = new List<string>();
			for (MultipartSection section; (section = reader.ReadNextSectionAsync().Result) != null; )
			{
				ContentDispositionHeaderValue disposition;
				if (!ContentDispositionHeaderValue.TryParse(section.ContentDisposition, out disposition) || !disposition.IsFileDisposition()) continue;
				string name = Path.GetFileName(HeaderUtilities.RemoveQuotes(disposition.FileName).Value);
				MemoryStream data = new MemoryStream();
				section.Body.CopyTo(data);
				lock (files) files[name] = data.ToArray();
				if (storeFolder != null)
				{
					Directory.CreateDirectory(storeFolder);
					File.WriteAllBytes(Path.Combine(storeFolder, name), data.ToArray());
				}
				stored.Add(name + " (" + data.Length + " bytes)");
			}
			return stored.Count == 0 ? "::ERROR::NOFILE::" : "stored " + string.Join(", ", stored);
		}

		public void Dispose()
		{
			if (listener.IsListening) listener.Stop();
			listener.Close();
		}
	}
}
