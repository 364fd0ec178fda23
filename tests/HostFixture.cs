// Each test starts a fresh engine through the player's host, with its own data folder; the engine
// is one static world, so tests run one at a time.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public abstract class HostTest : IDisposable
	{
		protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "player-tests", Guid.NewGuid().ToString("N"));
		protected readonly PlayerHost Host;

		protected HostTest()
		{
			Host = new PlayerHost(DataFolder);
			EngineHost.LogWriter = null;
			// Each test is a new run of the app, whose clock starts again: DragByCollider's static
			// memory of its last hit, set on an earlier run's clock, starts again too.
			System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
			typeof(DragByCollider).GetField("timeLastHit", hidden).SetValue(null, -1f);
			typeof(DragByCollider).GetField("distLastHit", hidden).SetValue(null, -1f);
		}

		/// <summary>
		/// Loads a scene that this test builds, as the player loads a registered one; a lesson's takes
		/// the lesson's name, by which its pages are found.
		/// </summary>
		protected void LoadTestScene(Action build, string name = "TestScene")
		{
			EngineHost.RegisterScene(99, name, build);
			Host.Load(name);
		}

		/// <summary>A port free on this machine now, for a stand-in server.</summary>
		protected static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>Frames for a menu to read every lesson's header into its index (two frames a lesson).</summary>
		protected const int MenuFrames = 40;

		/// <summary>The full menu, built as the menu scene's builder makes it: no test can pass the licence check that leads to it.</summary>
		protected void OpenFullMenu()
		{
			LoadTestScene(() =>
			{
				Camera uiCamera;
				GameObject area = MenuScene.Rig(out uiCamera);
				MenuScene.FullMenu(area, uiCamera);
			});
			Host.Frames(MenuFrames);
		}

		/// <summary>An analytics upload as posted: the client escapes each value before the form escapes it again.</summary>
		protected static string Decoded(string body)
		{
			return WebUtility.UrlDecode(WebUtility.UrlDecode(body));
		}

		public virtual void Dispose()
		{
			string errors = string.Join("\n", EngineHost.Exceptions);
			EngineHost.Reset();
			EngineHost.LogWriter = Console.Out;
			// The app works in the data folder; the test leaves it before it goes.
			Directory.SetCurrentDirectory(AppContext.BaseDirectory);
			try { Directory.Delete(DataFolder, true); } catch (IOException) { }
			Assert.True(errors.Length == 0, "the scripts threw:\n" + errors);
		}
	}
}
