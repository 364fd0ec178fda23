// Stand-in for the engine (UnityEngine): Application, Debug, SystemInfo and the inspector attributes.
// Debug.Log lines go to standard output; the host's settings give the data folders and platform.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback logCallback;

		public static int loadedLevel { get { return EngineHost.LoadedLevel; } }
		public static string loadedLevelName { get { return EngineHost.LoadedLevelName; } }
		/// <summary>
		/// Fixed true here; in Unity it is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Fixed false here; Unity gives true when the code runs inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool genuine { get { return true; } }
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static string dataPath { get { return EngineHost.DataPath; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(EngineHost.PersistentDataPath); return EngineHost.PersistentDataPath; } }
		public static string absoluteURL { get { return EngineHost.AbsoluteURL; } }

		public static void LoadLevel(int index) { EngineHost.RequestLoad(index, false); }
		public static void LoadLevel(string name) { EngineHost.RequestLoad(name, false); }
		public static void LoadLevelAdditive(int index) { EngineHost.RequestLoad(index, true); }
		public static void LoadLevelAdditive(string name) { EngineHost.RequestLoad(name, true); }
		/// <summary>
		/// Unity loads the level over later frames; here EngineHost.Frame completes the load and
		/// the returned operation at the end of the frame the request was made in.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(int index) { return EngineHost.RequestLoad(index, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestLoad(name, false); }
		public static bool CanStreamedLevelBeLoaded(string name) { return EngineHost.HasScene(name); }
		public static bool CanStreamedLevelBeLoaded(int index) { return EngineHost.HasScene(index); }

		/// <summary>
		/// Unlike Unity's player, the process keeps running: EngineHost.Quit only broadcasts
		/// OnApplicationQuit once and sets QuitRequested, which ends EngineHost.Frames.
		/// </summary>
		public static void Quit() { EngineHost.Quit(); }

		/// <summary>No browser here: the address is logged and kept for the host.</summary>
		public static void OpenURL(string url)
		{
			EngineHost.OpenedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

		public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
		/// <summary>Nothing is rendered here: the file is a blank image of the screen's size.</summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			Texture2D blank = new Texture2D(Screen.width * Math.Max(1, superSize), Screen.height * Math.Max(1, superSize));
			File.WriteAllBytes(Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename), blank.EncodeToPNG());
		}
	}

	public static partial class EngineHost
	{
		public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
		public static string DataPath = Path.Combine(Directory.GetCurrentDirectory(), "Data");
		public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "player-data");
		/// <summary>Where a web build would run from; empty for a desktop build.</summary>
		public static string AbsoluteURL = string.Empty;
		/// <summary>The player's command line, the program first: by default this process's.</summary>
		public static string[] CommandLine = Environment.GetCommandLineArgs();
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>Everything logged, for the host and the tests.</summary>
		public static readonly List<string> LogLines = new List<string>();
		/// <summary>Log lines are written here; null keeps them silent.</summary>
		public static System.IO.TextWriter LogWriter = Console.Out;

		internal static void Write(string line, LogType type)
		{
			LogLines.Add(line);
			if (LogWriter != null) LogWriter.WriteLine(line);
			// The stack trace is always empty here, whereas Unity passes one to the callback.
			if (Application.logCallback != null) Application.logCallback(line, string.Empty, type);
		}
	}

	public static class Debug
	{

		public static void Log(object message) { EngineHost.Write(Text(message), LogType.Log); }
		/// <summary>
		/// The context is ignored here; Unity uses it to highlight the object in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		/// <summary>
		/// The "Warning: ", "Error: " and "Exception: " prefixes are this stub's own; Unity does
		/// not add them to the message text.
		/// </summary>
		public static void LogWarning(object message) { EngineHost.Write("Warning: " + Text(message), LogType.Warning); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { EngineHost.Write("Error: " + Text(message), LogType.Error); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { EngineHost.Write("Exception: " + exception, LogType.Exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

	/// <summary>This machine, as far as .NET tells it.</summary>
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return EngineHost.DeviceId; } }
		public static string deviceName { get { return Environment.MachineName; } }
		/// <summary>
		/// Fixed value here, as are the graphics and supports values below; Unity reports the real
		/// hardware.
		/// </summary>
		public static string deviceModel { get { return "PC"; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static string graphicsDeviceName { get { return "None"; } }
		public static string graphicsDeviceVersion { get { return "None"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static int maxTextureSize { get { return 4096; } }
		public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
		public static bool supports3DTextures { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsInstancing { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsShadows { get { return false; } }
		public static int supportsStencil { get { return 0; } }
		public static bool supportsVertexPrograms { get { return false; } }
		public static bool supportsVibration { get { return false; } }
	}

	public enum NPOTSupport { None = 0, Restricted = 1, Full = 2 }

	public static partial class EngineHost
	{
		/// <summary>The device id that SystemInfo reports; the host may set its own.</summary>
		public static string DeviceId = Environment.MachineName.ToLowerInvariant() + "-device";
	}

	// Inspector attributes: markers only.
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	/// <summary>
	/// The limits are dropped here; Unity's RangeAttribute keeps them in its min and max fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
	[AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
}
