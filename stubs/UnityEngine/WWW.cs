// Stand-in for the engine (UnityEngine): WWW, real HTTP through HttpClient in the background and
// file:// reads; WWWForm, url-encoded or multipart bodies; and the hosts map that keeps every
// request on this machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// The request runs in a Task from the constructor on. isDone turns true once it has finished and
	/// a frame has begun since the WWW was made (a request never completes within its own frame), so
	/// `yield return www` in a loop always lets frames pass.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		class Response
		{
			public byte[] bytes;
			public string error;
			public Encoding encoding = Encoding.UTF8;
		}

		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false, AllowAutoRedirect = false, UseCookies = false });

		readonly Task<Response> task;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		readonly int startFrame = Time.frameCount;
		volatile bool sent;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		/// <summary>postData null is a GET; otherwise a POST, url-encoded unless headers give a Content-Type.</summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			Dictionary<string, string> h = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			if (headers != null) foreach (KeyValuePair<string, string> e in headers) h[e.Key] = e.Value;
			if (postData != null && !h.ContainsKey("Content-Type")) h["Content-Type"] = "application/x-www-form-urlencoded";
			task = Start((url ?? string.Empty).Trim(), postData, h);
		}

		public bool isDone { get { return task.IsCompleted && Time.frameCount != startFrame; } }
		/// <summary>The body as text (the response's charset, else UTF-8); empty until done.</summary>
		public string text
		{
			get
			{
				Response r = Result;
				return r == null ? string.Empty : TextAsset.DecodeText(r.bytes, r.encoding);
			}
		}
		public byte[] bytes
		{
			get
			{
				Response r = Result;
				return r == null || r.bytes == null ? new byte[0] : r.bytes;
			}
		}
		/// <summary>Null on success; otherwise as the engine words it, e.g. "404 Not Found".</summary>
		public string error
		{
			get
			{
				Response r = Result;
				return r == null ? null : r.error;
			}
		}
		/// <summary>1 once the request has been sent (its response began), 0 before.</summary>
		public float uploadProgress { get { return isDone || sent ? 1f : 0f; } }
		public override bool keepWaiting { get { return !isDone; } }

		/// <summary>Aborts a request still running.</summary>
		public void Dispose()
		{
			if (!task.IsCompleted) cancel.Cancel();
		}

		Response Result { get { return isDone ? task.Result : null; } }

		Task<Response> Start(string url, byte[] body, Dictionary<string, string> headers)
		{
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				string path = FilePath(url);
				return Task.Run(() => ReadFile(path));
			}
			string error;
			Uri target = EngineHost.RouteUrl(url, out error);
			if (target == null) return Task.FromResult(new Response { error = error });
			if (body == null) sent = true;
			return Task.Run(() => Fetch(target, body, headers));
		}

		static string FilePath(string url)
		{
			string rest = Uri.UnescapeDataString(url.Substring(5).TrimStart('/'));
			if (rest.Length >= 2 && rest[1] == ':') return rest;
			return "/" + rest;
		}

		Response ReadFile(string path)
		{
			Response r = new Response();
			try
			{
				r.bytes = File.ReadAllBytes(path);
			}
			catch (Exception)
			{
				r.error = "Couldn't open file " + path;
			}
			sent = true;
			return r;
		}

		async Task<Response> Fetch(Uri uri, byte[] body, Dictionary<string, string> headers)
		{
			Response r = new Response();
			HttpMethod method = body == null ? HttpMethod.Get : HttpMethod.Post;
			try
			{
				for (int redirects = 0; ; redirects++)
				{
					using (HttpRequestMessage req = new HttpRequestMessage(method, uri))
					{
						if (body != null) req.Content = new ByteArrayContent(body);
						foreach (KeyValuePair<string, string> h in headers)
						{
							if (req.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
							{
								req.Content.Headers.Remove(h.Key);
								req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
							else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
						using (HttpResponseMessage res = await client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
						{
							sent = true;
							int code = (int)res.StatusCode;
							if (code >= 300 && code < 400 && res.Headers.Location != null && redirects < 10)
							{
								// Redirects are followed here, each through the hosts map like the first address.
								string error;
								uri = EngineHost.RouteUrl(new Uri(uri, res.Headers.Location).AbsoluteUri, out error);
								if (uri == null) { r.error = error; return r; }
								if (code == 303 || ((code == 301 || code == 302) && method == HttpMethod.Post))
								{
									method = HttpMethod.Get;
									body = null;
								}
								continue;
							}
							string charset = res.Content.Headers.ContentType == null ? null : res.Content.Headers.ContentType.CharSet;
							if (!string.IsNullOrEmpty(charset))
							{
								try { r.encoding = Encoding.GetEncoding(charset.Trim('"')); }
								catch (ArgumentException) { }
							}
							using (Stream s = await res.Content.ReadAsStreamAsync(cancel.Token))
							{
								MemoryStream ms = new MemoryStream();
								byte[] buf = new byte[16384];
								int n;
								while ((n = await s.ReadAsync(buf, 0, buf.Length, cancel.Token)) > 0)
								{
									ms.Write(buf, 0, n);
								}
								r.bytes = ms.ToArray();
							}
							if (code < 200 || code >= 300) r.error = code + " " + res.ReasonPhrase;
							return r;
						}
					}
				}
			}
			catch (OperationCanceledException)
			{
				r.error = cancel.IsCancellationRequested ? "Aborted" : "Timed out";
			}
			catch (HttpRequestException ex)
			{
				SocketException se = ex.InnerException as SocketException;
				if (se != null && se.SocketErrorCode == SocketError.ConnectionRefused)
					r.error = "Failed to connect to " + uri.Host + " port " + uri.Port + ": Connection refused";
				else if (se != null && se.SocketErrorCode == SocketError.HostNotFound)
					r.error = "Couldn't resolve host '" + uri.Host + "'";
				else r.error = ex.Message;
			}
			catch (Exception ex)
			{
				r.error = ex.Message;
			}
			sent = true;
			return r;
		}

		const string Forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";

		/// <summary>Form-style escaping of the UTF-8 bytes: space becomes '+', others outside plain ASCII "%xx".</summary>
		public static string EscapeURL(string s)
		{
			if (s == null) return null;
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (byte b in Encoding.UTF8.GetBytes(s))
			{
				if (b == ' ') sb.Append('+');
				else if (b < 32 || b > 126 || Forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
				else sb.Append((char)b);
			}
			return sb.ToString();
		}
	}

	/// <summary>Url-encoded while it holds only fields; multipart/form-data once it holds binary data.</summary>
	public class WWWForm
	{
		class Field
		{
			public string name;
			public string text;
			public byte[] data;
			public string fileName;
			public string mimeType;
		}

		readonly List<Field> fields = new List<Field>();
		readonly string boundary = "----WWWForm" + Guid.NewGuid().ToString("N");
		bool containsFiles;

		public void AddField(string fieldName, string value)
		{
			value = value ?? string.Empty;
			fields.Add(new Field { name = fieldName, text = value, data = Encoding.UTF8.GetBytes(value) });
		}

		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		/// <summary>The file name defaults to fieldName + ".dat", the type to application/octet-stream.</summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			containsFiles = true;
			fields.Add(new Field { name = fieldName, data = contents ?? new byte[0], fileName = fileName ?? fieldName + ".dat", mimeType = mimeType ?? "application/octet-stream" });
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = containsFiles ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				if (!containsFiles)
				{
					StringBuilder sb = new StringBuilder();
					foreach (Field f in fields)
					{
						if (sb.Length > 0) sb.Append('&');
						sb.Append(WWW.EscapeURL(f.name)).Append('=').Append(WWW.EscapeURL(f.text));
					}
					return Encoding.UTF8.GetBytes(sb.ToString());
				}
				MemoryStream ms = new MemoryStream();
				foreach (Field f in fields)
				{
					string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"";
					if (f.fileName != null) head += "; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mimeType;
					else head += "\r\nContent-Type: text/plain; charset=utf-8";
					Write(ms, head + "\r\n\r\n");
					ms.Write(f.data, 0, f.data.Length);
					Write(ms, "\r\n");
				}
				Write(ms, "--" + boundary + "--\r\n");
				return ms.ToArray();
			}
		}

		static void Write(MemoryStream ms, string s)
		{
			byte[] b = Encoding.UTF8.GetBytes(s);
			ms.Write(b, 0, b.Length);
		}
	}

	public static partial class EngineHost
	{
		// The project calls fixed hosts by name (analytics, activation, accounts). Their stand-ins run
		// on this machine, so each name maps here to "127.0.0.1:port", and WWW (and PowerUI's
		// HttpRequest, through RouteUrl) refuses any host that is neither mapped nor loopback before a
		// request is made: no run or test may reach an address off this machine.
		/// <summary>Host name → "127.0.0.1:port".</summary>
		public static readonly Dictionary<string, string> Hosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>Reads lines "name=127.0.0.1:port" into Hosts; blank lines and # comments are skipped.</summary>
		public static void LoadHosts(string file)
		{
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				int eq = line.IndexOf('=');
				if (eq <= 0) throw new FormatException(file + ": expected name=127.0.0.1:port, not '" + line + "'");
				Hosts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}

		/// <summary>
		/// Where an http(s) URL may be requested: a mapped host becomes http://127.0.0.1:port with the same
		/// path and query, a loopback host stays as it is; anything else gives null and the engine's error.
		/// </summary>
		internal static Uri RouteUrl(string url, out string error)
		{
			error = null;
			if (url.IndexOf("://", StringComparison.Ordinal) < 0) url = "http://" + url;
			Uri u;
			if (!Uri.TryCreate(url, UriKind.Absolute, out u))
			{
				error = "Malformed URL";
				return null;
			}
			if (u.Scheme != Uri.UriSchemeHttp && u.Scheme != Uri.UriSchemeHttps)
			{
				error = "Unsupported protocol";
				return null;
			}
			string target;
			if (Hosts.TryGetValue(u.Host, out target))
			{
				Uri mapped;
				if (Uri.TryCreate("http://" + target + u.PathAndQuery, UriKind.Absolute, out mapped) && IsLoopback(mapped.Host)) return mapped;
			}
			else if (IsLoopback(u.Host)) return u;
			error = "Couldn't resolve host '" + u.Host + "'";
			return null;
		}

		static bool IsLoopback(string host)
		{
			if (string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)) return true;
			IPAddress ip;
			return IPAddress.TryParse(host.Trim('[', ']'), out ip) && IPAddress.IsLoopback(ip);
		}
	}
}
