// Starts the stand-in servers on the ports that player/hosts.txt names, until Enter or Ctrl+C.
using System;
using System.IO;
using System.Threading;

namespace Servers
{
	/// <summary>
	/// Serves until Enter is pressed or, when input is redirected, until the process ends.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string store = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "analytics-uploads");
			using (StandInServers servers = new StandInServers(8765, 8766, 8767, store, 8768))
			{
				servers.Start();
				Console.WriteLine("licence check on 127.0.0.1:8765, sign-in on 8766, analytics on 8767, build upload on 8768; uploads go to " + store);
				Console.WriteLine("press Enter to stop");
				if (Console.IsInputRedirected) Thread.Sleep(Timeout.Infinite);
				Console.ReadLine();
			}
			return 0;
		}
	}
}
