// The installer, run in a copy of installer/ as its working folder. As the runtime it installs the
// offline package into the chosen folder with its launchers and opens it, refuses without the terms
// accepted, downloads a package through the hosts map, and shows the connection and package
// messages. As the service it starts the runtime (the player, through programs.txt) and waits for
// it: the success code ends it quietly; without it the crash report goes to the analytics stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Servers;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class InstallerTests : HostTest
	{
		/// <summary>
		/// The copied installer folder, a home for shortcuts and the install folder, all inside the
		/// test's data folder so that the base Dispose deletes them.
		/// </summary>
		readonly string folder, home, target;
		/// <summary>
		/// Values this class changes, saved when the test object is built and restored in Dispose.
		/// </summary>
		readonly string oldFolder = Environment.CurrentDirectory, oldHome = Environment.GetEnvironmentVariable("HOME"), oldData = Environment.GetEnvironmentVariable("PLAYER_DATA");
		readonly StandInServers servers = new StandInServers(FreePort(), FreePort(), FreePort(), null);

		public InstallerTests()
		{
			folder = Path.Combine(DataFolder, "installer");
			home = Path.Combine(DataFolder, "home");
			target = Path.Combine(DataFolder, "Lessons");
			string source = AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(source, "installer", "resources"))) source = Path.GetDirectoryName(source);
			foreach (string file in Directory.GetFiles(Path.Combine(source, "installer"), "*", SearchOption.AllDirectories))
			{
				// Keeps each file's path relative to installer/, so the copy has the same tree.
				string copy = Path.Combine(folder, Path.GetRelativePath(Path.Combine(source, "installer"), file));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			Directory.SetCurrentDirectory(folder);
			// Shortcuts are written under HOME, where the first test looks for them on the desktop
			// and in .local/share/applications.
			Environment.SetEnvironmentVariable("HOME", home);
			Environment.SetEnvironmentVariable("PLAYER_DATA", DataFolder);
			servers.Start();
			// Only analytics.example is mapped, so any other host, such as the download host, is
			// refused until a test maps it.
			EngineHost.Hosts["analytics.example"] = "127.0.0.1:" + servers.AnalyticsPort;
		}

		public override void Dispose()
		{
			// Restores the constructor's changes, then stops the servers before the base class
			// deletes the data folder and checks for script errors.
			Directory.SetCurrentDirectory(oldFolder);
			Environment.SetEnvironmentVariable("HOME", oldHome);
			Environment.SetEnvironmentVariable("PLAYER_DATA", oldData);
			// Service sets a batch command line; it is put back to the process's real arguments.
			EngineHost.CommandLine = Environment.GetCommandLineArgs();
			servers.Dispose();
			base.Dispose();
		}

		/// <summary>Frames in real time until the condition holds, for at most that many seconds.</summary>
		static bool Until(Func<bool> condition, int seconds)
		{
			// Real time, not a frame count, bounds the wait; each pass runs one frame and then
			// sleeps 2 ms.
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!condition() && DateTime.Now < end)
			{
				EngineHost.Frames(1);
				Thread.Sleep(2);
			}
			// The condition is read once more at the end, so one that turns true just as the time
			// runs out still passes.
			return condition();
		}

		/// <summary>
		/// Exact match against the text of any IMGUI control drawn now.
		/// </summary>
		static bool Shows(string text) { return EngineHost.GuiControls.Any(c => c.Text == text); }

		/// <summary>The installer started by hand: the service's scene, which loads the runtime's.</summary>
		void Runtime()
		{
			Host.StartInstaller();
			Host.Frames(3);
			// After 3 frames the service's scene has handed over to the runtime's scene.
			Assert.Equal("InstallerRuntime", Application.loadedLevelName);
		}

		void ChooseFolderAndInstall()
		{
			Host.Click("FolderInput");
			// 200 backspaces clear a prefilled path of up to that length before the target is
			// typed.
			Host.Type(new string('\b', 200) + target);
			// Ticks the terms box here; the first test accepts the terms through the terms dialog
			// instead.
			Host.Click("TermsCheckbox");
			Host.Click("InstallButton");
		}

		[Fact]
		public void TheOfflinePackageUnpacksIntoTheChosenFolderWithItsShortcutsAndOpens()
		{
			Runtime();
			Host.Click("TermsButton");
			Host.Click("I accept the terms of use");
			Host.Click("FolderInput");
			Host.Type(new string('\b', 200) + target);
			Host.Click("InstallButton");
			// Unpacking runs while frames go on; the Open button appearing marks its end, waited
			// for up to 10 seconds.
			Assert.True(Until(() => GameObject.Find("OpenButton") != null, 10));
			Assert.Contains("Lessons is installed.", NGUIHost.VisibleLabels());
			Assert.True(File.Exists(Path.Combine(target, "Lessons_Data", "README.txt")));
			// The launchers hold the player assembly's full path in quotes, found on disk through
			// the PlayerHost type.
			string player = "\"" + typeof(Player.PlayerHost).Assembly.Location + "\"";
			Assert.Contains(player, File.ReadAllText(Path.Combine(home, "Desktop", "Lessons.desktop")));
			Assert.Contains(player, File.ReadAllText(Path.Combine(home, ".local", "share", "applications", "DradeVo", "Lessons.desktop")));

			string opened = Path.Combine(DataFolder, "opened");
			// Lessons.exe is mapped to a command that creates a marker file, so opening the
			// install can be seen on disk.
			XProcess.Programs["Lessons.exe"] = new[] { "touch", opened };
			Host.Click("OpenButton");
			Assert.True(Until(() => Host.Quitting && File.Exists(opened), 10));
			// The runtime writes the success code into output.dat in its working folder as it
			// quits.
			Assert.Equal(InstallerService.CODE_TRUE, File.ReadAllText(Path.Combine(folder, "output.dat")));
		}

		[Fact]
		public void WithoutAConnectionOrTheTermsAcceptedTheInstallIsRefusedWithItsMessage()
		{
			Runtime();
			// A copy of the hosts map, restored once the empty map has produced the connection
			// message.
			Dictionary<string, string> hosts = new Dictionary<string, string>(EngineHost.Hosts);
			EngineHost.Hosts.Clear();
			Host.Click("InstallButton");
			Assert.True(Shows("There is no internet connection. Check it and try again."));
			Host.Click("OK");
			foreach (KeyValuePair<string, string> h in hosts) EngineHost.Hosts[h.Key] = h.Value;
			Host.Click("InstallButton");
			// With the connection back, the unaccepted terms stop the install before any run
			// starts: no ModeRunning object, and ModeStart after OK.
			Assert.True(Shows("Read and accept the terms of use before you install."));
			// Assert.False on a GameObject uses Unity's conversion to bool, which is false for a
			// missing object.
			Assert.False(GameObject.Find("ModeRunning"));
			Host.Click("OK");
			Assert.False(Shows("Read and accept the terms of use before you install."));
			Assert.True(GameObject.Find("ModeStart"));
		}

		/// <summary>The package list with one package that has only an online file, at that address.</summary>
		void OnlinePackage(string url)
		{
			// Overwrites the package list copied from installer/resources.
			File.WriteAllText(Path.Combine(folder, "resources", "packages.xml"),
				"<packages><package><name>Lessons</name><shortcut>%name%</shortcut><file><online>" + url + "</online></file></package></packages>");
		}

		[Fact]
		public void AnOnlinePackageIsDownloadedThroughTheHostsMapAndUnpacked()
		{
			// The bundled offline zip, served from a local HttpListener under the download host's
			// name.
			byte[] zip = File.ReadAllBytes(Path.Combine(folder, "resources", "packages", "lessons.zip"));
			int port = FreePort();
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			// BeginGetContext is called once, so only one request is answered.
			listener.BeginGetContext(r =>
			{
				HttpListenerContext c = listener.EndGetContext(r);
				c.Response.OutputStream.Write(zip, 0, zip.Length);
				c.Response.Close();
			}, null);
			EngineHost.Hosts["downloads.example"] = "127.0.0.1:" + port;
			OnlinePackage("http://downloads.example/lessons.zip");
			Runtime();
			ChooseFolderAndInstall();
			Assert.True(Until(() => GameObject.Find("OpenButton") != null, 10));
			Assert.True(File.Exists(Path.Combine(target, "Lessons.exe")));
			listener.Close();
		}

		[Fact]
		public void ADownloadTheHostsMapRefusesShowsTheConnectionMessageAndWaits()
		{
			// Only online packages, so there is no packages folder.
			OnlinePackage("http://downloads.example/lessons.zip");
			// The hosts map has no entry for downloads.example, so the download is refused: the
			// connection message comes first, then the waiting label.
			Directory.Delete(Path.Combine(folder, "resources", "packages"), true);
			Runtime();
			ChooseFolderAndInstall();
			Assert.True(Until(() => Shows("There is no internet connection. Check it and try again."), 5));
			Assert.True(Until(() => NGUIHost.VisibleLabels().Contains("Waiting for the internet connection..."), 5));
		}

		[Fact]
		public void WithNoPackageSelectedTheChoiceIsRefusedWithItsMessage()
		{
			string package = "<package><name>N</name><shortcut>%name%</shortcut><file><offline>lessons.zip</offline></file></package>";
			// The template has one capital N, inside its name tag, so Replace yields two offline
			// packages, Lessons and Extras.
			File.WriteAllText(Path.Combine(folder, "resources", "packages.xml"), "<packages>" + package.Replace("N", "Lessons") + package.Replace("N", "Extras") + "</packages>");
			Runtime();
			Host.Click("ChooseButton");
			Host.Frames(1);
			// Clicks every button with blank text, taken as the package logos; ToList fixes the
			// set before the clicks change the controls, and IMGUI rects count y from the top, so
			// y is flipped against Screen.height.
			foreach (GuiControl logo in EngineHost.GuiControls.Where(c => c.Kind == "Button" && c.Text.Length == 0).ToList())
				Host.ClickAt(logo.Rect.center.x, Screen.height - logo.Rect.center.y);
			Host.Click("Save");
			Assert.True(Shows("Select at least one package to install."));
		}

		/// <summary>The service as from a terminal; its runtime is the player as programs.txt has it, its input piped in.</summary>
		void Service(string input)
		{
			string[] runtime = XProcess.Programs["Setup.exe"];
			// Wraps the runtime's command in sh: printf turns each \n in the input into a newline
			// and writes it into a pipe, and exec "$@" runs the original command reading from that
			// pipe, with the lone "sh" as $0.
			XProcess.Programs["Setup.exe"] = new[] { "sh", "-c", "printf '" + input + "' | exec \"$@\"", "sh" }.Concat(runtime).ToArray();
			// The -batchmode argument makes the installer start as the service.
			EngineHost.CommandLine = new[] { "Setup.exe", "-batchmode" };
			Host.StartInstaller();
		}

		[Fact]
		public void TheServiceEndsOnTheRuntimesSuccessCode()
		{
			Service("click ExitButton\\n");
			Assert.True(Until(() => Host.Quitting, 30));
			Assert.Equal(InstallerService.CODE_TRUE, File.ReadAllText(Path.Combine(folder, "output.dat")));
			// A clean exit uploads no crash report.
			Assert.DoesNotContain(servers.Uploads, u => u.Contains("security|crash"));
		}

		[Fact]
		public void WithoutTheSuccessCodeTheServiceSendsTheRuntimesLogAsACrashReport()
		{
			Service("quit\\n");
			Assert.True(Until(() => Host.Quitting, 30));
			Assert.Equal(InstallerService.CODE_FALSE, File.ReadAllText(Path.Combine(folder, "output.dat")));
			// Exactly one crash upload arrives, and it carries the runtime's log with its window
			// mode line.
			string report = servers.Uploads.Single(u => u.Contains("name=\"security|crash\""));
			Assert.Contains("Window mode: Default", report);
		}
	}
}
