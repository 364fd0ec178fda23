// The rig's camera and highlight controls: ZoomController (the wheel and pinch zoom) and Crosshair on
// the main camera; the zoom slider with its thumb and +/- buttons (the children ZoomSliderController
// finds by name), the navigation ball with its knob and its rotate and drag buttons (found by name
// under the ball's parent), and the highlight menu: a swatch for each colour SelectManager knows,
// whose click sends it SetHighlightColor, the marker that moves onto the chosen one, and the button
// above it that enters and leaves the highlight mode.
using UnityEngine;

namespace Player
{
	public static partial class LessonRig
	{
		/// <summary>The highlight colours by name, at the places of their swatches (HighlightMenuSelectedColor's pairs).</summary>
		static readonly string[] swatchColors = { "blue", "red", "green", "pink", "orange", "purple", "brown", "lightBlue", "lightGreen", "yellow" };
		static readonly float[] swatchX = { -0.487f, -0.436f, -0.386f, -0.336f, -0.286f };

		static void BuildCameraControls(GameObject main)
		{
			main.AddComponent<ZoomController>();
			main.AddComponent<Crosshair>();

			// The zoom slider, to the right of the view, its value growing upwards as the camera nears.
			GameObject zoom = Node("ZoomSlider", uiRoot);
			UISlider slider = zoom.AddComponent<UISlider>();
			slider.direction = UISlider.Direction.Vertical;
			zoom.AddComponent<BoxCollider>();
			zoom.AddComponent<UIAnchor>().side = UIAnchor.Side.Right;
			ZoomSliderController zoomController = zoom.AddComponent<ZoomSliderController>();
			zoomController.relativeSize = new Vector2(0.02f, 0.4f);
			zoomController.relativePos = new Vector2(-0.29f, -0.2f);
			Part("Background", UIWidget.Pivot.Bottom, 0f, zoom.transform);
			slider.foreground = Part("Foreground", UIWidget.Pivot.Bottom, 0f, zoom.transform).transform;
			GameObject thumb = Part("Thumb", UIWidget.Pivot.Center, 0f, zoom.transform);
			thumb.AddComponent<LockCameraWhenDragged>();
			slider.thumb = thumb.transform;
			Part("PlusSign", UIWidget.Pivot.Center, 340f, zoom.transform).AddComponent<ButtonCallCameraZoom>();
			Part("MinusSign", UIWidget.Pivot.Center, -30f, zoom.transform).AddComponent<ButtonCallCameraZoom>();

			// The navigation ball below it: the ring that is pressed, its knob, and the two buttons
			// that switch it between rotating and dragging the camera (one shows at a time).
			GameObject navigation = Node("NavegationBallMenu", uiRoot);
			GameObject ball = Sprite("NavegationBall", UIWidget.Pivot.Center, 690f, 120f, 100f, 100f, navigation.transform);
			ball.AddComponent<BoxCollider>();
			ball.AddComponent<NavegationBall>();
			Sprite("Knob", UIWidget.Pivot.Center, 690f, 120f, 40f, 40f, navigation.transform).AddComponent<UIAnchor>().container = ball;
			foreach (string name in new[] { "RotateBtn", "DragBtn" })
			{
				GameObject button = Sprite(name, UIWidget.Pivot.Center, 630f, 170f, 36f, 36f, navigation.transform);
				button.AddComponent<BoxCollider>();
				button.AddComponent<ButtonCallNavegationBall>();
			}

			// The highlight menu, in the bottom bar's left end: the swatches, placed as the marker is.
			GameObject menu = Node("HighlightMenu", uiRoot);
			GameObject selectManager = GameObject.Find("SelectManager");
			for (int i = 0; i < swatchColors.Length; i++)
			{
				UISprite swatch = Swatch("HighlightColor_" + swatchColors[i], new Vector2(swatchX[i % 5], i < 5 ? 0.144f : 0.091f), menu.transform);
				ButtonCallSendMessage send = swatch.gameObject.AddComponent<ButtonCallSendMessage>();
				send.target = selectManager;
				send.message = "SetHighlightColor";
				send.useParameter = true;
				send.parameter = swatchColors[i];
			}
			Swatch("HighlightSelectedColor", Vector2.zero, menu.transform).gameObject.AddComponent<HighlightMenuSelectedColor>();
			Tool("HighlightBtn", 40f, 160f, menu.transform).AddComponent<ButtonCallModeManager>();
		}

		/// <summary>A part of the zoom slider, y pixels above its foot; the slider sizes it.</summary>
		static GameObject Part(string name, UIWidget.Pivot pivot, float y, Transform slider)
		{
			UISprite part = Widget<UISprite>(name, slider);
			part.pivot = pivot;
			part.transform.localPosition = new Vector3(0f, y, 0f);
			if (pivot == UIWidget.Pivot.Center) part.gameObject.AddComponent<BoxCollider>();
			return part.gameObject;
		}

		/// <summary>A square of the highlight menu, its bottom at a place given as UIPositionElement reads it.</summary>
		static UISprite Swatch(string name, Vector2 relativePos, Transform menu)
		{
			UISprite swatch = Widget<UISprite>(name, menu);
			swatch.pivot = UIWidget.Pivot.Bottom;
			swatch.relativePos = relativePos;
			swatch.relativeSize = new Vector2(0.04f, 0.07f);
			swatch.gameObject.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
			return swatch;
		}
	}
}
