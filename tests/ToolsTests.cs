// The remaining tools, each in a short scene placed as a scene author would: the radial menu, the
// style-sheet tour, the bookcase launcher's account login, the developer overlays and tools, NGUI's
// inventory example, the buttons that leave the scene, the colour setters and the drag switch; and
// PowerUI's Ajax, called as a page's script calls it, against the stand-in servers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nitro;
using PowerUI;
using Servers;
using UnityEngine;
using UnityEngine.UI;
using UnityHttp;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The tests that reach servers call StartServers first. Dispose shuts the servers down after
	/// the scene's own teardown.
	/// </summary>
	public class ToolsTests : SceneTest
	{
		/// <summary>
		/// Set only by StartServers, so in tests that never call it this stays null, and Dispose
		/// checks for that.
		/// </summary>
		StandInServers servers;

		/// <summary>The stand-in servers on free ports, with the hosts map pointed at them.</summary>
		void StartServers()
		{
			// The servers are built on four free ports; the fourth argument is null.
			servers = new StandInServers(FreePort(), FreePort(), FreePort(), null, FreePort());
			servers.Start();
			// EngineHost.Hosts maps the host names that the components request onto the local
			// ports, so their requests reach these servers.
			EngineHost.Hosts["auth.example"] = "127.0.0.1:" + servers.AuthPort;
			EngineHost.Hosts["analytics.example"] = "127.0.0.1:" + servers.AnalyticsPort;
			EngineHost.Hosts["localhost"] = "127.0.0.1:" + servers.BuildUploadPort;
		}

		public override void Dispose()
		{
			base.Dispose();
			if (servers != null) servers.Dispose();
		}

		/// <summary>Frames at the engine's pace in real time, until the condition holds.</summary>
		static bool Wait(Func<bool> condition)
		{
			// Each polled frame first sleeps 1 ms, so work on the server threads can progress in
			// real time. FramesUntil gets a limit of 2000, and callers assert the returned result,
			// so a condition that never holds fails the test.
			return EngineHost.FramesUntil(() => { System.Threading.Thread.Sleep(1); return condition(); }, 2000);
		}

		/// <summary>An NGUI root for the widgets that build adds under it.</summary>
		static Transform NGUIRoot()
		{
			GameObject root = new GameObject("UI Root (2D)");
			root.AddComponent<UIRoot>();
			return root.transform;
		}

		/// <summary>Under the NGUI root, a widget with the collider that NGUI's camera reaches.</summary>
		static GameObject Child(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			// Only direct children of a UIRoot get a collider. A label under a slot, such as
			// WeaponLabel under WeaponSlot, has none, so clicks land on the slot itself.
			if (parent.GetComponent<UIRoot>() != null) go.AddComponent<BoxCollider>();
			return go;
		}

		/// <summary>Blank placeholder art, named as the GUI shows it.</summary>
		static Texture2D Art(string name) { return new Texture2D(1, 1) { name = name }; }

		[Fact]
		public void TheRadialMenuOpensOnAClickAndItsButtonRunsItsFunction()
		{
			MessageLog lamp = null;
			Scene(() =>
			{
				lamp = new GameObject("Lamp").AddComponent<MessageLog>();
				GameObject model = Block("Model", 0, 0);
				// Scaled up three times, the model is hit by the click 80 pixels right of (512,
				// 384).
				model.transform.localScale = new Vector3(3, 3, 3);
				RoundMenuManager menu = model.AddComponent<RoundMenuManager>();
				// As the inspector leaves a button: its strings empty, its GUI content made.
				menu.buttons = new List<RoundMenuButton> { new RoundMenuButton { buttonName = "Ping", simple = Art("PingIcon"), Active = Art("PingIcon"),
					target = lamp.gameObject, inputCommand = "Ping", inputProperty = string.Empty, tooltip = string.Empty, content = new GUIContent() } };
			});
			Host.Frames(2);
			// Before any click, the menu's centre texture is not drawn.
			Assert.DoesNotContain(EngineHost.GuiControls, c => c.Text == "RadialMenu_Center");

			// A click on the model beside its centre, where the closed menu's buttons are gathered.
			Host.ClickAt(592, 384);
			// A hundred frames let the menu finish opening. The Single lookups below then require
			// exactly one close button and one Ping button.
			Host.Frames(100);
			Assert.Contains(EngineHost.GuiControls, c => c.Kind == "DrawTexture" && c.Text == "RadialMenu_Center");
			GuiControl close = EngineHost.GuiControls.Single(c => c.Kind == "Button" && c.Text == "RadialMenu_Close");
			GuiControl ping = EngineHost.GuiControls.Single(c => c.Kind == "Button" && c.Text == "PingIcon");
			// Opened, the buttons stand apart around the centre.
			Assert.True(Vector2.Distance(close.Rect.center, ping.Rect.center) > ping.Rect.width);

			// Clicking the button sends its inputCommand "Ping" to the target, and the lamp's
			// MessageLog records it exactly once.
			Assert.True(Host.Click("PingIcon"));
			Assert.Equal(new[] { "Ping" }, lamp.log);
			// The button acts and closes the menu.
			Host.Frames(100);
			Assert.DoesNotContain(EngineHost.GuiControls, c => c.Text == "RadialMenu_Center");
		}

		/// <summary>A tour item: a selectable object at x.</summary>
		static SelectableObject Item(string name, float x)
		{
			SelectableObject s = Block(name, x, 0).AddComponent<SelectableObject>();
			// The camera distance checked in the tour test is this value of 2.
			s.idealObservationDistance = 2;
			return s;
		}

		[Fact]
		public void TheTourMovesTheCameraToTheNextItemAndRow()
		{
			SelectableObject heart = null, lung = null, brain = null;
			LoadTestScene(() =>
			{
				new GameObject("InputManager").AddComponent<StyleSheetInputManager>();
				GameObject cam = new GameObject("Main Camera");
				cam.AddComponent<Camera>();
				cam.AddComponent<StyleSheetCameraBehaviour>();
				heart = Item("Heart", 0);
				lung = Item("Lung", 3);
				brain = Item("Brain", 6);
				StyleSheetManager tour = new GameObject("Tour").AddComponent<StyleSheetManager>();
				tour.directionals = new Texture[] { Art("ArrowUp"), Art("ArrowDown"), Art("ArrowLeft"), Art("ArrowRight") };
				tour.contentTypes = new[] {
					new StyleSheetContentType { type = "Organs", description = "The organs", content = new[] { heart, lung } },
					new StyleSheetContentType { type = "Nerves", description = "The nerves", content = new[] { brain } } };
			});
			Host.Frames(2);
			// The builder creates no CameraTarget object, so the scene's own components create it
			// within the first two frames.
			Transform target = GameObject.Find("CameraTarget").transform;
			Transform cam = GameObject.Find("Main Camera").transform;

			// The first click on the right arrow moves from Heart, the first item of the Organs
			// row, to Lung.
			Assert.True(Host.Click("ArrowRight"));
			Assert.Equal(lung.transform.position, target.position);
			Assert.Equal(2f, Vector3.Distance(cam.position, lung.transform.position), 3);
			Assert.Contains(EngineHost.GuiControls, c => c.Kind == "Box" && c.Text == "The organs");

			// The down arrow key goes to the next row; the right one wraps round its items.
			Host.Key(KeyCode.DownArrow);
			Assert.Equal(brain.transform.position, target.position);
			Assert.Contains(EngineHost.GuiControls, c => c.Kind == "Box" && c.Text == "The nerves");
			// The Nerves row holds only Brain, so wrapping to the right lands on Brain again.
			Host.Key(KeyCode.RightArrow);
			Assert.Equal(brain.transform.position, target.position);
		}

		/// <summary>The bookcase launcher's login screen, its panels and app entries as the scene holds them.</summary>
		static BookcaseSecurityHandler Bookcase()
		{
			// Each panel is a RectTransform object that starts active or inactive as given.
			Func<string, bool, GameObject> panel = (name, active) =>
			{
				GameObject go = new GameObject(name);
				go.AddComponent<RectTransform>();
				go.SetActive(active);
				return go;
			};
			BookcaseSecurityHandler login = new GameObject("Bookcase").AddComponent<BookcaseSecurityHandler>();
			login.loginPanel = panel("LoginPanel", true);
			login.errorMessagePanel = panel("ErrorPanel", false);
			login.errorMessage = Child("ErrorText", login.errorMessagePanel.transform).AddComponent<Text>();
			login.loadingPanel = panel("LoadingPanel", false);
			login.appsMenuPanel = panel("AppsPanel", false);
			login.appMenuDisplay = new List<GameObject>();
			foreach (string app in new[] { "Lessons", "Atlas" })
			{
				GameObject entry = Child(app, login.appsMenuPanel.transform);
				// The entries start inactive so that the end of the login test can show that a
				// refused login enabled none of them.
				entry.SetActive(false);
				login.appMenuDisplay.Add(entry);
			}
			login.scrollAdjuster = Child("Scroll", login.appsMenuPanel.transform).AddComponent<ScrollSizeAdjuster>();
			login.numberOfAppsText = Child("AppsCount", login.appsMenuPanel.transform).AddComponent<Text>();
			login.numberOfAppsText.text = "[N] app[s] [;)]";
			login.loginNameText = Child("LoginName", login.appsMenuPanel.transform).AddComponent<Text>();
			login.loginNameText.text = "[email]";
			return login;
		}

		[Fact]
		public void TheAccountLoginIsRefusedAndNoAppEntryIsEnabled()
		{
			StartServers();
			BookcaseSecurityHandler login = null;
			LoadTestScene(() => login = Bookcase());
			Host.Frames(1);
			// The login button, with the fields left empty.
			login.Login();
			Assert.True(login.errorMessagePanel.activeSelf);
			Assert.Contains("Senha e email não podem ser vazios", login.errorMessage.text);

			// Back to the login screen; the fields' edits and the button, as the UI sends them.
			login.ReloadLogin();
			Host.Frames(1);
			Assert.False(login.errorMessagePanel.activeSelf);
			login.SetEmail("reader@school.example");
			login.SetPassword("secret");
			login.Login();
			// With both fields set, Login first shows the loading panel. The server's answer
			// arrives over later frames, so Wait polls for the error panel.
			Assert.True(login.loadingPanel.activeSelf);
			Assert.True(Wait(() => login.errorMessagePanel.activeSelf));
			Assert.Contains("Verifique seu e email e senha", login.errorMessage.text);
			Assert.False(login.loadingPanel.activeSelf || login.appsMenuPanel.activeSelf);
			Assert.True(login.appMenuDisplay.TrueForAll(app => !app.activeSelf));

			// Without the server, the communication error.
			EngineHost.Hosts["auth.example"] = "127.0.0.1:" + FreePort();
			login.ReloadLogin();
			Host.Frames(1);
			login.SetEmail("reader@school.example");
			login.SetPassword("secret");
			login.Login();
			Assert.True(Wait(() => login.errorMessagePanel.activeSelf));
			Assert.Equal("Desculpe, ocorreu um erro na comunicação com o servidor.", login.errorMessage.text);
			Assert.False(login.appsMenuPanel.activeSelf);
		}

		[Fact]
		public void TheDeveloperOverlaysShowTheInputAndTheFrameRateOnceAcrossScenes()
		{
			LoadTestScene(() =>
			{
				HUDDebugger hud = new GameObject("HUD").AddComponent<HUDDebugger>();
				hud.defaultOnPressDownMessage = "pressed";
				// The other messages are left empty so the label shows only "pressed" after the
				// position.
				hud.defaultOnPressUpMessage = hud.defaultMoveMessage = hud.defaultGenericMessage1 = hud.defaultGenericMessage2 = string.Empty;
				GameObject fps = new GameObject("FPS");
				fps.AddComponent<GUIText>();
				fps.AddComponent<HUDFPS>();
			});
			Host.Frames(40);
			// The text is 1 / Time.FrameStep with two decimals; a step of 0.02 s, for example,
			// would give "50.00 FPS". The HUDFPSobj object is not built by the test.
			Assert.Equal(string.Format("{0:F2} FPS", 1f / Time.FrameStep), GameObject.Find("HUDFPSobj").GetComponent<GUIText>().text);

			Host.MoveMouse(100, 200);
			EngineHost.MouseButton(0, true);
			Host.Frames(1);
			// The label reports the phase, a touch count of 1 and the mouse position (100, 200),
			// followed by the press message.
			Assert.Contains(EngineHost.GuiControls, c => c.Kind == "Label" && c.Text.StartsWith("Phase: Mouse Left Button Down; Touches: 1\nPosition: (x: 100; y: 200); pressed"));
			EngineHost.MouseButton(0, false);

			Host.Load("TestScene");
			Host.Frames(2);
			// After the scene loads again, exactly one of each overlay exists.
			Assert.Single(UnityEngine.Object.FindObjectsOfType<HUDDebugger>());
			Assert.Single(UnityEngine.Object.FindObjectsOfType<HUDFPS>());
		}

		[Fact]
		public void HoveringAnObjectWhileDebuggingShowsItsIndicatorsAndLabel()
		{
			Scene(() =>
			{
				GameObject prefab = new GameObject("IndicatorPrefab");
				prefab.AddComponent<ParticleSystem>();
				// The indicator prefab starts inactive, and no object named "indicator" exists
				// until something is hovered.
				prefab.SetActive(false);
				GameObject sceneObjects = new GameObject("SceneObjects");
				GameObject heart = new GameObject("Heart");
				heart.transform.parent = sceneObjects.transform;
				heart.AddComponent<SelectableObject>();
				DebugManager debug = new GameObject("DebugManager").AddComponent<DebugManager>();
				debug.isDebugging = debug.giveCollider = true;
				debug.indicatorParticle = prefab;
				debug.exclude = debug.nameFilter = debug.debugClass = string.Empty;
			});
			Host.Frames(2);
			Assert.Null(GameObject.Find("indicator"));
			// The manager gave the object a collider and its debugging component.
			Assert.NotNull(GameObject.Find("Heart").GetComponent<DebuggingObject>());

			// The point (512, 384) hovers Heart at the origin. The indicator is then placed at the
			// origin, and a box appears whose text starts with a space.
			Host.MoveMouse(512, 384);
			Host.Frames(2);
			Assert.Equal(Vector3.zero, GameObject.Find("indicator").transform.position);
			Assert.Contains(EngineHost.GuiControls, c => c.Kind == "Box" && c.Text.StartsWith(" Game Object:Heart"));

			Host.MoveMouse(10, 10);
			// After 20 frames away from the object, the indicator and every box are gone.
			Host.Frames(20);
			Assert.Null(GameObject.Find("indicator"));
			Assert.DoesNotContain(EngineHost.GuiControls, c => c.Kind == "Box");
		}

		[Fact]
		public void TheScreenshotKeyWritesAFile()
		{
			LoadTestScene(() => new GameObject("Capture").AddComponent<CapturarTela>());
			Host.Key(KeyCode.O);
			// The O key writes no capture file.
			Assert.False(Directory.Exists(DataFolder) && Directory.GetFiles(DataFolder, "TelaCapturada_*.jpg").Length > 0);
			Host.Key(KeyCode.P);
			// The P key writes exactly one non-empty TelaCapturada_*.jpg file into DataFolder.
			Assert.NotEmpty(File.ReadAllBytes(Directory.GetFiles(DataFolder, "TelaCapturada_*.jpg").Single()));
		}

		[Fact]
		public void TheBuildUploadPostsTheFileToTheLocalStandInAndQuits()
		{
			StartServers();
			string tmp = Path.Combine(EngineHost.DataPath, "tmp");
			Directory.CreateDirectory(tmp);
			// The fields are separated by "#!#". The stored name checked below joins the first two
			// fields with three underscores: "Heart" + "___" + "A beating heart" + ".unity3d".
			File.WriteAllText(Path.Combine(tmp, "build.xcfg"), "Heart#!#A beating heart#!#800#!#600");
			// The bytes include 0 and 255, so the check below shows the file arrives byte for
			// byte.
			File.WriteAllBytes(Path.Combine(tmp, "tmp.unity3d"), new byte[] { 1, 2, 3, 0, 255 });
			LoadTestScene(() =>
			{
				TryUpload upload = new GameObject("Upload").AddComponent<TryUpload>();
				upload.progressUI = Child("Progress", NGUIRoot()).AddComponent<UISlider>();
			});
			// The upload starts by itself once the scene loads and ends by quitting, so the test
			// waits for Host.Quitting.
			Assert.True(Wait(() => Host.Quitting));
			Assert.Equal(new byte[] { 1, 2, 3, 0, 255 }, servers.Files["Heart___A beating heart.unity3d"]);
			Assert.Contains(EngineHost.LogLines, l => l.StartsWith("stored Heart___A beating heart.unity3d"));
		}

		[Fact]
		public void EquippingAnItemPutsItInItsSlotAndOnTheWearer()
		{
			GameObject hand = null;
			UILabel weapon = null, bag = null;
			LoadTestScene(() =>
			{
				GameObject sword = new GameObject("SwordModel");
				sword.SetActive(false);
				InvDatabase db = new GameObject("Items").AddComponent<InvDatabase>();
				// id16 0 is the ID listed in EquipItems.itemIDs, so the sword is equipped at
				// start.
				db.items.Add(new InvBaseItem { id16 = 0, name = "Sword", slot = InvBaseItem.Slot.Weapon, attachment = sword });
				GameObject player = new GameObject("Player");
				hand = Child("Hand", player.transform);
				hand.AddComponent<InvAttachmentPoint>().slot = InvBaseItem.Slot.Weapon;
				player.AddComponent<EquipItems>().itemIDs = new[] { 0 };
				InvEquipment equipment = player.AddComponent<InvEquipment>();

				Transform ui = NGUIRoot();
				UIEquipmentSlot weaponSlot = Child("WeaponSlot", ui).AddComponent<UIEquipmentSlot>();
				weaponSlot.equipment = equipment;
				weaponSlot.slot = InvBaseItem.Slot.Weapon;
				weapon = weaponSlot.label = Child("WeaponLabel", weaponSlot.transform).AddComponent<UILabel>();
				UIStorageSlot bagSlot = Child("BagSlot", ui).AddComponent<UIStorageSlot>();
				bagSlot.storage = ui.gameObject.AddComponent<UIItemStorage>();
				bag = bagSlot.label = Child("BagLabel", bagSlot.transform).AddComponent<UILabel>();
				Child("EquipButton", ui).AddComponent<EquipRandomItem>().equipment = equipment;
			});
			Host.Frames(2);
			// Worn from the start, in its slot and on the hand; the equipping script is gone.
			Assert.EndsWith(" Sword", weapon.text);
			// The hand holds a single clone of the sword model.
			Assert.Equal(new[] { "SwordModel(Clone)" }, hand.transform.Cast<Transform>().Select(t => t.name));
			Assert.Null(UnityEngine.Object.FindObjectOfType<EquipItems>());

			// Picked up from its slot and put in the bag: the hand is empty.
			Host.Click("WeaponSlot");
			Host.Click("BagSlot");
			Assert.Equal(string.Empty, weapon.text);
			Assert.EndsWith(" Sword", bag.text);
			Assert.Empty(hand.transform);

			// Sword is the database's only item, and the button puts it back in the weapon slot
			// and on the hand.
			Host.Click("EquipButton");
			Assert.EndsWith(" Sword", weapon.text);
			Assert.Single(hand.transform);
		}

		[Fact]
		public void AjaxGetAndPostReachTheLocalServersAndCallBackWithTheText()
		{
			StartServers();
			LoadTestScene(() => { });
			List<string> answers = new List<string>();
			// The callback appends each response's text and its ExtraData, so every answer ends
			// with the tag passed to Get or Post.
			DynamicMethod<Nitro.Void> callback = new DynamicMethod<Nitro.Void>(new Action<HttpRequest>(r => answers.Add(r.Text + " " + r.ExtraData)));
			Ajax.Get("http://auth.example/authenticator?action=check", callback, "get");
			Assert.True(Wait(() => answers.Count == 1));
			// The response text is compared exactly, followed by the "get" tag.
			Assert.Equal("::ERROR::4:: get", answers[0]);

			Ajax.Post("http://analytics.example/upload", "users|app=Lessons", callback, "post");
			Assert.True(Wait(() => answers.Count == 2));
			Assert.Equal(StandInServers.UploadAccepted + " post", answers[1]);
			// The server recorded exactly the posted body, once.
			Assert.Equal(new[] { "users|app=Lessons" }, servers.Uploads);
		}

		[Fact]
		public void TheButtonsOpenTheSiteTheMenuALessonAndClose()
		{
			Action build = () =>
			{
				Transform ui = NGUIRoot();
				ButtonClickOpenLink site = Child("Site", ui).AddComponent<ButtonClickOpenLink>();
				site.link = "http://publisher.example/help";
				site.windowsLink = "http://publisher.example/help/windows";
				Child("Menu", ui).AddComponent<LoadMainScene>();
				Child("Lesson", ui).AddComponent<ButtonCallSceneManager>().sceneName = "Circulatorio";
				Child("Close", ui).AddComponent<CloseAppButton>();
			};
			LoadTestScene(build);
			Host.Click("Site");
			// Only link is opened, not windowsLink.
			Assert.Equal(new[] { "http://publisher.example/help" }, EngineHost.OpenedUrls);
			Host.Click("Menu");
			// LoadMainScene loads level 1.
			Assert.Equal(1, Application.loadedLevel);

			// Each button leaves the scene, so TestScene is loaded again with one frame before the
			// next click.
			Host.Load("TestScene");
			Host.Frames(1);
			Host.Click("Lesson");
			Assert.Equal("Circulatorio", Application.loadedLevelName);

			Host.Load("TestScene");
			Host.Frames(1);
			Host.Click("Close");
			Assert.True(Host.Quitting);
		}

		[Fact]
		public void ColourSettersColourTheRendererAndFadeTheBackground()
		{
			ColorSet tint = null, fade = null;
			Camera cam = null;
			Scene(() =>
			{
				cam = Camera.main;
				cam.backgroundColor = Color.black;
				new GameObject("Background").AddComponent<BGColorManager>();
				tint = Block("Tinted", 0, 0).AddComponent<ColorSet>();
				tint.targetColor = Color.red;
				fade = Block("Faded", 2, 0).AddComponent<ColorSet>();
				// fade acts on tint's renderer, not on its own block.
				fade.targetRenderer = tint.renderer;
				fade.targetColor = new Color(0, 0, 1, 0.5f);
				// With autoSet false, fade does nothing at start. Once re-enabled it applies only
				// the alpha 0.5 and keeps red's colour: (1, 0, 0, 0.5).
				fade.alphaOnly = fade.onEnable = true;
				fade.autoSet = false;
			});
			Host.Frames(2);
			Assert.Equal(Color.red, tint.renderer.material.color);
			// Enabled again, it sets only the alpha.
			fade.enabled = false;
			fade.enabled = true;
			Assert.Equal(new Color(1, 0, 0, 0.5f), tint.renderer.material.color);

			// The background stays black until SetNewColor is sent. Its red channel is between 0.1
			// and 0.3 after 10 frames and above 0.99 after 410, so the change is gradual.
			Assert.Equal(Color.black, cam.backgroundColor);
			GameObject.Find("Background").SendMessage("SetNewColor", Color.white);
			Host.Frames(10);
			Assert.InRange(cam.backgroundColor.r, 0.1f, 0.3f);
			Host.Frames(400);
			Assert.True(cam.backgroundColor.r > 0.99f);
		}

		[Fact]
		public void WhileAnObjectIsDraggedItsGhostShowsInsteadOfItsSolid()
		{
			GameObject ghost = null, solid = null;
			Scene(() =>
			{
				GameObject handle = Block("Handle", 0, 0);
				handle.AddComponent<DragByCollider>();
				ActivateWhileDragging swap = handle.AddComponent<ActivateWhileDragging>();
				swap.toActivate.Add(ghost = new GameObject("Ghost"));
				swap.toDeactivate.Add(solid = new GameObject("Solid"));
				// The ghost starts hidden and the solid shown.
				ghost.SetActive(false);
			});
			Host.MoveMouse(512, 384);
			EngineHost.MouseButton(0, true);
			Host.Frames(1);
			// After a press over the handle and one frame, the mouse moves 100 pixels in 20-pixel
			// steps. During the drag the ghost is shown and the solid hidden; after the release
			// and two frames they swap back.
			for (int i = 1; i <= 5; i++) Host.MoveMouse(512 + 20 * i, 384);
			Assert.True(ghost.activeSelf);
			Assert.False(solid.activeSelf);
			EngineHost.MouseButton(0, false);
			Host.Frames(2);
			Assert.False(ghost.activeSelf);
			Assert.True(solid.activeSelf);
		}
	}
}
