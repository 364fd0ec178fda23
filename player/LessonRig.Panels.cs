// The side panels' part of the lesson rig: the content and menu buttons with their labels, the font
// size buttons that follow the left panel, the right panel's menu and controls buttons that follow
// the right one, the quit button, the panels' drag handles, the buttons that show only in full
// screen, the slide-in panel of the camera sensitivity sliders, and on the HtmlManager the right
// menu's pages and the helper of its registration and Go Pro dialogs.
using UnityEngine;

namespace Player
{
	public static partial class LessonRig
	{
		static void BuildPanels(Camera uiCamera)
		{
			GameObject html = GameObject.Find("HtmlManager");
			RightSideHtmlsManager right = html.GetComponent<RightSideHtmlsManager>();
			right.menuHtmls = Pages("htmls/controls/Menu_EN");
			right.registrationHtmls = Pages("htmls/messages/Registration_EN");
			right.goProHtmls = Pages("htmls/messages/GoPro_EN");
			right.dialogSkin = ScriptableObject.CreateInstance<GUISkin>();
			right.dialogFonts = new Font[] { new Font(), new Font(), new Font(), new Font(), new Font(), new Font() };
			html.AddComponent<RightSideFullScreenHelper>().messager = html.GetComponent<MessageHtmlHelper>();

			// The content/index button and the right panel's show/hide button, each with its image and label.
			GameObject content = Node("ContentButton", uiRoot);
			Clickable(Sprite("ContentBtn", UIWidget.Pivot.Center, 300f, 30f, 80f, 40f, content.transform)).AddComponent<ShowContentBtn>();
			Sprite("ContentBtnImg", UIWidget.Pivot.Center, 300f, 36f, 30f, 24f, content.transform);
			ButtonLabel(content.transform, 300f, "CONTENT_BTN", uiCamera);
			GameObject menu = Node("MenuButton", uiRoot);
			Clickable(Sprite("MenuBtn", UIWidget.Pivot.Center, 880f, 30f, 80f, 40f, menu.transform)).AddComponent<ShowContentBtn>().rightSide = true;
			Sprite("MenuBtnImg", UIWidget.Pivot.Center, 880f, 36f, 30f, 24f, menu.transform);
			ButtonLabel(menu.transform, 880f, "MENU_BTN", uiCamera);

			// The font buttons stand right of the left panel, the menu and quit buttons left of the right one.
			Anchored(HtmlButton("SideFontUpSize"), UIAnchor.Side.TopLeft, 0.02f, -0.3f, uiCamera).AddComponent<AttachAnchorToTarget>();
			Anchored(HtmlButton("SideFontDownSize"), UIAnchor.Side.TopLeft, 0.02f, -0.36f, uiCamera).AddComponent<AttachAnchorToTarget>();
			Anchored(HtmlButton("MenuConfigBtn"), UIAnchor.Side.TopRight, -0.02f, -0.3f, uiCamera).AddComponent<AnchorElementSidePanel>();
			Anchored(HtmlButton("MenuSpecificControlBtn"), UIAnchor.Side.TopRight, -0.02f, -0.36f, uiCamera).AddComponent<AnchorElementSidePanel>();
			Anchored(HtmlButton("MenuQuitApp"), UIAnchor.Side.TopRight, -0.02f, -0.42f, uiCamera).AddComponent<AnchorElementSidePanel>();
			UIHtmlGenericLabel quitLabel = Anchored(Node("MenuQuitAppLabel", uiRoot), UIAnchor.Side.TopRight, -0.02f, -0.46f, uiCamera).AddComponent<UIHtmlGenericLabel>();
			quitLabel.htmlLabel = Page("htmls/labels/buttonLabel");
			quitLabel.text = "Quit";
			quitLabel.uiCamera = uiCamera;

			// Dragging a handle widens or narrows its panel; its grip lies along the panel's edge, inside it.
			DragHandle("HtmlDragHandle", false, uiCamera);
			DragHandle("RightDragHandle", true, uiCamera);

			// A click on a message dismisses it; a drag on the controls strip scrolls it.
			Clickable(uiRoot.Find("MessageHtmlPanel/MessageHtmlBackground").gameObject).AddComponent<ButtonCallHtmlManager>();
			Clickable(uiRoot.Find("ObjectHtmlPanel/ObjectHtmlBackground").gameObject).AddComponent<ButtonCallHtmlManager>();

			// In full screen, where the bottom bar is gone, these step the lesson instead.
			Anchored(HtmlButton("PrevLessonFull"), UIAnchor.Side.BottomRight, -0.15f, 0.04f, uiCamera).AddComponent<FullscreenOnlyBtn>();
			Anchored(HtmlButton("NextLessonFull"), UIAnchor.Side.BottomRight, -0.09f, 0.04f, uiCamera).AddComponent<FullscreenOnlyBtn>();

			right.sensitivityPanel = SensitivityPanel(uiCamera);
		}

		/// <summary>
		/// The panel that slides in from the right edge with a slider for each camera sensitivity; the
		/// sliders hand their value to the main camera's setters.
		/// </summary>
		static UISidePanel SensitivityPanel(Camera uiCamera)
		{
			GameObject menu = Node("SensitivityMenu", uiRoot);
			GameObject panel = Clickable(Anchored(Sprite("SensitivityPanel", UIWidget.Pivot.Right, 0f, 0f, 200f, 120f, menu.transform), UIAnchor.Side.Right, 0f, 0f, uiCamera));
			UISidePanel side = panel.AddComponent<UISidePanel>();
			side.relativePos = new Vector2(-0.01f, 0f);
			side.secondaryPos = new Vector2(0.25f, 0f);
			Slider("RotationSensitivity", menu.transform, panel, 0.3f, 1f, uiCamera);
			Slider("ZoomSensitivity", menu.transform, panel, -0.3f, 0.5f, uiCamera);
			return side;
		}

		/// <summary>An NGUI slider laid out by UISliderController, sending its value to the main camera's Set(name).</summary>
		static void Slider(string name, Transform menu, GameObject panel, float y, float value, Camera uiCamera)
		{
			GameObject go = Clickable(Anchored(Node(name, menu), UIAnchor.Side.Left, 0f, 0f, uiCamera));
			go.GetComponent<UIAnchor>().container = panel;
			UISlider slider = go.AddComponent<UISlider>();
			UISliderController controller = go.AddComponent<UISliderController>();
			controller.cosmeticBackground = SliderPart(name + "CosmeticBackground", UIWidget.Pivot.Left, go.transform);
			controller.background = SliderPart(name + "Background", UIWidget.Pivot.Left, go.transform);
			controller.foreground = SliderPart(name + "Foreground", UIWidget.Pivot.Left, go.transform);
			controller.thumb = SliderPart(name + "Thumb", UIWidget.Pivot.Center, go.transform);
			slider.foreground = controller.foreground.transform;
			slider.thumb = controller.thumb.transform;
			slider.sliderValue = value;
			slider.eventReceiver = Camera.main.gameObject;
			slider.functionName = "Set" + name;
			controller.relativeSize = new Vector2(0.15f, 0.02f);
			controller.relativePos = new Vector2(0.1f, y);
		}

		static GameObject SliderPart(string name, UIWidget.Pivot pivot, Transform slider)
		{
			GameObject part = Sprite(name, pivot, 0f, 0f, 1f, 1f, slider);
			part.transform.localPosition = Vector3.zero;
			return part;
		}

		static void DragHandle(string name, bool right, Camera uiCamera)
		{
			GameObject go = Clickable(uiRoot.Find(name).gameObject);
			go.GetComponent<BoxCollider>().center = new Vector3(right ? 0.5f : -0.5f, 0f, 0f);
			UIHtmlDragHandle handle = go.AddComponent<UIHtmlDragHandle>();
			handle.rightSide = right;
			handle.myCam = uiCamera;
		}

		/// <summary>The label of a bottom button (a "BtnLabel" beside it, as ShowContentBtn looks for it).</summary>
		static void ButtonLabel(Transform button, float x, string textID, Camera uiCamera)
		{
			GameObject back = Sprite("BtnLabelBack", UIWidget.Pivot.Center, x, 14f, 80f, 14f, button);
			GameObject label = Sprite("BtnLabel", UIWidget.Pivot.Center, x, 14f, 80f, 14f, button);
			UIHtmlButtonLabel htmlLabel = label.AddComponent<UIHtmlButtonLabel>();
			htmlLabel.htmlLabel = Page("htmls/labels/buttonLabel");
			htmlLabel.myLabelTextID = textID;
			htmlLabel.uiCamera = uiCamera;
			label.AddComponent<UIAnchor>().container = back;
		}

		/// <summary>A small square button that ButtonCallHtmlManager answers by its name.</summary>
		static GameObject HtmlButton(string name)
		{
			GameObject button = Clickable(Sprite(name, UIWidget.Pivot.Center, 0f, 0f, 40f, 40f));
			button.AddComponent<ButtonCallHtmlManager>();
			return button;
		}

		static GameObject Clickable(GameObject go)
		{
			go.AddComponent<BoxCollider>();
			return go;
		}

		static GameObject Anchored(GameObject go, UIAnchor.Side side, float x, float y, Camera uiCamera)
		{
			UIAnchor anchor = go.AddComponent<UIAnchor>();
			anchor.side = side;
			anchor.relativeOffset = new Vector2(x, y);
			anchor.uiCamera = uiCamera;
			return go;
		}
	}
}
