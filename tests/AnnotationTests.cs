// Annotations over the circulatory lesson, through the rig's buttons and the mouse: a stroke drawn
// on the glass in front of the locked camera, the pen's colour and size, the eraser, typed labels
// and their trash, leaving the mode and the trash of the whole annotation, the annotation hiding
// with the object it points at, the laser pointer, and strokes on a 2D camera (AnnotationIn2D).
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Every test here drives the lesson through named buttons and through screen-pixel drags and
	/// clicks on the player host. Screen points are compared after projecting through the main
	/// camera, or through the UI camera for the laser point.
	/// </summary>
	public class AnnotationTests : HostTest
	{
		/// <summary>
		/// Loads the lesson and lets 60 frames run so its interface is up before the first click;
		/// every test calls it first except the 2D one, which builds its own scene.
		/// </summary>
		void Open()
		{
			Host.Load("Circulatorio");
			Host.Frames(60);
		}

		/// <summary>The strokes of the current annotation that show.</summary>
		internal static List<AnnotationLineRenderer> Strokes()
		{
			List<AnnotationLineRenderer> strokes = new List<AnnotationLineRenderer>();
			// FindObjectsOfType returns only active objects, so a stroke that the eraser or a
			// hidden annotation turned off drops out of the list; the name filter leaves out
			// renderers not named "line".
			foreach (AnnotationLineRenderer line in Object.FindObjectsOfType<AnnotationLineRenderer>())
				if (line.name == "line") strokes.Add(line);
			return strokes;
		}

		/// <summary>A point of a stroke where it shows on screen.</summary>
		static Vector2 OnScreen(AnnotationLineRenderer stroke, int index)
		{
			// A negative index counts back from the end, so with 25 points -1 reads point 24; the
			// projected point loses its depth when cast to Vector2.
			return Camera.main.WorldToScreenPoint(stroke.GetPositions()[index < 0 ? stroke.GetPositions().Count + index : index]);
		}

		static void Near(Vector2 expected, Vector2 actual)
		{
			// Passes only when the points are less than 3 pixels apart: (400,400) against
			// (402,401), about 2.2 apart, passes, and against (403,400) it fails.
			Assert.True((expected - actual).magnitude < 3f, "expected " + expected + " but was " + actual);
		}

		[Fact]
		public void DraggingInAnnotationModeDrawsAStrokeOnTheGlassAndTheCameraHoldsStill()
		{
			Open();
			Vector3 camera = Camera.main.transform.position;
			Host.Click("AnnotationBtn");
			Assert.Equal(ModeManager.Mode.Annotation, ModeManager.Instance.GetMode());
			// Drags from (400,400) 200 pixels to the right, ending at (600,400).
			Host.DragAt(400, 400, 200, 0);

			AnnotationLineRenderer stroke = Assert.Single(Strokes());
			Assert.Equal("Annotation", stroke.transform.parent.name);
			// More than 20 points shows the drag is sampled along its way, not only at its two
			// ends.
			Assert.True(stroke.GetPositions().Count > 20);
			Near(new Vector2(400, 400), OnScreen(stroke, 0));
			Near(new Vector2(600, 400), OnScreen(stroke, -1));
			// Each point projects back within 2 pixels of row 400, so the whole stroke follows the
			// straight horizontal drag.
			foreach (Vector3 p in stroke.GetPositions()) Assert.InRange(Camera.main.WorldToScreenPoint(p).y, 398f, 402f);
			// Exact equality: the locked camera must not move at all while drawing.
			Assert.Equal(camera, Camera.main.transform.position);
		}

		[Fact]
		public void TheColourAndSizeButtonsChangeTheNextStrokes()
		{
			Open();
			Host.Click("AnnotationBtn");
			Host.DragAt(400, 400, 200, 0);
			// One size step down and a colour pick from the preview's picker, both between the
			// first and the second stroke.
			Host.Click("SmallerBtn");
			Host.Click("SizeColorPreview");
			Host.Click("ColorPicker");
			// Picking a colour closes the picker.
			Assert.Null(GameObject.Find("AnnotationColorPicker"));
			Host.DragAt(400, 300, 200, 0);

			List<AnnotationLineRenderer> strokes = Strokes();
			Assert.Equal(2, strokes.Count);
			// The first stroke keeps the colour it was drawn with; the pick applies only to
			// strokes drawn after it.
			Assert.Equal(Color.blue, strokes[0].material.color);
			Assert.Equal(Color.red, strokes[1].material.color);
			// Compared to 5 decimals: one press of SmallerBtn is expected to scale the width by
			// 0.003/0.007, so a first width of 0.007 gives 0.003.
			Assert.Equal(strokes[0].width * 0.003f / 0.007f, strokes[1].width, 5);
		}

		[Fact]
		public void TheEraserCutsTheStrokeItCrossesInTwo()
		{
			Open();
			Host.Click("AnnotationBtn");
			Host.DragAt(400, 400, 200, 0);
			AnnotationLineRenderer drawn = Strokes()[0];
			Host.Click("EraserBtn");
			// A vertical drag from (500,450) up to (500,350) crosses the stroke at x = 500.
			Host.DragAt(500, 450, 0, -100);

			// The crossed stroke is switched off and two new strokes replace it.
			Assert.False(drawn.gameObject.activeSelf);
			List<AnnotationLineRenderer> pieces = Strokes();
			Assert.Equal(2, pieces.Count);
			Near(new Vector2(400, 400), OnScreen(pieces[0], 0));
			// Neither piece reaches x = 500: the first ends between 450 and 499, leaving a gap
			// around the crossing.
			Assert.InRange(OnScreen(pieces[0], -1).x, 450f, 499f);
			// The second piece is expected to start at the stroke's far end (600,400) and run back
			// towards the cut, ending between 501 and 550.
			Near(new Vector2(600, 400), OnScreen(pieces[1], 0));
			Assert.InRange(OnScreen(pieces[1], -1).x, 501f, 550f);
		}

		[Fact]
		public void AClickOnTheGlassInTextModeMakesALabelThatTakesTheTypingAndItsTrashDeletesIt()
		{
			Open();
			Host.Click("TextBtn");
			// A click on the glass in text mode places a label at that point, and the keys typed
			// next go into it.
			Host.ClickAt(450, 300);
			Host.Type("Aorta");
			Host.Click("TextSizeColorPreview");
			Host.Click("ColorPicker");
			Host.Click("BiggerTxtBtn");
			// A click 10 pixels from the label, together with the Single check below, shows the
			// typing returns to the same label instead of opening a second one.
			Host.ClickAt(460, 290);
			Host.Type("!");

			UILabel label = Assert.Single(Object.FindObjectsOfType<AnnotationLabel>()).GetComponent<UILabel>();
			// The label sits two levels below the annotation, under a parent of its own that the
			// text trash later turns off.
			Assert.Equal("Annotation", label.transform.parent.parent.name);
			Assert.Contains("(label) Aorta!", Host.Show());
			Near(new Vector2(450, 300), Camera.main.WorldToScreenPoint(label.transform.position));
			Assert.Equal(Color.red, label.color);
			// The colour and size chosen after the first typing hold on the label: red, and a
			// local x scale of 0.1 to 5 decimals.
			Assert.Equal(0.1f, label.transform.localScale.x, 5);

			Host.Click("EraserTxtBtn");
			// In text trash mode, a click one pixel off the label's point removes it.
			Host.ClickAt(451, 299);
			Assert.False(label.transform.parent.gameObject.activeSelf);
			Assert.DoesNotContain("Aorta", Host.Show());
			// The keyboard stops waiting for a label once the one being typed into is gone.
			Assert.False(KeyboardManager.Instance.IsWaitingForLabel());
		}

		[Fact]
		public void PressingTheAnnotationButtonAgainLeavesTheModeKeepsTheDrawingAndFreesTheCamera()
		{
			Open();
			Vector3 camera = Camera.main.transform.position;
			Host.Click("AnnotationBtn");
			Host.DragAt(400, 400, 200, 0);
			Host.Click("AnnotationBtn");

			Assert.Equal(ModeManager.Mode.Default, ModeManager.Instance.GetMode());
			Assert.False(ModeManager.Instance.IsCameraLocked() || AnnotationManager.Instance.IsDrawing());
			Assert.Null(GameObject.Find("AnnotationMenu"));
			Assert.Single(Strokes());
			// The same drag that drew a stroke before now moves the camera, which shows it is
			// unlocked.
			Host.DragAt(400, 400, 200, 0);
			Assert.NotEqual(camera, Camera.main.transform.position);
		}

		[Fact]
		public void TheExitButtonLeavesTextModeAndTheTrashClosesTheAnnotationAndDestroysIt()
		{
			Open();
			Host.Click("TextBtn");
			Host.Click("TextExit");
			Assert.Equal(ModeManager.Mode.Default, ModeManager.Instance.GetMode());

			Host.Click("AnnotationBtn");
			Host.DragAt(400, 400, 200, 0);
			Host.Click("TrashBtn");
			Assert.Equal(ModeManager.Mode.Default, ModeManager.Instance.GetMode());
			// GameObject.Find finds only active objects, so no active annotation remains; the
			// empty stroke list shows its strokes went with it.
			Assert.Null(GameObject.Find("Annotation"));
			Assert.Empty(Strokes());
		}

		[Fact]
		public void AnAnnotationHidesWhileTheObjectItPointsAtIsOff()
		{
			Open();
			// Selecting the pulmonary step first makes the annotation drawn next point at the
			// lungs, the object that step selects.
			Host.Click("#CirculacaoPulmonar");
			Host.Frames(60);
			Host.Click("AnnotationBtn");
			Host.DragAt(400, 400, 200, 0);
			Host.Click("AnnotationBtn");
			GameObject annotation = GameObject.Find("Annotation");
			Assert.Equal("Pulmoes", annotation.GetComponent<AnnotationPlaque>().anchor.name);

			// The heart step turns the lungs off, and with them the annotation's renderer and its
			// strokes; returning to the pulmonary step brings both back.
			Host.Click("#Coracao");
			Assert.False(annotation.renderer.enabled);
			Assert.Empty(Strokes());
			Host.Click("#CirculacaoPulmonar");
			Assert.True(annotation.renderer.enabled);
			Assert.Single(Strokes());
		}

		[Fact]
		public void TheLaserPointShowsWhereTheMouseIsWhileThePointerIsOn()
		{
			Open();
			Vector3 camera = Camera.main.transform.position;
			// Both are found before the pointer turns on; the point's position is projected
			// through the UI camera named "Camera", not the main one.
			UISprite point = GameObject.Find("LaserPointerPoint").GetComponent<UISprite>();
			Camera ui = GameObject.Find("Camera").camera;
			Host.Click("LaserPointerBtn");
			// Drags from (400,400) by (150,-100), ending at (550,300), where the point must
			// follow.
			Host.DragAt(400, 400, 150, -100);

			// The point is shown at alpha 0.8 while the pointer is on and hidden at alpha 0 after
			// the second press.
			Assert.Equal(0.8f, point.color.a, 3);
			Near(new Vector2(550, 300), ui.WorldToScreenPoint(point.transform.position));
			Assert.Equal(camera, Camera.main.transform.position);
			Host.Click("LaserPointerBtn");
			Assert.Equal(0f, point.color.a);
		}

		[Fact]
		public void ACameraWithAnnotationIn2DDrawsItsOwnStrokesOnItsLayerInFrontOfIt()
		{
			// Set inside the scene builder below, so it stays null until Host.Load runs that
			// builder.
			Camera flat = null;
			// The lesson finds its header by the scene's name, so the scene takes the lesson's.
			EngineHost.RegisterScene(2, Player.CirculatorioScene.Name, () =>
			{
				Player.CirculatorioScene.Build();
				GameObject go = new GameObject("Camera2D");
				// The camera is on the "Details" layer and renders only that layer through 1 <<
				// layer, so only this camera sees strokes on it.
				go.layer = LayerMask.NameToLayer("Details");
				go.transform.position = new Vector3(5f, 0f, -10f);
				flat = go.AddComponent<Camera>();
				flat.cullingMask = 1 << go.layer;
				// AnnotationIn2D gets a plain Diffuse material for the strokes it draws.
				go.AddComponent<AnnotationIn2D>().material = new Material(Shader.Find("Diffuse"));
			});
			Host.Load(2);
			Host.Frames(60);
			Host.Click("AnnotationBtn");
			Host.DragAt(400, 400, 200, 0);

			// The 2D camera's stroke is told apart by its layer; the main camera's stroke is the
			// other one of the two.
			AnnotationLineRenderer stroke = Strokes().Find(s => s.gameObject.layer == flat.gameObject.layer);
			Assert.Equal(2, Strokes().Count);
			// Every point is at z -9, one unit in front of the camera at z -10, to 3 decimals.
			foreach (Vector3 p in stroke.GetPositions()) Assert.Equal(-9f, p.z, 3);
			// Projected through the 2D camera, the stroke's ends land where the drag began and
			// ended.
			Near(new Vector2(400, 400), flat.WorldToScreenPoint(stroke.GetPositions()[0]));
			Near(new Vector2(600, 400), flat.WorldToScreenPoint(stroke.GetPositions()[stroke.GetPositions().Count - 1]));
		}
	}
}
