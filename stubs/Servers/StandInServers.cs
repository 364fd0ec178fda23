// Stand-in for the project's servers, on 127.0.0.1 only: the licence check (always refuses), the
// account sign-in (always refuses) and the analytics upload (keeps what is posted and answers as
// the client expects). The players reach them through the hosts map (player/hosts.txt).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Servers
{
	public class StandInServers : IDisposable
	{
		/// <summary>What the analytics client expects in the answer when the upload was stored.</summary>
		public const string UploadAccepted = "SUCESSFULLY";

		readonly HttpListener listener = new HttpListener();
		readonly string storeFolder;
		readonly List<string> uploads = new List<string>();
		Thread worker;

		public int ActivationPort { get; private set; }
		public int AuthPort { get; private set; }
		public int AnalyticsPort { get; private set; }

		/// <summary>Each service on its own port; storeFolder keeps the uploads (null: memory only).</summary>
		public StandInServers(int activationPort, int authPort, int analyticsPort, string storeFolder)
		{
			ActivationPort = activationPort;
			AuthPort = authPort;
			AnalyticsPort = analyticsPort;
			this.storeFolder = storeFolder;
			foreach (int port in new[] { activationPort, authPort, analyticsPort })
				listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		/// <summary>The bodies posted to the analytics upload, oldest first.</summary>
		public List<string> Uploads { get { lock (uploads) return new List<string>(uploads); } }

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
			string body;
			using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			string reply;
			if (port == AnalyticsPort) reply = Store(body);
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

		public void Dispose()
		{
			if (listener.IsListening) listener.Stop();
			listener.Close();
		}
	}
}
