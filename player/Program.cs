// The start: builds the host, starts scene 0 (or with "installer", the installer's first scene) and
// reads the user's commands from standard input. With -batchmode, as Unity's player, it takes no
// input and runs until the scripts quit; with -logFile <path>, the log goes to that file.
using System;
using System.IO;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Environment.GetEnvironmentVariable("PLAYER_DATA");
			if (string.IsNullOrEmpty(data))
				data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "lessons-player");
			int log = Array.IndexOf(args, "-logFile");
			if (log >= 0 && log + 1 < args.Length)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(args[log + 1])));
				EngineHost.LogWriter = new StreamWriter(args[log + 1]) { AutoFlush = true };
			}
			PlayerHost host = new PlayerHost(data);
			host.RealTime = true;
			if (Array.IndexOf(args, "installer") >= 0) host.StartInstaller();
			else host.Start();
			host.Frames(PlayerHost.SettleFrames);
			if (Array.IndexOf(args, "-batchmode") >= 0)
			{
				while (!host.Quitting) host.Frames(1);
				return 0;
			}
			Console.WriteLine("ready; type 'help' for the commands");
			string line;
			while (!host.Quitting && (line = Console.ReadLine()) != null)
			{
				string answer = host.Execute(line);
				if (answer == null) break;
				if (answer.Length > 0) Console.WriteLine(answer);
			}
			return 0;
		}
	}
}
