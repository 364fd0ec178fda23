// Replacement of the utility library (eXtends): the running application, its platform, the web
// domain check, the browser and the current scene, answered from the engine stand-in.
using System;
using UnityEngine;

public static class XApplication
{
	public enum WindowMode { Default, WIN_MODE_MINIMIZED }

	public static bool isEditor { get { return Application.isEditor; } }

	/// <summary>True for an instance started without a window (Unity's -batchmode or -nographics).</summary>
	public static bool isTerminal
	{
		get
		{
			foreach (string arg in XEnvironment.commandLineArguments)
				if (arg == "-batchmode" || arg == "-nographics") return true;
			return false;
		}
	}

	/// <summary>No window here: the request is logged.</summary>
	public static void SetWindowMode(WindowMode mode) { Debug.Log("Window mode: " + mode); }

	/// <summary>No window here: the request is logged.</summary>
	public static void Focus() { Debug.Log("Window focus"); }
}

public static class XApplicationPlatform
{
	public static RuntimePlatform platform { get { return Application.platform; } }
	public static bool isiOS { get { return Application.platform == RuntimePlatform.IPhonePlayer; } }
}

/// <summary>Where the build runs, from Application.absoluteURL (empty for a desktop build).</summary>
public static class XApplicationSecurity
{
	/// <summary>A desktop build, or a web build loaded from a local file.</summary>
	public static bool isRunningLocal
	{
		get
		{
			string url = Application.absoluteURL;
			return string.IsNullOrEmpty(url) || url.StartsWith("file:", StringComparison.OrdinalIgnoreCase);
		}
	}

	/// <summary>A web build whose host is the domain, or (with includeSubdomains) a subdomain of it.</summary>
	public static bool IsRunningOnDomain(string domain, bool includeSubdomains)
	{
		Uri uri;
		if (string.IsNullOrEmpty(domain) || !Uri.TryCreate(Application.absoluteURL, UriKind.Absolute, out uri)) return false;
		if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) return false;
		string host = uri.Host.ToLowerInvariant();
		domain = domain.ToLowerInvariant();
		return host == domain || (includeSubdomains && host.EndsWith("." + domain, StringComparison.Ordinal));
	}
}

public static class XBrowser
{
	/// <summary>No browser here: the address is logged and kept for the host, as Application.OpenURL does.</summary>
	public static void Redirect(string url)
	{
		EngineHost.OpenedUrls.Add(url);
		Debug.Log("Redirect: " + url);
	}
}

namespace eXtends
{
	public static class XScene
	{
		/// <summary>The name of the loaded scene.</summary>
		public static string current { get { return Application.loadedLevelName; } }
	}
}
