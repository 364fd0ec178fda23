// Replacement of the utility library (eXtends): processes, the environment and shortcuts, used by
// the Windows installer. Processes and special folders are the real ones of this machine; the
// Windows programs that the code starts are mapped to the commands that stand for them here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

public class XProcess
{
	public enum WindowMode { Default }

	readonly Process process;

	XProcess(Process process) { this.process = process; }

	/// <summary>
	/// The Windows programs (Unity player builds such as "Setup.exe") by file name, each mapped by the
	/// host to the command that stands for it on this machine: the program, then its first arguments.
	/// </summary>
	public static readonly Dictionary<string, string[]> Programs = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

	/// <summary>
	/// Starts the program, through its command in Programs where it has one, with the arguments after
	/// that command's own; one that can't be started is logged and counts as exited at once.
	/// </summary>
	public static XProcess Start(string path, string arguments)
	{
		try
		{
			string[] command;
			ProcessStartInfo info = new ProcessStartInfo(XPath.Native(path), arguments);
			if (Programs.TryGetValue(XPath.GetFileName(path), out command))
			{
				info = new ProcessStartInfo(command[0]);
				for (int i = 1; i < command.Length; i++) info.ArgumentList.Add(command[i]);
				foreach (string argument in arguments.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) info.ArgumentList.Add(argument);
			}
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
	/// <summary>The player's command line, the program itself first.</summary>
	public static string[] commandLineArguments { get { return UnityEngine.EngineHost.CommandLine; } }
	/// <summary>The system's program folder; where the system has none (as on Linux), /opt, where add-on programs go, in the callers' form.</summary>
	public static string programFilesPath
	{
		get
		{
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			return folder.Length > 0 ? folder : "\\opt";
		}
	}
}

public static class XShortcut
{
	public enum Type { Desktop, Start }

	/// <summary>
	/// A Windows shortcut (.lnk) has no meaning here: the shortcut is this system's launcher file
	/// (name.desktop) on the desktop, or in the menu's folder (applications in the user's data
	/// folder) under the category. It runs the target's command in XProcess.Programs, else the target.
	/// </summary>
	public static void Create(string target, string name, Type type, string category)
	{
		string folder = type == Type.Desktop
			? Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory, Environment.SpecialFolderOption.DoNotVerify)
			: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "applications");
		if (!string.IsNullOrEmpty(category)) folder = Path.Combine(folder, category);
		Directory.CreateDirectory(folder);
		string[] command;
		if (!XProcess.Programs.TryGetValue(XPath.GetFileName(target), out command)) command = new[] { XPath.Native(target) };
		string exec = string.Join(" ", Array.ConvertAll(command, part => "\"" + part + "\""));
		File.WriteAllText(Path.Combine(folder, name + ".desktop"), "[Desktop Entry]\nType=Application\nName=" + name + "\nExec=" + exec + "\nTerminal=true\n");
	}
}
