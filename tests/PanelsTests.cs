// The side panels and what the right-hand menu opens, in the circulatory lesson (loaded directly, as
// it stands behind the licence check): messages, the full-screen-only buttons, the panels' buttons
// and handles, the step controls' actions, the menu's entries, the registration form and the Go Pro
// dialog; and the uGUI helpers of a scrolling list of settings, in a short scene of their own.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Most tests load the circulatory lesson through Open and act by clicking named objects or
	/// action selectors. The last test builds a uGUI scene of its own.
	/// </summary>
	public class PanelsTests : HostTest
	{
		/// <summary>A lesson that records the actions it is asked to run.</summary>
		class RecordingLesson : UniqueLessonManager
		{
			/// <summary>
			/// Names are recorded in the order the clicks reach the lesson, and nothing is
			/// executed.
			/// </summary>
			public List<string> actions = new List<string>();
			public override void ExecuteUniqueAction(string name) { actions.Add(name); }
		}

		void Open()
		{
			Host.Load("Circulatorio");
			// Sixty frames let the lesson and its panels finish starting before any click.
			Host.Frames(60);
		}

		string Shown { get { return Host.Show(); } }

		/// <summary>
		/// Throws if no active object has this name, since GameObject.Find returns null.
		/// </summary>
		UIPlaceHTMLRendererArea Area(string name) { return GameObject.Find(name).GetComponent<UIPlaceHTMLRendererArea>(); }

		/// <summary>Opens the right-hand menu and one of its entries.</summary>
		void Menu(string entry)
		{
			// The entry is clicked only after the menu is open. Ten frames let the entry's panel
			// appear.
			Host.Click("MenuConfigBtn");
			Host.Click("[action=" + entry + "]");
			Host.Frames(10);
		}

		/// <summary>The registration's text fields, as OnGUI drew them last.</summary>
		List<GuiControl> Fields { get { return new List<GuiControl>(EngineHost.GuiControls).FindAll(c => c.Kind == "TextField"); } }

		void TypeInField(int index, string text)
		{
			// OnGUI rectangles measure y from the top, while screen coordinates measure it from
			// the bottom. The centre is therefore flipped against Screen.height before clicking.
			Rect r = Fields[index].Rect;
			Host.ClickAt(r.center.x, Screen.height - r.center.y);
			Host.Type(text);
		}

		[Fact]
		public void AMessageShowsUntilClickedThenTheQueuedOneShowsUntilItsTimeRunsOut()
		{
			// The queued message waits behind the shown one, however long the second one's own
			// times are.
			Open();
			MessageHtmlHelper messages = HtmlManager.Instance.GetComponent<MessageHtmlHelper>();
			messages.ShowMessage("First message", 5f);
			messages.QueueMessage("Second message", 0.5f, 0.65f, false);
			Host.Frames(10);
			Assert.Contains("First message", Shown);
			Assert.DoesNotContain("Second message", Shown);

			// Clicking the background dismisses the first message early, so the queued one takes
			// its place.
			Host.Click("MessageHtmlBackground");
			Host.Frames(10);
			Assert.DoesNotContain("First message", Shown);
			Assert.Contains("Second message", Shown);

			Host.Frames(30);
			Assert.DoesNotContain("Second message", Shown);
			// GameObject.Find only sees active objects, so null means the panel is gone or
			// inactive.
			Assert.Null(GameObject.Find("MessageHtmlPanel"));
		}

		[Fact]
		public void TheFullScreenOnlyButtonsShowAndStepTheLessonOnlyWhileTheBarsAreHidden()
		{
			Open();
			GameObject next = GameObject.Find("NextLessonFull");
			// While the bars show, the button is fully transparent and its collider is off, so it
			// cannot be clicked.
			Assert.Equal(0f, next.GetComponent<UIWidget>().color.a);
			Assert.False(next.collider.enabled);

			Host.Click("FullScreenBtn");
			Host.Frames(20);
			Assert.Equal(1f, next.GetComponent<UIWidget>().color.a);
			Assert.True(next.collider.enabled);
			Host.Click("NextLessonFull");
			// From no step selected, one click steps to the lesson's first step.
			Assert.Equal("SistemaCirculatorio", HtmlManager.Instance.GetSelectedStepID());

			Host.Click("FullScreenBtn");
			Host.Frames(20);
			Assert.Equal(0f, next.GetComponent<UIWidget>().color.a);
		}

		[Fact]
		public void TheSidePanelsButtonsAndHandlesDoTheirJobs()
		{
			Open();
			UIPlaceHTMLRendererArea left = Area("HtmlRenderArea"), right = Area("RightHtmlRenderArea");

			// The content button starts the lesson, then toggles the index.
			Host.Click("ContentBtn");
			// The first click starts the lesson. Later clicks toggle the index, and the button's
			// sprite swaps each time.
			Assert.Equal("SistemaCirculatorio", HtmlManager.Instance.GetSelectedStepID());
			Assert.Contains("The heart pumps the blood", Shown);
			Assert.Equal("BottomIndex", GameObject.Find("ContentBtnImg").GetComponent<UISprite>().spriteName);
			Host.Click("ContentBtn");
			Assert.True(HtmlManager.Instance.IsShowingIndex());
			Assert.Equal("BottomConteudo", GameObject.Find("ContentBtnImg").GetComponent<UISprite>().spriteName);

			// The font buttons step the content's text.
			Host.Click("SideFontUpSize");
			// One step up gives 18px. After two steps down the text ends one step below its start,
			// at 14px.
			Assert.Equal("18px", FontSizeOf("The heart pumps the blood"));
			Host.Click("SideFontDownSize");
			Host.Click("SideFontDownSize");
			Assert.Equal("14px", FontSizeOf("The heart pumps the blood"));

			// The menu button hides and shows the right panel; the handles drag the panels' edges,
			// and the buttons beside each panel follow it.
			Host.Click("MenuBtn");
			Host.Frames(10);
			Assert.False(right.IsShowingHtml());
			Host.Click("MenuBtn");
			Host.Frames(10);
			// Shown again, the right panel is back at a quarter of the screen.
			Assert.Equal(0.25f, right.GetHtmlShowingPercentage(), 3);
			// The handles are dragged 102.4 pixels in opposite directions, each widening its own
			// panel. The right panel goes from 0.25 to 0.35, and the left one ends at the same
			// width.
			Host.Drag("HtmlDragHandle", 102.4f, 0f);
			Host.Drag("RightDragHandle", -102.4f, 0f);
			Host.Frames(2);
			Assert.Equal(0.35f, left.GetHtmlShowingPercentage(), 2);
			Assert.Equal(0.35f, right.GetHtmlShowingPercentage(), 2);
			// The font button's anchor follows the left panel's edge, and the menu button mirrors
			// it on the right with a negative offset.
			Assert.Equal(0.37f, GameObject.Find("SideFontUpSize").GetComponent<UIAnchor>().relativeOffset.x, 2);
			Assert.Equal(-0.37f, GameObject.Find("MenuConfigBtn").GetComponent<UIAnchor>().relativeOffset.x, 2);
			Host.Click("MenuQuitApp");
			Assert.True(Host.Quitting);
		}

		string FontSizeOf(string text)
		{
			// Returns the font size of the first contentText element, in any document, whose text
			// contains the phrase, or null if none does.
			foreach (PowerUI.Document doc in PowerUI.HtmlHost.Documents)
				foreach (PowerUI.Element e in doc.getElementsByClassName("contentText"))
					if (e.textContent.Contains(text)) return e.style.fontSize;
			return null;
		}

		string AllHtml()
		{
			string all = string.Empty;
			// Every document's markup is joined so that an image name can be found wherever it is
			// drawn.
			foreach (PowerUI.Document doc in PowerUI.HtmlHost.Documents) all += doc.innerHTML;
			return all;
		}

		[Fact]
		public void TheActionsOfTheStepsControlsReachTheLessonAndTheMenuAndControlsButtonsSwitchThePanel()
		{
			Open();
			// Destroy takes effect at the end of the frame, so a frame passes before the recorder
			// is added to the same object.
			Object.Destroy(Object.FindObjectOfType<UniqueLessonManager>());
			Host.Frames(1);
			RecordingLesson lesson = GameObject.Find("UniqueLessonManager").AddComponent<RecordingLesson>();
			Host.Frames(2);
			RightSideHtmlsManager right = HtmlManager.Instance.GetComponent<RightSideHtmlsManager>();
			// Markup with action attributes is injected into the right panel and the
			// object-controls panel, one action in each.
			right.ShowSpecificContent(new TextAsset("<div action=\"Pump\">Pump</div>"));
			HtmlManager.Instance.GetComponent<ObjectsControlHtmlsManager>().CreateUI(new TextAsset("<div id=\"theContent\"><div action=\"Beat\">Beat</div></div>"));
			Host.Frames(2);
			Host.Click("[action=Pump]");
			Host.Click("[action=Beat]");
			// Both panels route their clicks to ExecuteUniqueAction in click order.
			Assert.Equal(new[] { "Pump", "Beat" }, lesson.actions);

			Host.Click("MenuConfigBtn");
			// Opening the menu hides the controls, so their Pump button is no longer shown.
			Assert.False(right.IsShowingControls());
			Assert.DoesNotContain("Pump", Shown);
			Host.Click("[action=Register]");
			Host.Click("[action=dismiss]");
			// After the form is dismissed, this button brings the controls back, and Pump is
			// recorded a second time.
			Host.Click("MenuSpecificControlBtn");
			Assert.True(right.IsShowingControls());
			Host.Click("[action=Pump]");
			Assert.Equal(new[] { "Pump", "Beat", "Pump" }, lesson.actions);
		}

		[Fact]
		public void TheMenuSlidesInTheSensitivitySlidersAndTogglesTheController()
		{
			Open();
			Host.Click("MenuConfigBtn");
			foreach (string entry in new[] { "Register", "Go Pro", "Camera sensitivity", "On-screen controller" })
				Assert.Contains(entry, Shown);

			UISidePanel panel = GameObject.Find("SensitivityPanel").GetComponent<UISidePanel>();
			// The panel starts at its secondary position. Sixty frames slide it to (-0.01, 0), and
			// clicking it slides it back.
			Assert.Equal(panel.secondaryPos, panel.relativePos);
			Host.Click("[action=Sensitivity]");
			Host.Frames(60);
			Assert.Equal(new Vector2(-0.01f, 0f), panel.relativePos);
			// The drag distance in pixels is written as a product of the three factors shown.
			// Afterwards the camera's rotation sensitivity must read 0.5.
			Host.Drag("RotationSensitivity", -0.15f * 1024f * 0.5f, 0f);
			Assert.Equal(0.5f, Camera.main.GetComponent<CameraHover>().GetRotationSensitivity(), 2);
			Host.Click("SensitivityPanel");
			Host.Frames(60);
			Assert.Equal(panel.secondaryPos, panel.relativePos);

			Host.Click("[action=Controller]");
			// Each click flips the controller preference. While it is on, the check image appears
			// in the markup.
			Assert.True(ModeManager.Instance.UserWantsController());
			Assert.Contains("FormCheck.png", AllHtml());
			Host.Click("[action=Controller]");
			Assert.False(ModeManager.Instance.UserWantsController());
		}

		/// <summary>The local analytics file, as the manager reads it back.</summary>
		string Stored()
		{
			// Only the first matching file is read. Its name and the decryption key both use the
			// MD5 of the app name, and the method returns null when no file exists.
			string[] files = Directory.GetFiles(DataFolder, "*Analytics-" + GlobalSettings.appName.ToMD5());
			return files.Length == 0 ? null : XCrypto.FromRijndael(File.ReadAllText(files[0]), GlobalSettings.appName.ToMD5());
		}

		[Fact]
		public void TheRegistrationSavesTheMaskedDetailsEvenWithAFieldLeftEmptyAndHandsThemToAnalytics()
		{
			Open();
			Menu("Register");
			// The form draws seven text fields. Checking the first person type and the first
			// institution type adds an eighth.
			Assert.Equal(7, Fields.Count);
			Host.Click("[action=checkBoxPersonType1]");
			Host.Click("[action=checkBoxInstitutionType1]");
			Assert.Equal(8, Fields.Count);
			// Field 2 is never typed in, so it is saved empty as "givenEmail=".
			TypeInField(0, "Ana Maria");
			TypeInField(1, "Silva");
			TypeInField(3, "11987654321");
			TypeInField(4, "01022000");
			TypeInField(5, "Campinas");
			TypeInField(6, "SP");
			TypeInField(7, "Escola Azul");
			// Input is masked as it is typed: the first two digits of the phone go in parentheses,
			// and the eight date digits get slashes (01022000 becomes 01/02/2000).
			Assert.Equal("(11)987654321", Fields[3].Text);
			Assert.Equal("01/02/2000", Fields[4].Text);

			// Saving closes the form, so no text fields are drawn, and askInfoKey is left at 0.
			Host.Click("[action=Save]");
			Host.Frames(5);
			Assert.Empty(Fields);
			Assert.DoesNotContain("First name", Shown);
			Assert.Equal(0, PlayerPrefs.GetInt("askInfoKey"));
			// The first and last names are joined with a space, and the two checkboxes are saved
			// as Professor and Escola.
			Assert.Equal(new[] { "givenName=Ana Maria Silva", "givenEmail=", "phone=(11)987654321", "birthDate=01/02/2000", "schoolCity=Campinas",
				"schoolState=SP", "school=Escola Azul", "personType=Professor", "institutionType=Escola" }, SecurityHelper.GetKeyInfoFromFile());
			EngineHost.Reset();
			// After the engine host is reset, the analytics file read back still holds the name
			// and the masked phone.
			Assert.Contains("Ana Maria Silva", Stored());
			Assert.Contains("(11)987654321", Stored());
		}

		[Fact]
		public void TheFormShowsTheSavedDetailsAndRemindLaterAndDismissKeepTheirAnswers()
		{
			Open();
			SecurityHelper.SaveKeyInfoFromFile("", "Escola Azul", "", "SP", "Campinas", "Escola", "Aluno", "Ana Maria", "Silva", "ana@example.org", "", "");
			PlayerPrefs.SetInt("askInfoKey", 0);
			Menu("Register");
			// The saved details fill the fields in form order. Phone and birth date were saved
			// empty, so they show empty.
			Assert.Equal(new[] { "Ana Maria", "Silva", "ana@example.org", "", "", "Campinas", "SP", "Escola Azul" }, Fields.ConvertAll(f => f.Text));
			Assert.Contains("FormCheck.png", AllHtml());
			Host.Click("[action=dismiss]");
			// Dismissing leaves askInfoKey at 0. Remind-later sets it to 5, and a dismiss after
			// that sets it to 10.
			Assert.Equal(0, PlayerPrefs.GetInt("askInfoKey"));

			Menu("Register");
			Host.Click("[action=remindLater]");
			Assert.Equal(5, PlayerPrefs.GetInt("askInfoKey"));
			Menu("Register");
			Host.Click("[action=dismiss]");
			Host.Frames(5);
			Assert.Equal(10, PlayerPrefs.GetInt("askInfoKey"));
			Assert.Empty(Fields);
		}

		[Fact]
		public void GoProShowsTheAppAndWhileNotValidatedItsActivateButtonWhichGoesBackToTheKeyPage()
		{
			Open();
			Menu("GoPro");
			string shown = Shown;
			Assert.Contains("3D LESSONS (Science)", shown);
			Assert.Contains("Version: 1.0:0", shown);
			Assert.Contains("I have a product key", shown);

			Host.Click("[action=ActivateInApp]");
			Host.Frames(5);
			// Activation loads build index 0 with the key request page shown.
			Assert.Equal(0, Application.loadedLevel);
			Assert.NotNull(GameObject.Find("RequestInAppKey"));
			Assert.Contains("Type the product key", Shown);
		}

		static GameObject UIObject(string name, Transform parent, float width, float height)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			// Each object gets a RectTransform of the given size. A null parent leaves it at the
			// scene root.
			go.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
			return go;
		}

		[Fact]
		public void AUGuiSettingsListSizesItsContentHidesAnUnusedScrollbarStartsAtTheTopAndResetsItsControls()
		{
			// These are declared outside the builder so the lambda can assign them and the test
			// can read them once the scene is built.
			ScrollRect scroll = null;
			ScrollSizeAdjuster adjuster = null;
			CanvasGroup scrollbar = null;
			Text label = null;
			Slider slider = null;
			Toggle toggle = null;
			LoadTestScene(() =>
			{
				GameObject view = UIObject("SettingsView", null, 200f, 300f);
				scroll = view.AddComponent<ScrollRect>();
				view.AddComponent<ForceScrollToInitialPosition>().initialPosition = new Vector2(0f, 1f);
				GameObject content = UIObject("Content", view.transform, 200f, 0f);
				content.AddComponent<VerticalLayoutGroup>();
				GameObject row = UIObject("Label", content.transform, 200f, 40f);
				label = row.AddComponent<Text>();
				row.AddComponent<TextXMLToken>().token = "MENU_BTN";
				slider = UIObject("Slider", content.transform, 200f, 40f).AddComponent<Slider>();
				slider.value = 0.3f;
				slider.gameObject.AddComponent<SliderReset>();
				toggle = UIObject("Toggle", content.transform, 200f, 40f).AddComponent<Toggle>();
				toggle.isOn = false;
				toggle.gameObject.AddComponent<ToggleReset>();
				adjuster = content.AddComponent<ScrollSizeAdjuster>();
				// The adjuster sizes the content from the label row's rect and the number of
				// active children.
				adjuster.baseForSizeOfChildren = (RectTransform)row.transform;
				adjuster.numberOfActiveChildren = 3;
				scrollbar = UIObject("Scrollbar", view.transform, 10f, 300f).AddComponent<CanvasGroup>();
				HideUnusedScrollbar hide = view.AddComponent<HideUnusedScrollbar>();
				hide.contentHolder = (RectTransform)view.transform;
				hide.scrollableContent = (RectTransform)content.transform;
				hide.sliderGroup = scrollbar;
			});
			Host.Frames(2);
			Assert.Equal("MENU", label.text);
			// Three children give a content height of 132. That fits the 300-tall view, so the
			// scrollbar is hidden and cannot be used. Twelve children give 528, which overflows,
			// so it is shown.
			Assert.Equal(3 * 44f, ((RectTransform)adjuster.transform).rect.height, 3);
			Assert.False(scrollbar.interactable || scrollbar.alpha > 0f);
			adjuster.numberOfActiveChildren = 12;
			Host.Frames(2);
			Assert.True(scrollbar.interactable && scrollbar.alpha == 1f);

			// The list is held at the top for its first frames, then scrolls freely.
			scroll.verticalNormalizedPosition = 0f;
			Host.Frames(1);
			Assert.Equal(1f, scroll.verticalNormalizedPosition);
			Host.Frames(10);
			scroll.verticalNormalizedPosition = 0f;
			Host.Frames(1);
			Assert.Equal(0f, scroll.verticalNormalizedPosition);

			// Shown again, the controls are back at their first values.
			slider.value = 0.9f;
			toggle.isOn = true;
			// Turning the view off and on restores the slider and toggle to the values set during
			// the build.
			scroll.gameObject.SetActive(false);
			scroll.gameObject.SetActive(true);
			Assert.Equal(0.3f, slider.value);
			Assert.False(toggle.isOn);
		}
	}
}
