// Looking at the parts of the model in the circulatory lesson: a double click selects a part (or
// its hitbox) and the camera flies to it; the mouse, the wheel, the zoom slider and its buttons and
// the navigation ball move the camera within the part's distances, and nothing moves it while
// annotating; the highlight button's mode outlines the parts clicked in the highlight menu's
// colour, and pressed again gives the double click back; the steps hide, show and see through the
// parts; a detail view (ChangeCamera, CameraSwitch, CameraMask) and a camera path (DynamicCamera)
// in the lesson as a lesson's author adds them.
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SelectionTests : HostTest
	{
		/// <summary>
		/// The CameraHover on the main camera holds the current distance and its min and max
		/// limits.
		/// </summary>
		Transform Cam { get { return Camera.main.transform; } }
		CameraHover Hover { get { return Camera.main.GetComponent<CameraHover>(); } }
		/// <summary>
		/// The point the camera orbits and looks at. The tests expect it to move onto the selected
		/// part.
		/// </summary>
		Vector3 Target { get { return GameObject.Find("CameraTarget").transform.position; } }
		static SelectableObject Part(string name) { return ReferenceManager.GetReference(name).GetComponent<SelectableObject>(); }
		/// <summary>
		/// Throws a NullReferenceException if nothing is selected.
		/// </summary>
		static string Selected { get { return SelectManager.Instance.GetSelected().name; } }

		static void Near(Vector3 expected, Vector3 actual)
		{
			Assert.True((expected - actual).magnitude < 0.001f, "expected " + expected + ", was " + actual);
		}

		/// <summary>Loads the lesson, waits for its interface and selects a step by its header.</summary>
		void Open(string step)
		{
			// 60 frames let the lesson interface come up; the step header is clicked by its
			// element id.
			Host.Load("Circulatorio");
			Host.Frames(60);
			Host.Click("#" + step);
			Host.Frames(20);
		}

		void DoubleClick(string part)
		{
			// The first click must answer "clicked " plus the part's name, which proves the part
			// was hit. The second click makes the double click, and 20 frames let the camera fly.
			Assert.Equal("clicked " + part, Host.Execute("click " + part));
			Host.Execute("click " + part);
			Host.Frames(20);
		}

		[Fact]
		public void ADoubleClickSelectsAPartOrItsHitboxsPartAndTheCameraFliesToIt()
		{
			Open("SistemaCirculatorio");
			// The animation bar is hidden on the overview step, shown once the heart is selected,
			// and hidden again for the valves.
			GameObject bar = ReferenceManager.GetReference("AnimationBar");
			Assert.False(bar.activeSelf);
			DoubleClick("Coracao");
			Assert.Equal("Coracao", Selected);
			Vector3 heart = GameObject.Find("Coracao").transform.position;
			Near(heart, Target);
			// After the flight the camera sits 0.8 along +Z from the heart, between the part's
			// limits of 0.4 and 2.
			Near(heart + new Vector3(0f, 0f, 0.8f), Cam.position);
			Assert.Equal(0.4f, Hover.minDist);
			Assert.Equal(2f, Hover.maxDist);
			Assert.True(bar.activeSelf);

			// Hitting the valves' hitbox selects ValvasCardiacas, not the hitbox itself.
			DoubleClick("ValvasHitbox");
			Assert.Equal("ValvasCardiacas", Selected);
			Assert.False(bar.activeSelf);
		}

		[Fact]
		public void ADoubleClickOverTheInterfaceSelectsNothingBehindIt()
		{
			Open("SistemaCirculatorio");
			// The plus sign's screen point comes from the interface camera. A ray from the main
			// camera at that point does hit the heart, yet the double click leaves the whole
			// system selected.
			Vector3 plus = ReferenceManager.GetReference("Camera").camera.WorldToScreenPoint(GameObject.Find("PlusSign").transform.position);
			RaycastHit hit;
			Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(plus.x, plus.y, 0f)), out hit));
			Assert.Equal("Coracao", hit.collider.name);
			Host.ClickAt(plus.x, plus.y);
			Host.ClickAt(plus.x, plus.y);
			Assert.Equal("Sistema_Circulatorio", Selected);
		}

		[Fact]
		public void DraggingOrbitsAroundThePartAndTheWheelZoomsWithinItsDistances()
		{
			Open("Coracao");
			Vector3 heart = Target, before = Cam.position;
			// A 100 px horizontal drag orbits the camera: the target stays put, the distance stays
			// 0.8, and the camera still faces the heart.
			Host.Execute("drag 512 384 100 0");
			Assert.True((Cam.position - before).magnitude > 0.1f);
			Near(heart, Target);
			Assert.Equal(0.8f, Vector3.Distance(Cam.position, heart), 3);
			Near(Cam.forward, (heart - Cam.position).normalized);

			// Scrolling 1 reaches the minimum of 0.4, and scrolling -10 is clamped at the maximum
			// of 2.
			Host.Execute("scroll 1");
			Assert.Equal(0.4f, Vector3.Distance(Cam.position, heart), 3);
			Host.Execute("scroll -10");
			Assert.Equal(2f, Vector3.Distance(Cam.position, heart), 3);

			// With a button held, the zoom stops when the wheel does.
			EngineHost.MouseButton(0, true);
			Host.Execute("scroll 0.05");
			Host.Frames(5);
			EngineHost.MouseButton(0, false);
			Assert.Equal(1.6f, Vector3.Distance(Cam.position, heart), 3);
		}

		[Fact]
		public void TheZoomSliderFollowsTheDistanceAndItsThumbAndButtonsZoom()
		{
			Open("Coracao");
			UISlider slider = GameObject.Find("ZoomSlider").GetComponent<UISlider>();
			// The slider maps distance as 0.4 + 1.6 × (1 − value): the starting 0.8 gives a value
			// of 0.75.
			Assert.Equal(0.75f, slider.sliderValue, 3);
			Host.Drag("Thumb", 0f, -100f);
			Assert.True(slider.sliderValue < 0.5f);
			Assert.Equal(0.4f + 1.6f * (1f - slider.sliderValue), Hover.distance, 3);
			float distance = Hover.distance;
			Host.Drag("PlusSign", 0f, 0f);
			Assert.True(Hover.distance < distance - 0.1f);
			Assert.True(slider.sliderValue > 0.5f);
			// Five presses of the minus sign reach the maximum distance of 2, where the slider
			// reads 0.
			for (int i = 0; i < 5; i++) Host.Drag("MinusSign", 0f, 0f);
			Assert.Equal(2f, Vector3.Distance(Cam.position, Target), 3);
			Assert.Equal(0f, slider.sliderValue, 3);
		}

		[Fact]
		public void TheNavigationBallRotatesOrPansTheCameraAsItsButtonsChoose()
		{
			Open("Coracao");
			GameObject rotate = GameObject.Find("RotateBtn");
			Vector3 heart = Target, before = Cam.position;
			// In the default rotate mode the ball orbits the camera like a mouse drag does,
			// keeping the distance at 0.8.
			Host.Drag("NavegationBall", 40f, 0f);
			Assert.True((Cam.position - before).magnitude > 0.05f);
			Near(heart, Target);
			Assert.Equal(0.8f, Vector3.Distance(Cam.position, heart), 3);

			// The rotate button switches the ball to panning, swapping in the drag button. Panning
			// then moves the target and the camera together, so their offset is kept.
			Host.Click("RotateBtn");
			Assert.False(rotate.activeSelf);
			Assert.True(GameObject.Find("DragBtn").activeSelf);
			Vector3 offset = Cam.position - Target;
			Host.Drag("NavegationBall", 0f, 40f);
			Assert.True((Target - heart).magnitude > 0.01f);
			Near(offset, Cam.position - Target);
			Host.Click("DragBtn");
			Assert.True(rotate.activeSelf);
		}

		[Fact]
		public void NothingMovesTheCameraWhileAnnotatingAndTheWheelLeavesTheMode()
		{
			Open("Coracao");
			// In annotation mode neither a scene drag nor the zoom thumb moves the camera.
			ModeManager.Instance.SetMode(ModeManager.Mode.Annotation);
			Host.Frames(2);
			Vector3 before = Cam.position;
			Host.Execute("drag 512 384 100 0");
			Host.Drag("Thumb", 0f, -100f);
			Near(before, Cam.position);

			// With the pointer over the scene, one wheel step both returns to the default mode and
			// zooms to the minimum of 0.4.
			Host.Execute("move 512 384");
			Host.Execute("scroll 1");
			Assert.Equal(ModeManager.Mode.Default, ModeManager.Instance.GetMode());
			Assert.Equal(0.4f, Vector3.Distance(Cam.position, Target), 3);
		}

		[Fact]
		public void TheHighlightButtonOutlinesClickedPartsInTheMenusColourTillItIsPressedAgain()
		{
			Open("SistemaCirculatorio");
			GameObject marker = GameObject.Find("HighlightSelectedColor");
			// Picking red in the highlight menu moves the selection marker onto the red swatch and
			// tints it red.
			Host.Execute("click HighlightBtn");
			Host.Execute("click HighlightColor_red");
			Host.Frames(2);
			Assert.Equal(Color.red, marker.GetComponent<UISprite>().color);
			Near(GameObject.Find("HighlightColor_red").transform.position, marker.transform.position);

			Vector3 target = Target;
			GameObject lungs = Part("Pulmoes").transform.Find("Highlight").gameObject, heart = Part("Coracao").transform.Find("Highlight").gameObject;
			// In highlight mode single clicks turn a part's Highlight child on in the chosen
			// outline colour. A second click turns it off again, and neither the camera target nor
			// the selection changes.
			Host.Execute("click Pulmoes");
			Host.Execute("click Coracao");
			Assert.True(lungs.activeSelf && heart.activeSelf);
			Assert.Equal(Color.red, lungs.renderer.material.GetColor("_OutlineColor"));
			Assert.Equal(Color.red, heart.renderer.material.GetColor("_OutlineColor"));
			Host.Execute("click Pulmoes");
			Host.Frames(20);
			Assert.False(lungs.activeSelf);
			Assert.True(heart.activeSelf);
			Near(target, Target);
			Assert.Equal("Sistema_Circulatorio", Selected);

			// Pressing the button again leaves highlight mode, so a double click selects once
			// more.
			Host.Execute("click HighlightBtn");
			Assert.Equal(ModeManager.Mode.Default, ModeManager.Instance.GetMode());
			DoubleClick("Coracao");
			Assert.Equal("Coracao", Selected);
		}

		[Fact]
		public void TheHeartStepsHideTheLungsAndSeeThroughTheHeartsWallTillTheLungsAreShownAgain()
		{
			// The valves step hides the lungs and makes the heart see-through
			// (Transparent/Diffuse, alpha 0.3). The heart step restores Diffuse at alpha 1, and
			// the pulmonary step shows the lungs.
			Open("Valvulas");
			Renderer wall = GameObject.Find("Coracao").renderer;
			Assert.False(Part("Pulmoes").gameObject.activeSelf);
			Assert.True(Part("Coracao").IsTransparent());
			Assert.Equal("Transparent/Diffuse", wall.material.shader.name);
			Assert.Equal(0.3f, wall.material.color.a, 3);

			Host.Click("#Coracao");
			Assert.False(Part("Coracao").IsTransparent());
			Assert.Equal("Diffuse", wall.material.shader.name);
			Assert.Equal(1f, wall.material.color.a, 3);
			Host.Click("#CirculacaoPulmonar");
			Assert.True(Part("Pulmoes").gameObject.activeSelf);
		}

		/// <summary>
		/// The lesson with a detail view of the valves as a lesson's author adds one: on the heart step
		/// a button in the view fades to the view's camera and its mask (ChangeCamera), and the view's
		/// object switches the mask on and the button off while it shows (CameraSwitch); and a button
		/// that plays a camera path from the heart to the valves (DynamicCamera).
		/// </summary>
		static void BuildWithViews()
		{
			CirculatorioScene.Build();
			Vector3 heart = GameObject.Find("Coracao").transform.position;
			Camera detail = new GameObject("DetailCamera").AddComponent<Camera>();
			Camera maskCamera = new GameObject("MaskCamera").AddComponent<Camera>();
			// The mask camera and the frame renderer start off; the detail test expects both on
			// only while the view shows.
			maskCamera.enabled = false;
			CameraMask mask = maskCamera.gameObject.AddComponent<CameraMask>();
			mask.maskCamera = maskCamera;
			GameObject frame = new GameObject("MaskFrame");
			mask.maskRenderers.Add(frame.AddComponent<MeshRenderer>());
			frame.renderer.enabled = false;

			GameObject fade = new GameObject("Fade");
			// The fade quad uses a transparent material; its colour is expected to leave clear as
			// soon as the button is clicked.
			fade.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
			ChangeCamera change = Button("DetailButton", heart + new Vector3(-0.1f, -0.1f, 0.15f)).AddComponent<ChangeCamera>();
			change.targetCamera = detail;
			change.toSelect = Part("Coracao");
			change.toSelectAfter = Part("ValvasCardiacas");
			change.colorFade = fade;
			change.color2 = Color.white;
			GameObject view = new GameObject("DetailView");
			// The view starts inactive; the ChangeCamera turns it on through its toActivate list.
			view.SetActive(false);
			CameraSwitch cameraSwitch = view.AddComponent<CameraSwitch>();
			cameraSwitch.setMain = false;
			cameraSwitch.maskSwitch = mask;
			cameraSwitch.cameraButton = change.gameObject;
			change.toActivate.Add(view);
			// The button is listed among the relevant objects of the entry at index 2 of the
			// manager's steps setup. The detail test expects it again after reselecting the heart
			// step.
			Object.FindObjectOfType<CirculatorioUniqueManager>().stepsSetup[2].relevantObjects.Add(change.gameObject);

			DynamicCamera path = new GameObject("CameraPath").AddComponent<DynamicCamera>();
			// The main camera and the camera target each get a one-second Path animation for the
			// DynamicCamera to play.
			path.cameraPos = Path(GameObject.Find("Main Camera"));
			path.cameraTarget = Path(GameObject.Find("CameraTarget"));
			path.start = Part("Coracao");
			path.end = Part("ValvasCardiacas");
			GameObject play = Button("CameraPathButton", heart + new Vector3(0.1f, -0.1f, 0.15f));
			play.AddComponent<DragByCollider>();
			// A click on the button sends "Play" to the path object.
			ButtonCallSendMessage send = play.AddComponent<ButtonCallSendMessage>();
			send.target = path.gameObject;
			send.message = "Play";
		}

		static GameObject Button(string name, Vector3 position)
		{
			GameObject button = new GameObject(name);
			button.transform.position = position;
			// A 0.05 box collider makes the button small but still hittable by clicks.
			button.AddComponent<BoxCollider>().size = new Vector3(0.05f, 0.05f, 0.05f);
			return button;
		}

		static Animation Path(GameObject moved)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = "Path";
			clip.length = 1f;
			Animation animation = moved.AddComponent<Animation>();
			// The clip is both added by name and made the default clip.
			animation.AddClip(clip, clip.name);
			animation.clip = clip;
			return animation;
		}

		[Fact]
		public void TheDetailButtonFadesToTheDetailViewAndComingBackToTheStepShowsTheMainView()
		{
			LoadTestScene(BuildWithViews, CirculatorioScene.Name);
			Host.Frames(60);
			Host.Click("#Coracao");
			Host.Frames(20);
			Camera detail = GameObject.Find("DetailCamera").camera;
			Camera mask = GameObject.Find("MaskCamera").camera;
			// Entering the heart step alone leaves both extra cameras off.
			Assert.False(detail.enabled || mask.enabled);

			Host.Click("DetailButton");
			// Right after the click the heart is still selected and the fade has begun. 40 frames
			// later the view, both cameras and the mask frame are on, the button can no longer be
			// found, and the valves are selected.
			Assert.Equal("Coracao", Selected);
			Assert.NotEqual(Color.clear, GameObject.Find("Fade").renderer.material.color);
			Host.Frames(40);
			Assert.True(GameObject.Find("DetailView").activeSelf);
			Assert.True(detail.enabled && mask.enabled && GameObject.Find("MaskFrame").renderer.enabled);
			Assert.Null(GameObject.Find("DetailButton"));
			Assert.Equal("ValvasCardiacas", Selected);

			// Leaving for another step and coming back turns the view and the cameras off and
			// brings the button back.
			Host.Click("#CavidadesCardiacas");
			Host.Click("#Coracao");
			Assert.Null(GameObject.Find("DetailView"));
			Assert.False(detail.enabled || mask.enabled || GameObject.Find("MaskFrame").renderer.enabled);
			Assert.NotNull(GameObject.Find("DetailButton"));
		}

		[Fact]
		public void TheCameraPathGoesFromTheHeartToTheValvesAndBackAndHoldsTheCameraMeanwhile()
		{
			LoadTestScene(BuildWithViews, CirculatorioScene.Name);
			Host.Frames(60);
			Host.Click("#SistemaCirculatorio");
			Host.Frames(20);
			Host.Click("CameraPathButton");
			// The path selects the heart as it starts and the valves once it ends. A drag in the
			// middle leaves the camera where it was, and a second click plays the path back to the
			// heart.
			Assert.Equal("Coracao", Selected);
			Host.Frames(15);
			Vector3 before = Cam.position;
			Host.Execute("drag 512 384 100 0");
			Near(before, Cam.position);
			Host.Frames(30);
			Assert.Equal("ValvasCardiacas", Selected);

			Host.Click("CameraPathButton");
			Assert.Equal("ValvasCardiacas", Selected);
			Host.Frames(60);
			Assert.Equal("Coracao", Selected);
		}
	}
}
