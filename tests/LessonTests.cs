// The lesson core through the circulatory lesson, loaded directly (it stands behind the licence
// check): the header and its steps; selecting a step by its header, the next and previous buttons
// and the index, each showing the step's content and setting up its objects, highlights and
// controls; the lesson's own rules for the lungs and the heart; annotation mode, full screen,
// selection in the 3D view and a reload.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LessonTests : HostTest
	{
		/// <summary>
		/// Expected state for one step, read by AssertStep.
		/// </summary>
		class StepResult
		{
			public string id, content, selected, highlighted, controls;
			public bool system, lungs;
		}

		// What each step shows: its side content, the object it selects, which of the whole
		// system and the lungs stay on (the heart always does), the one object highlighted, and
		// its controls (right panel or bottom strip).
		static readonly StepResult[] Steps =
		{
			new StepResult { id = "SistemaCirculatorio", content = "The heart pumps the blood", selected = "Sistema_Circulatorio", system = true, lungs = true },
			new StepResult { id = "CirculacaoPulmonar", content = "sends the blood to the lungs", selected = "Pulmoes", lungs = true, highlighted = "Pulmoes", controls = "Blue: blood poor in oxygen" },
			new StepResult { id = "Coracao", content = "size of a fist", selected = "Coracao", controls = "About 70 beats a minute" },
			new StepResult { id = "CavidadesCardiacas", content = "Two atria", selected = "Coracao", highlighted = "CavidadesCardiacas" },
			new StepResult { id = "Valvulas", content = "Four valves", selected = "Coracao", highlighted = "ValvasCardiacas" },
		};
		/// <summary>
		/// Every object whose highlight is checked; only the step's highlighted one may be lit, or
		/// none when the step names none.
		/// </summary>
		static readonly string[] Highlightable = { "Sistema_Circulatorio", "Pulmoes", "Coracao", "CavidadesCardiacas", "ValvasCardiacas" };
		/// <summary>
		/// Index page text, shown before any step opens and toggled with the step by the index
		/// button.
		/// </summary>
		const string Index = "1. The blood's way: the system, pulmonary circulation.";

		/// <summary>
		/// Filled on each load before any frame runs; the stored references stay usable after a
		/// step turns an object off, which FindObjectsOfType would then skip.
		/// </summary>
		readonly Dictionary<string, SelectableObject> objects = new Dictionary<string, SelectableObject>();

		/// <summary>Loads the lesson and waits for its interface to come on.</summary>
		void Open()
		{
			Host.Load("Circulatorio");
			// Cleared so that a reload maps the names to the new scene's objects.
			objects.Clear();
			foreach (SelectableObject s in Object.FindObjectsOfType<SelectableObject>()) objects[s.name] = s;
			Host.Frames(60);
		}

		/// <summary>
		/// Read fresh on each use, since Host.Show gives what is on screen at that moment.
		/// </summary>
		string Shown { get { return Host.Show(); } }

		void AssertStep(StepResult step)
		{
			Assert.Equal(step.id, HtmlManager.Instance.GetSelectedStepID());
			// The step id must appear in the log; the log is then cleared so the next check sees
			// only new lines.
			Assert.Contains(step.id, EngineHost.LogLines);
			EngineHost.LogLines.Clear();
			string shown = Shown;
			foreach (StepResult other in Steps)
			{
				// Only the current step's content shows; every other step's content is absent.
				if (other == step) Assert.Contains(other.content, shown);
				else Assert.DoesNotContain(other.content, shown);
				// Another step's controls must be absent unless this step shows the same ones.
				if (other.controls != null && other.controls != step.controls) Assert.DoesNotContain(other.controls, shown);
			}
			if (step.controls != null) Assert.Contains(step.controls, shown);
			Assert.Equal(step.selected, SelectManager.Instance.GetSelected().name);
			Assert.Equal(step.system, objects["Sistema_Circulatorio"].gameObject.activeSelf);
			Assert.Equal(step.lungs, objects["Pulmoes"].gameObject.activeSelf);
			Assert.True(objects["Coracao"].gameObject.activeSelf);
			foreach (string name in Highlightable)
				Assert.True((name == step.highlighted) == objects[name].IsHighlighted(), name + " highlighted on " + step.id);
			// The heart beats on every step, though selecting it again stops its animation bar.
			Assert.True(objects["Coracao"].animatorControl.IsPlaying() && objects["Coracao"].animation.isPlaying);
		}

		[Fact]
		public void TheHeaderListsTheLessonsNumberedPartsAndStepsAndThePanelOpensOnTheIndex()
		{
			Open();
			// Ids in header order, which is also the order Next follows.
			Assert.Equal(new[] { "SistemaCirculatorio", "CirculacaoPulmonar", "Coracao", "CavidadesCardiacas", "Valvulas" }, HtmlManager.Instance.GetAllStepIds());
			string shown = Shown;
			foreach (string text in new[] { "1. Circulatory system", "1.1. THE BLOOD'S WAY", "1.2. THE HEART", "Pulmonary circulation", "Chambers", "Valves", Index })
				Assert.Contains(text, shown);
			// No step is selected right after loading, and the id is the empty string rather than
			// null.
			Assert.Equal(string.Empty, HtmlManager.Instance.GetSelectedStepID());
		}

		[Fact]
		public void TheNextButtonStepsThroughEveryStepFromThePlayersCommands()
		{
			Open();
			foreach (StepResult step in Steps)
			{
				// Execute returns the confirmation text of the player command.
				Assert.Equal("clicked NextLesson", Host.Execute("click NextLesson"));
				AssertStep(step);
			}
			// Next on the last step stays on that step.
			Host.Execute("click NextLesson");
			Assert.Equal("Valvulas", HtmlManager.Instance.GetSelectedStepID());
		}

		[Fact]
		public void PreviousGoesBackToTheIndexWhichTheIndexButtonTogglesWithTheStep()
		{
			Open();
			// Prev before any step keeps the index on screen.
			Host.Click("PrevLesson");
			Assert.Contains(Index, Shown);
			Host.Click("#Valvulas");
			// Starts from Valvulas and goes back through indexes 3 to 0, checking each step.
			for (int i = Steps.Length - 2; i >= 0; i--)
			{
				Host.Click("PrevLesson");
				AssertStep(Steps[i]);
			}
			// Prev from the first step shows the index but keeps SistemaCirculatorio as the
			// selected id.
			Host.Click("PrevLesson");
			Assert.Contains(Index, Shown);
			Assert.Equal("SistemaCirculatorio", HtmlManager.Instance.GetSelectedStepID());
			Host.Click("SideIndexLesson");
			Assert.Contains(Steps[0].content, Shown);
			Assert.DoesNotContain(Index, Shown);
			Host.Click("SideIndexLesson");
			Assert.Contains(Index, Shown);
		}

		[Fact]
		public void AStepHeaderSelectsItsStepAndMarksOnlyThatHeader()
		{
			Open();
			Assert.True(Host.Click("#Valvulas"));
			AssertStep(Steps[4]);
			Assert.True(Host.Click("#CirculacaoPulmonar"));
			AssertStep(Steps[1]);
			PowerUI.Document header = HtmlManager.Instance.GetWorldUI().document;
			// The selected step and the part holding it take #c94023; the other part and its steps
			// do not.
			Assert.Equal("#c94023", header.getElementById("CirculacaoPulmonar").style.color);
			Assert.Equal("#c94023", header.getElementById("PartOne").style.color);
			Assert.NotEqual("#c94023", header.getElementById("Valvulas").style.color);
			Assert.NotEqual("#c94023", header.getElementById("PartTwo").style.color);
		}

		[Fact]
		public void SelectingAStepLeavesAnnotationModeAndFreesTheCamera()
		{
			Open();
			// Set straight on the mode manager; two frames let the drawing, the camera lock and
			// the menu follow.
			ModeManager.Instance.SetMode(ModeManager.Mode.Annotation);
			Host.Frames(2);
			Assert.True(AnnotationManager.Instance.IsDrawing());
			Assert.True(ModeManager.Instance.IsCameraLocked());
			Assert.True(GameObject.Find("AnnotationMenu").activeSelf);
			Host.Click("#Coracao");
			Assert.Equal(ModeManager.Mode.Default, ModeManager.Instance.GetMode());
			Assert.False(AnnotationManager.Instance.IsDrawing() || ModeManager.Instance.IsCameraLocked());
			Assert.Null(GameObject.Find("AnnotationMenu"));
			// The heart step's controls show once the mode is left.
			Assert.Contains("About 70 beats a minute", Shown);
		}

		[Fact]
		public void FullScreenHidesTheBarsAndPanelsAndGivesTheViewTheScreenUntilClickedAgain()
		{
			Open();
			UIPlaceHTMLRendererArea left = GameObject.Find("HtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();
			UIDragToHideBar top = GameObject.Find("BackgroundBaseTopBar").GetComponent<UIDragToHideBar>();
			UIDragToHideBar bottom = GameObject.Find("BackgroundBaseBottomBar").GetComponent<UIDragToHideBar>();
			Assert.True(top.IsShowing() && bottom.IsShowing() && left.IsShowingHtml());
			// The view normally covers the middle half of the screen width, from 0.25 to 0.75.
			Assert.Equal(new Rect(0.25f, 0f, 0.5f, 1f), Camera.main.rect);

			Host.Click("FullScreenBtn");
			// 20 frames for the bars and the panel to move away.
			Host.Frames(20);
			Assert.False(top.IsShowing() || bottom.IsShowing() || left.IsShowingHtml());
			Assert.Equal(new Rect(0f, 0f, 1f, 1f), Camera.main.rect);
			// The top bar's relative y reads 0.2, to 3 decimals, in full screen.
			Assert.Equal(0.2f, GameObject.Find("BackgroundBaseTopBar").GetComponent<UISprite>().relativePos.y, 3);

			Host.Click("FullScreenBtn");
			Host.Frames(20);
			Assert.True(top.IsShowing() && bottom.IsShowing() && left.IsShowingHtml());
			Assert.Equal(new Rect(0.25f, 0f, 0.5f, 1f), Camera.main.rect);
		}

		[Fact]
		public void ADoubleClickInTheViewSelectsAnObjectAndASingleClickDoesNot()
		{
			Open();
			Host.Click("#SistemaCirculatorio");
			// The first click on the lungs in the view leaves the system selected; the second,
			// right after it, counts as a double click and selects the lungs.
			Host.Click("Pulmoes");
			Assert.Equal("Sistema_Circulatorio", SelectManager.Instance.GetSelected().name);
			Host.Click("Pulmoes");
			Assert.Equal("Pulmoes", SelectManager.Instance.GetSelected().name);
		}

		[Fact]
		public void TheLessonWorksAgainAfterItIsReloaded()
		{
			Open();
			Host.Click("#Coracao");
			// Reloading rebuilds the objects map and the page: the index shows again and Next
			// starts from the first step.
			Open();
			Assert.Contains(Index, Shown);
			Host.Click("NextLesson");
			AssertStep(Steps[0]);
		}
	}
}
