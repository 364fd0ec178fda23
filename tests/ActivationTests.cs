// Scene 0, the key-activation screen, against the stand-in servers: the key goes to the licence
// check and is refused, the usage data goes to the analytics upload, and the web domain lock holds.
using System;
using System.IO;
using System.Net;
using System.Threading;
using Servers;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ActivationTests : HostTest
	{
		readonly StandInServers servers;

		public ActivationTests()
		{
			servers = new StandInServers(FreePort(), FreePort(), FreePort(), null);
			servers.Start();
			EngineHost.Hosts["activation.example"] = "127.0.0.1:" + servers.ActivationPort;
			EngineHost.Hosts["analytics.example"] = "127.0.0.1:" + servers.AnalyticsPort;
		}

		public override void Dispose()
		{
			base.Dispose();
			servers.Dispose();
		}

		/// <summary>Frames at the engine's pace in real time, until the condition holds.</summary>
		static bool Wait(Func<bool> condition, int frames)
		{
			return EngineHost.FramesUntil(() => { Thread.Sleep(1); return condition(); }, frames);
		}

		string Page { get { return PowerUI.HtmlHost.VisibleText(); } }

		void EnterKey(string key)
		{
			Host.Start();
			Host.Frames(3);
			Assert.Contains("Type the product key", Page);
			Assert.True(Host.Click("#KeyCodeInput"));
			Host.Type(key);
		}

		[Fact]
		public void AKeyIsCheckedByTheLicenceServerAndRefused()
		{
			EnterKey("ABCD-1234");
			Assert.True(Host.Click("[action=activateKey]"));
			Assert.Contains("Checking the key", Page);
			Assert.True(Wait(() => Page.Contains("the key is not valid"), 500));
			Host.Frames(100);
			Assert.Equal(0, Application.loadedLevel);
			Assert.False(SecurityHelper.WasValidatedWithKey());
			Assert.Null(SecurityHelper.GetPKFromTxtFile());

			// Trying again brings back the key page with the app's name and version.
			Assert.True(Host.Click("[action=tryToActivateAgain]"));
			Assert.Contains("3D LESSONS - v1.0", Page);
			Assert.Contains("Type the product key", Page);
		}

		[Fact]
		public void ReturnSubmitsTheKeyAndAnEmptyKeyIsRefusedToo()
		{
			EnterKey(string.Empty);
			Host.Key(KeyCode.Return);
			Assert.True(Wait(() => Page.Contains("the key is not valid"), 500));
			// The server took the request: the key went out, empty as it was typed.
			Assert.Equal(0, Application.loadedLevel);
		}

		[Fact]
		public void WithoutTheServerTheGenericFailurePageShowsAndQuitQuits()
		{
			EngineHost.Hosts["activation.example"] = "127.0.0.1:" + FreePort();
			EnterKey("ABCD-1234");
			Host.Click("[action=activateKey]");
			Assert.True(Wait(() => Page.Contains("could not be reached"), 500));
			Host.Click("[action=quitApp]");
			Assert.True(Host.Quitting);
		}

		/// <summary>The local analytics file, as the manager reads it back.</summary>
		string Stored()
		{
			string[] files = Directory.GetFiles(DataFolder, "*Analytics-" + GlobalSettings.appName.ToMD5());
			return files.Length == 0 ? null : XCrypto.FromRijndael(File.ReadAllText(files[0]), GlobalSettings.appName.ToMD5());
		}

		[Fact]
		public void TheRefusedTryReachesTheAnalyticsUploadAndLeavesTheLocalStore()
		{
			EnterKey("ABCD-1234");
			Host.Click("[action=activateKey]");
			Assert.True(Wait(() => servers.Uploads.Exists(u => Decoded(u).Contains("users|login|0|productKey=ABCD-1234")), 3000));
			string upload = Decoded(servers.Uploads.Find(u => u.Contains("login")));
			Assert.Contains("users|login|0|error=IncorrectKey", upload);
			Assert.Contains("users|app=Lessons", upload);

			// Cleared after the upload's success answer, and saved so.
			Assert.True(Wait(() => Stored() != null && !Stored().Contains("ABCD-1234"), 200));
		}

		[Fact]
		public void WithoutTheUploadsSuccessTheTryStaysInTheLocalStore()
		{
			EngineHost.Hosts["analytics.example"] = "127.0.0.1:" + FreePort();
			EnterKey("ABCD-1234");
			Host.Click("[action=activateKey]");
			Assert.True(Wait(() => Page.Contains("the key is not valid"), 500));
			Wait(() => false, 1000);
			EngineHost.Reset();
			Assert.Contains("ABCD-1234", Stored());
			Assert.Empty(servers.Uploads);
		}

		[Fact]
		public void OnAForeignAddressTheDomainLockCoversTheScreenAndQuits()
		{
			EngineHost.AbsoluteURL = "http://elsewhere.example/lessons/app.unity3d";
			try
			{
				Host.Start();
				Host.Frames(2);
				Assert.True(Host.Quitting);
				Assert.Contains("http://lessons.example", EngineHost.OpenedUrls);
				Assert.Contains(EngineHost.GuiControls, c => c.Kind == "DrawTexture" && c.Rect.width == Screen.width && c.Rect.height == Screen.height);
			}
			finally { EngineHost.AbsoluteURL = string.Empty; }
		}

		[Fact]
		public void OnItsOwnDomainOrOnThisMachineTheDomainLockStepsAside()
		{
			foreach (string url in new[] { "http://lessons.example/app.unity3d", string.Empty })
			{
				EngineHost.AbsoluteURL = url;
				Host.Start();
				Host.Frames(2);
				Assert.False(Host.Quitting);
				Assert.Null(UnityEngine.Object.FindObjectOfType<SecurityManager>());
			}
		}
	}
}
