// The start: builds the host, starts scene 0 and reads the user's commands from standard input.
using System;
using System.IO;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Environment.GetEnvironmentVariable("PLAYER_DATA");
			if (string.IsNullOrEmpty(data))
				data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "lessons-player");
			PlayerHost host = new PlayerHost(data);
			host.RealTime = true;
			host.Start();
			host.Frames(PlayerHost.SettleFrames);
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
