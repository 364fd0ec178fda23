// The rig every lesson scene shares: the managers, the main camera and its target, the NGUI interface
// (UI camera "Camera", the header, side and bottom areas, the bars and buttons, the message, controls,
// animation and annotation widgets) and "SceneObjects", under which a lesson puts its selectables.
// Each object is one the lesson scripts find by name (GameObject.Find or ReferenceManager) or by
// reference, with the inspector values they read. Widgets stand where the editor would have left
// them on a 1024x768 screen: the UI root makes a local unit a pixel, its origin the screen's centre.
using UnityEngine;

namespace Player
{
	public static partial class LessonRig
	{
		static int guiLayer;
		static Transform uiRoot;

		/// <summary>Builds the rig; returns "SceneObjects".</summary>
		public static Transform Build()
		{
			guiLayer = LayerMask.NameToLayer("2D GUI");

			GameObject html = new GameObject("HtmlManager");
			html.AddComponent<HtmlManager>();
			html.AddComponent<TopHtmlHeaderManager>();
			html.AddComponent<SideHtmlContentManager>();
			html.AddComponent<RightSideHtmlsManager>();
			html.AddComponent<MessageHtmlHelper>().messageHtml = Page("htmls/messages/message");
			html.AddComponent<ObjectsControlHtmlsManager>();

			new GameObject("SelectManager").AddComponent<SelectManager>();
			ModeManager mode = new GameObject("ModeManager").AddComponent<ModeManager>();
			mode.buttonBackActive = new Color(0.79f, 0.25f, 0.14f);
			mode.buttonBackInactive = Color.white;
			mode.buttonImageActive = Color.white;
			mode.buttonImageInactive = new Color(0.18f, 0.39f, 0.59f);
			new GameObject("AnimationManager").AddComponent<AnimationManager>();
			GameObject annotation = new GameObject("AnnotationManager");
			annotation.AddComponent<AnnotationManager>().material = new Material(Shader.Find("Diffuse"));
			annotation.AddComponent<AnnotationHelper>();
			new GameObject("KeyboardManager").AddComponent<KeyboardManager>();
			new GameObject("InputManager").AddComponent<InputManager>();

			new GameObject("CameraTarget");
			GameObject main = new GameObject("Main Camera");
			main.tag = "MainCamera";
			Camera mainCamera = main.AddComponent<Camera>();
			mainCamera.cullingMask = ~(1 << guiLayer);
			main.AddComponent<CameraHover>();

			BuildInterface();
			BuildCameraControls(main);
			return new GameObject("SceneObjects").transform;
		}

		static void BuildInterface()
		{
			GameObject root = new GameObject("UI Root (2D)");
			root.layer = guiLayer;
			root.transform.position = new Vector3(1000f, 1000f, 0f);
			root.AddComponent<UIRoot>();
			uiRoot = root.transform;

			// Off until HtmlManager turns the interface on.
			Camera uiCamera = Widget<Camera>("Camera", uiRoot);
			uiCamera.transform.localPosition = new Vector3(0f, 0f, -500f);
			uiCamera.orthographic = true;
			uiCamera.orthographicSize = 1f;
			uiCamera.cullingMask = 1 << guiLayer;

			// The header strip and the template of its pinned tags.
			GameObject top = Sprite("TopHtmlArea", UIWidget.Pivot.TopLeft, 0f, 768f, 1024f, 120f);
			top.AddComponent<TopHtmlPlacer>();
			UIAnchor planeAnchor = Widget<UIAnchor>("TopHtmlMobilePlane", uiRoot);
			planeAnchor.gameObject.AddComponent<TopHtmlMobilePlane>();
			planeAnchor.container = top;
			planeAnchor.side = UIAnchor.Side.TopLeft;
			UIStretch planeStretch = planeAnchor.gameObject.AddComponent<UIStretch>();
			planeStretch.container = top;
			planeStretch.style = UIStretch.Style.Both;
			Sprite("TopLogoCover", UIWidget.Pivot.TopLeft, 0f, 768f, 120f, 120f).AddComponent<TopLogoColorSetter>();

			// The bars start slid off the screen; the interface is turned on by showing them.
			Bar("BackgroundBaseTopBar", UIWidget.Pivot.TopLeft, 0.2f);
			Bar("BackgroundBaseBottomBar", UIWidget.Pivot.BottomLeft, 0.1f);

			RenderArea("HtmlRenderArea", "HtmlDragHandle", false);
			RenderArea("RightHtmlRenderArea", "RightDragHandle", true);

			GameObject full = Clickable(Sprite("FullScreenBtn", UIWidget.Pivot.Center, 990f, 30f, 40f, 40f));
			full.AddComponent<FullScreenBtn>();
			UIAnchor fullAnchor = full.AddComponent<UIAnchor>();
			fullAnchor.side = UIAnchor.Side.BottomRight;
			fullAnchor.relativeOffset = new Vector2(-0.03f, 0.04f);
			Button("PrevLesson", 412f);
			Button("SideIndexLesson", 512f);
			Button("NextLesson", 612f);

			// Messages: the panel with its background, and the blocker behind full-screen pages.
			GameObject messages = Node("MessageHtmlPanel", uiRoot);
			messages.SetActive(false);
			Sprite("MessageHtmlBackground", UIWidget.Pivot.Center, 512f, 700f, 400f, 60f, messages.transform).AddComponent<UIStretch>().style = UIStretch.Style.Both;
			GameObject blocker = Sprite("MessageHtmlBackgroundBlocker", UIWidget.Pivot.Center, 512f, 384f, 1024f, 768f, messages.transform);
			blocker.AddComponent<UIAnchor>();
			blocker.SetActive(false);

			// The panel behind full-screen pages (the file dialogs, saving and loading), off until one
			// opens; a drag on it scrolls the file list.
			GameObject fullScreenPanel = Sprite("FullScreenHtmlPanel", UIWidget.Pivot.Center, 512f, 384f, 1024f, 768f);
			fullScreenPanel.AddComponent<ButtonCallFileBrowserManager>();
			fullScreenPanel.AddComponent<BoxCollider>();
			fullScreenPanel.SetActive(false);

			// The strip of the selected object's controls, above the bottom bar.
			GameObject controls = Node("ObjectHtmlPanel", uiRoot);
			controls.SetActive(false);
			GameObject strip = Sprite("ObjectHtmlBackground", UIWidget.Pivot.Center, 512f, 100f, 512f, 60f, controls.transform);
			// Asked for its rectangle while its panel is still off, so its camera is set here.
			strip.AddComponent<CenteredMenuPositioner>().uiCamera = uiCamera;
			UIStretch stripStretch = strip.AddComponent<UIStretch>();
			stripStretch.style = UIStretch.Style.Both;
			stripStretch.relativeSize = new Vector2(0.5f, 0.08f);

			// The animation bar: progress slider with its thumb, and the speed slider.
			GameObject bar = Node("AnimationBar", uiRoot);
			UISlider progress = Sprite("AnimSlider", UIWidget.Pivot.Left, 312f, 100f, 400f, 20f, bar.transform).AddComponent<UISlider>();
			progress.gameObject.AddComponent<SliderAnimationButton>();
			progress.gameObject.AddComponent<BoxCollider>();
			GameObject thumb = Sprite("AnimSliderThumb", UIWidget.Pivot.Center, 712f, 100f, 30f, 30f, bar.transform);
			thumb.AddComponent<LockCameraWhenDragged>();
			thumb.AddComponent<BoxCollider>();
			progress.thumb = thumb.transform;
			Clickable(Sprite("VelocitySlider", UIWidget.Pivot.Left, 312f, 140f, 200f, 20f, bar.transform)).AddComponent<UISlider>();
			BuildAnimationButtons(bar.transform);

			BuildAnnotationWidgets(uiCamera);
			BuildPanels(uiCamera);
			BuildSave();
		}

		static void BuildAnnotationWidgets(Camera uiCamera)
		{
			GameObject annotate = Clickable(Sprite("AnnotationBtn", UIWidget.Pivot.Center, 40f, 400f, 60f, 60f));
			Sprite("AnnotationBtnImg", UIWidget.Pivot.Center, 40f, 400f, 40f, 40f, annotate.transform);
			GameObject back = Sprite("AnnotationBtnLabelBack", UIWidget.Pivot.Center, 40f, 360f, 60f, 20f, annotate.transform);
			GameObject label = Sprite("AnnotationBtnLabel", UIWidget.Pivot.Center, 40f, 360f, 60f, 20f, back.transform);
			UIHtmlButtonLabel htmlLabel = label.AddComponent<UIHtmlButtonLabel>();
			htmlLabel.htmlLabel = Page("htmls/labels/buttonLabel");
			htmlLabel.myLabelTextID = "ANNOTATION_BTN";
			htmlLabel.uiCamera = uiCamera;
			label.AddComponent<UIAnchor>().container = back;
			Sprite("AnnotationBtnSeparator", UIWidget.Pivot.Center, 40f, 345f, 60f, 2f, annotate.transform);
			GameObject text = Clickable(Sprite("TextBtn", UIWidget.Pivot.Center, 40f, 320f, 60f, 60f));
			Sprite("TextBtnImg", UIWidget.Pivot.Center, 40f, 320f, 40f, 40f, text.transform);

			GameObject annotationMenu = Node("AnnotationMenu", uiRoot);
			Preview("SizeColorPreview", 450f, annotationMenu.transform);
			Sprite("AnnotationColorPicker", UIWidget.Pivot.Center, 200f, 400f, 120f, 120f, annotationMenu.transform).SetActive(false);
			Tool("EraserBtn", 120f, 350f, annotationMenu.transform);
			GameObject textMenu = Node("TextMenu", uiRoot);
			Preview("TextSizeColorPreview", 370f, textMenu.transform);
			Sprite("TextColorPicker", UIWidget.Pivot.Center, 200f, 320f, 120f, 120f, textMenu.transform).SetActive(false);
			Tool("EraserTxtBtn", 120f, 270f, textMenu.transform);
			BuildAnnotationTools(annotate, text, annotationMenu.transform, textMenu.transform);
		}

		/// <summary>A side panel (left or right) with the handle that drags it open.</summary>
		static void RenderArea(string name, string handleName, bool right)
		{
			UIPlaceHTMLRendererArea area = Widget<UIPlaceHTMLRendererArea>(name, uiRoot);
			area.rightSideBar = right;
			area.gameObject.AddComponent<UIAnchor>().side = right ? UIAnchor.Side.TopRight : UIAnchor.Side.TopLeft;
			area.gameObject.AddComponent<UIStretch>().style = UIStretch.Style.Both;
			UIAnchor handle = Widget<UIAnchor>(handleName, uiRoot);
			handle.side = area.gameObject.GetComponent<UIAnchor>().side;
			UIStretch handleStretch = handle.gameObject.AddComponent<UIStretch>();
			handleStretch.style = UIStretch.Style.Both;
			handleStretch.relativeSize = new Vector2(0.02f, 1f);
		}

		/// <summary>The round preview of the pen's or the text's colour and size.</summary>
		static void Preview(string name, float y, Transform menu)
		{
			UIStretch stretch = Clickable(Sprite(name, UIWidget.Pivot.Center, 120f, y, 30f, 30f, menu)).AddComponent<UIStretch>();
			stretch.style = UIStretch.Style.BasedOnHeight;
			stretch.relativeSize = new Vector2(0.04f, 0.04f);
		}

		static void Bar(string name, UIWidget.Pivot pivot, float height)
		{
			GameObject bar = Sprite(name, pivot, 0f, 0f, 0f, 0f);
			UISprite sprite = bar.GetComponent<UISprite>();
			sprite.relativeSize = new Vector2(1f, height);
			sprite.relativePos = new Vector2(0f, pivot == UIWidget.Pivot.TopLeft ? height : -height);
			bar.AddComponent<UIDragToHideBar>();
		}

		static void Button(string name, float x)
		{
			GameObject button = Sprite(name, UIWidget.Pivot.Center, x, 30f, 50f, 40f);
			button.AddComponent<ButtonCallHtmlManager>();
			button.AddComponent<BoxCollider>();
		}

		/// <summary>An NGUI sprite covering w by h pixels, its pivot at screen pixel (x, y).</summary>
		static GameObject Sprite(string name, UIWidget.Pivot pivot, float x, float y, float w, float h, Transform parent = null)
		{
			UISprite sprite = Widget<UISprite>(name, uiRoot);
			sprite.pivot = pivot;
			sprite.transform.localPosition = new Vector3(x - Screen.width / 2f, y - Screen.height / 2f, 0f);
			sprite.transform.localScale = new Vector3(w, h, 1f);
			if (parent != null) sprite.transform.parent = parent;
			return sprite.gameObject;
		}

		/// <summary>A new object on the GUI layer, at the origin of its parent.</summary>
		static GameObject Node(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.layer = guiLayer;
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			return go;
		}

		static T Widget<T>(string name, Transform parent) where T : Component
		{
			return Node(name, parent).AddComponent<T>();
		}

		/// <summary>A page in each supported language (EN only).</summary>
		public static TextAsset[] Pages(string path)
		{
			return new TextAsset[] { Page(path) };
		}

		static TextAsset Page(string path)
		{
			return (TextAsset)Resources.Load(path, typeof(TextAsset));
		}
	}
}
