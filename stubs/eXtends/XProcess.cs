// Replacement of the utility library (eXtends): processes, the environment and shortcuts, used by
// the Windows installer. Processes and special folders are the real ones of this machine.
using System;
using System.Diagnostics;
using System.IO;

public class XProcess
{
	public enum WindowMode { Default }

	readonly Process process;

	XProcess(Process process) { this.process = process; }

	/// <summary>Starts the program; one that can't be started is logged and counts as exited at once.</summary>
	public static XProcess Start(string path, string arguments)
	{
		try
		{
			ProcessStartInfo info = new ProcessStartInfo(XPath.Native(path), arguments);
			info.UseShellExecute = false;
			return new XProcess(Process.Start(info));
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError("XProcess: can't start '" + path + "': " + ex.Message);
			return new XProcess(null);
		}
	}

	public bool hasExited { get { return process == null || process.HasExited; } }

	/// <summary>No windows here: the request is logged.</summary>
	public void SetWindowMode(WindowMode mode) { UnityEngine.Debug.Log("Process window mode: " + mode); }

	/// <summary>No windows here: the request is logged.</summary>
	public void Focus() { UnityEngine.Debug.Log("Process window focus"); }
}

public static class XEnvironment
{
	public static string currentDirectory { get { return Environment.CurrentDirectory; } }
	/// <summary>The program's command line, the program itself first.</summary>
	public static string[] commandLineArguments { get { return Environment.GetCommandLineArgs(); } }
	/// <summary>The system's program folder; empty where the system has none (as on Linux).</summary>
	public static string programFilesPath { get { return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles); } }
}

public static class XShortcut
{
	public enum Type { Desktop, Start }

	/// <summary>
	/// A Windows shortcut (.lnk) can't be made here: the shortcut is a small text file at the same
	/// place (the desktop, or the start menu's programs under the category) that names the target.
	/// Where the system has no such folder, nothing is made and that is logged.
	/// </summary>
	public static void Create(string target, string name, Type type, string category)
	{
		string folder = Environment.GetFolderPath(type == Type.Desktop ? Environment.SpecialFolder.DesktopDirectory : Environment.SpecialFolder.Programs);
		if (string.IsNullOrEmpty(folder))
		{
			UnityEngine.Debug.Log("XShortcut: no " + type + " folder on this system for '" + name + "'");
			return;
		}
		if (!string.IsNullOrEmpty(category)) folder = Path.Combine(folder, category);
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, name + ".lnk"), XPath.Native(target) + Environment.NewLine);
	}
}
