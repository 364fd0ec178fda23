// Every lesson of the main menu, and the earlier circulatory lesson that has its own scene, loaded
// through the host (they stand behind the licence check): each opens from the full menu's index at
// a chosen step, whose result ends as the lesson's script says, and then runs through every step
// of its header without a script error. The tutorial's action opens the main menu; the lab's
// actions, slider and recipe work; a lesson runs with the default manager.
using System.Globalization;
using Player;
using PowerUI;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test drives a real scene through Host and reads its state back through
	/// ReferenceManager, HtmlManager and the scene's components. OpenFullMenu and LoadTestScene are
	/// inherited.
	/// </summary>
	public class LessonsTests : HostTest
	{
		/// <summary>Whether the check holds: "highlight part RRGGBB", "plays object clip", "shown object", "hidden object",
		/// "focus object" (the camera has turned to it), "outline part width", "detail part" (its cross-section: wall hidden,
		/// inside shown), "seethrough part", "text words" (on the screen); checks joined by " & " hold together.</summary>
		bool Holds(string check)
		{
			// A compound check is split on " & " and each part is checked again through this
			// method, so every part must hold. For example, "shown ZoomNefron & detail Rins"
			// becomes two simple checks.
			if (check.Contains(" & ")) return System.Array.TrueForAll(check.Split(" & "), Holds);
			// Words are split on single spaces: the kind comes first, then the reference name,
			// then an optional argument. Reference names and arguments therefore cannot contain
			// spaces, but the text check can.
			string[] words = check.Split(' ');
			// "text " is five characters long, so Substring(5) keeps the whole phrase with its
			// spaces. This runs before words[1] is used, so the phrase never has to be a reference
			// name.
			if (words[0] == "text") return Host.Show().Contains(check.Substring(5));
			// One lookup serves every other kind. An unknown kind still looks up words[1] before
			// it falls through to false.
			GameObject go = ReferenceManager.GetReference(words[1]);
			switch (words[0])
			{
				case "highlight":
					SelectableObject part = go.GetComponent<SelectableObject>();
					// The colour is compared as a string, so the argument must match the stored
					// form exactly, e.g. "FF0000".
					return part.IsHighlighted() && part.GetLastHighlightColor() == words[2];
				case "plays":
					AnimatorControl animator = go.GetComponent<AnimatorControl>();
					// Three things must agree: AnimatorControl reports that it is playing, its
					// current clip is the named one, and that clip's legacy animation state is
					// enabled.
					return animator.IsPlaying() && animator.GetAnimationPlaying() == words[2] && go.animation[words[2]].enabled;
				// activeInHierarchy, so an inactive parent also makes the object count as hidden.
				case "shown": return go.activeInHierarchy;
				case "hidden": return !go.activeInHierarchy;
				case "focus":
					CameraHover camera = Camera.main.GetComponent<CameraHover>();
					// A tween time at or below zero means the camera is no longer turning. Its
					// target must also sit within 0.001 units of the object.
					return camera.GetTweenTime() <= 0f && Vector3.Distance(camera.GetTarget().transform.position, go.transform.position) < 0.001f;
				// The object's own renderer must be off, and its child "Interior" must be active
				// itself (activeSelf, not activeInHierarchy).
				case "detail": return !go.renderer.enabled && go.transform.Find("Interior").gameObject.activeSelf;
				case "seethrough": return go.renderer.material.shader.name == "Transparent/Diffuse";
				case "outline":
					// The parse uses the invariant culture, so "0.002" reads the same under any
					// locale. The comparison is exact float equality.
					return go.transform.Find("Highlight").renderer.material.GetFloat("_Outline") == float.Parse(words[2], CultureInfo.InvariantCulture);
			}
			// An unknown kind returns false, so a misspelt check fails the test once polling runs
			// out.
			return false;
		}

		/// <summary>
		/// Each row gives the scene name, the scene's build index, the step id and the check that
		/// must hold once that step opens.
		/// </summary>
		[Theory]
		[InlineData("Digestorio", 3, "Step7", "plays BoloAlimentar Mastigacao & detail Estomago")]
		[InlineData("Endocrino", 4, "Step8", "highlight Paratireoides FF0000 & seethrough Hipofise")]
		[InlineData("Esqueletico", 5, "Step4", "highlight ArticulacaoCotovelo FF00FF")]
		[InlineData("Excretor", 6, "Step3", "shown ZoomNefron & detail Rins")]
		[InlineData("Linfatico", 7, "Step2", "outline Baco 0.002")]
		[InlineData("Muscular", 8, "Step4", "plays Sistema_Circulatorio batimento & seethrough Sistema_Circulatorio")]
		[InlineData("Nervoso", 9, "Step16", "focus Mesencefalo & detail Cerebro")]
		[InlineData("Reprodutor", 10, "Step10", "hidden Feminino & seethrough Bexiga")]
		[InlineData("Respiratorio", 11, "Step9", "shown Alveolo & seethrough Pulmoes")]
		[InlineData("Sensorial", 12, "Step28", "highlight EsqCoclea 0000FF & detail Coclea")]
		[InlineData("Tegumentar", 13, "Step2", "shown Derme")]
		[InlineData("Tutorial", 14, "Content", "text The panel on the left explains each step")]
		[InlineData("LabMisturas", 16, "Mistura", "hidden Lupa")]
		[InlineData("CirculatorioOld", 17, "Step14", "highlight ValvaMitral FF00FF & detail Coracao")]
		public void ALessonOpensAtAStepThatEndsAsItsScriptSaysAndRunsThroughEveryStep(string lesson, int scene, string step, string check)
		{
			// This lesson is loaded by name and its step is clicked by id. Every other row goes
			// through the full menu.
			if (lesson == CirculatorioOldScene.Name)
			{
				Host.Load(lesson);
				Host.Frames(60);
				Assert.True(Host.Click("#" + step));
			}
			else
			{
				OpenFullMenu();
				// Index sections are numbered from scene - 2. For example, Digestorio at scene 3
				// expands Index1, and CirculatorioOld would have no section to expand.
				Assert.True(Host.Click("[action='Expand:Index" + (scene - 2) + "']"));
				Assert.True(HtmlHost.Click("[action='SceneStep:" + scene + ":" + step + "']"));
				Host.Frames(60);
			}
			// The lesson must land on the row's build index and scene name, with the chosen step
			// selected.
			Assert.Equal(scene, Application.loadedLevel);
			Assert.Equal(lesson, Application.loadedLevelName);
			Assert.Equal(step, HtmlManager.Instance.GetSelectedStepID());
			int frames = 0;
			while (!Holds(check) && frames++ < 60) Host.Frames(1);
			// Checked once more so that a failure message names both the check and the step.
			Assert.True(Holds(check), check + " on " + step);

			// Every step in the lesson's header is selected directly, with 10 frames for it to
			// run, and the selection must stay on that id.
			foreach (string id in HtmlManager.Instance.GetAllStepIds())
			{
				HtmlManager.Instance.SelectStepByID(id);
				Host.Frames(10);
				Assert.Equal(id, HtmlManager.Instance.GetSelectedStepID());
			}
		}

		[Fact]
		public void TheTutorialFollowsItsStepsAndItsActionOpensTheMainMenu()
		{
			Host.Load(TutorialScene.Name);
			Host.Frames(60);
			Assert.Equal("initial", HtmlManager.Instance.GetSelectedStepID());
			Assert.Contains("This tour shows how a lesson works", Host.Show());
			// Click reports false, so the annotation button must not be clickable in the tutorial.
			Assert.False(Host.Click("AnnotationBtn"));
			// Three clicks take the tutorial from "initial" to "End".
			for (int i = 0; i < 3; i++) Host.Click("NextLesson");
			Assert.Equal("End", HtmlManager.Instance.GetSelectedStepID());
			// Two frames let the removed intro text leave the shown page.
			Host.Frames(2);
			Assert.DoesNotContain("This tour shows how a lesson works", Host.Show());
			Assert.True(Host.Click("[action=MainMenu]"));
			Host.Frames(5);
			// The MainMenu action loads build index 1.
			Assert.Equal(1, Application.loadedLevel);
		}

		[Fact]
		public void TheLabsActionsMixTheBatterTurnTheMagnifierAndShowTheRecipe()
		{
			Host.Load(LabMisturasScene.Name);
			Host.Frames(60);
			// The hint text for the recipe shows on this step. The Recipe button then swaps it for
			// the recipe itself.
			Host.Click("#Ingredientes");
			Assert.Contains("Open the recipe with the Recipe button", Host.Show());
			Assert.True(Host.Click("Receita"));
			Assert.Contains("Cake: 2 cups of flour", Host.Show());
			Assert.DoesNotContain("Open the recipe with the Recipe button", Host.Show());

			Host.Click("#Mistura");
			// The action sends PlayAnimationPart with Misturar to the Tigela object, which must
			// then play that clip.
			Assert.True(Host.Click("[action='SendMessage:Tigela:PlayAnimationPart:Misturar']"));
			Assert.True(Holds("plays Tigela Misturar"));

			Host.Click("#Observacao");
			Assert.True(Host.Click("[action=ActivateLupa]"));
			// Straight after activation the zoom view is still hidden while the put-away text
			// already shows. It only appears within the 50 frames that follow.
			Assert.True(Holds("hidden LupaZoom") && Host.Show().Contains("Put the magnifier away"));
			Host.Frames(50);
			Assert.True(Holds("shown LupaZoom"));
			Assert.True(Host.Click("[action=DeactivateLupa]"));
			Assert.True(Holds("hidden LupaZoom") && !Host.Show().Contains("Put the magnifier away"));
			// Clicking the magnifier object itself activates it too.
			Assert.True(Host.Click("Lupa"));
			Host.Frames(50);
			Assert.True(Holds("shown LupaZoom"));
		}

		[Fact]
		public void TheLabsSliderSetsTheMixersSpeedWhereItIsPressedAndTheLabMovesIt()
		{
			Host.Load(LabMisturasScene.Name);
			Host.Frames(60);
			Host.Click("#Mistura");
			AnimatorControl mixing = ReferenceManager.GetReference("Tigela").GetComponent<AnimatorControl>();
			((LabMisturasUM)UniqueLessonManager.Instance).MudarValorSlider("Batedeira", 0.3f);
			Assert.True(Host.Click("#Batedeira > div"));
			Assert.Equal(0.3f, mixing.GetAnimationVelocity(), 3);
			// The slider shows 200 pixels wide from x 768 on screen, its middle at y 614.
			Host.MoveMouse(818.5f, 614f);
			// The click lands 50.5 pixels into the 200-pixel slider, about a quarter of the way
			// across.
			Assert.True(Host.Click("#Batedeira"));
			Assert.Equal(0.25f, mixing.GetAnimationVelocity(), 3);
			// The handle is the first child of #Batedeira in the right-side UI, and its left style
			// shows the speed as a percentage.
			Assert.Equal("25%", HtmlManager.Instance.GetComponent<RightSideHtmlsManager>().GetUI().document.getElementById("Batedeira").firstChild.style.left);
		}

		/// <summary>A lesson with the default manager (no scene of the app holds one): the quiz scene's pages, its step shown.</summary>
		[Fact]
		public void ALessonWithTheDefaultManagerShowsItsSteps()
		{
			// The scene is built in code with LessonRig and the default manager, then the quiz
			// scene's pages are loaded.
			LoadTestScene(() =>
			{
				LessonRig.Build();
				LessonRig.Manager<DefaultUniqueImplementation>();
			}, QuizzScene.Name);
			Host.Frames(60);
			Assert.True(Host.Click("#indexTut"));
			Assert.Equal("indexTut", HtmlManager.Instance.GetSelectedStepID());
			Assert.Contains("The quiz button opens the list of quizzes", Host.Show());
		}

		[Fact]
		public void TheSynapsePlaysTheReleaseOfTheMessengersAndTheirReceptionInTurn()
		{
			Host.Load(NervosoScene.Name);
			Host.Frames(60);
			// Step8 selects the synapse. The release and reception objects then take turns, and
			// only one of them is active at a time.
			Host.Click("#Step8");
			GameObject release = ReferenceManager.GetReference("LiberacaoMensageiros"), reception = ReferenceManager.GetReference("RecepcaoMensageiros");
			Assert.Equal("Sinapse", SelectManager.Instance.GetSelected().name);
			Assert.True(Holds("plays Liberacao Liberacao") && release.activeSelf && !reception.activeSelf);
			// After 55 frames reception plays. Fifty frames later release plays again, so the two
			// keep alternating.
			Host.Frames(55);
			Assert.True(Holds("plays Recepcao Recepcao") && !release.activeSelf && reception.activeSelf);
			Host.Frames(50);
			Assert.True(Holds("plays Liberacao Liberacao") && release.activeSelf && !reception.activeSelf);
			// Leaving the step hides the synapse.
			Host.Click("#Step9");
			Assert.True(Holds("hidden Sinapse"));
		}

		[Fact]
		public void TheSkinsCloseUpZoomsInOnceTheCameraStops()
		{
			Host.Load(TegumentarScene.Name);
			Host.Frames(60);
			Host.Click("#Step1");
			Assert.True(Holds("shown Pele") && Holds("hidden PeleDetalhe"));
			// Right after Step2 the close-up is selected but not yet animating.
			Host.Click("#Step2");
			Assert.Equal("PeleDetalhe", SelectManager.Instance.GetSelected().name);
			Assert.False(ReferenceManager.GetReference("PeleDetalhe").GetComponent<AnimatorControl>().IsPlaying());
			// Within 12 frames the selection moves to PeleZoom and the Zoom clip is past 0.51 of
			// its time. The whole skin is hidden and the body is shown.
			Host.Frames(12);
			AnimatorControl zoom = ReferenceManager.GetReference("PeleDetalhe").GetComponent<AnimatorControl>();
			Assert.Equal("PeleZoom", SelectManager.Instance.GetSelected().name);
			Assert.True(Holds("plays PeleDetalhe Zoom") && zoom.GetCurrentAnimationTime() > 0.51f);
			Assert.True(Holds("hidden Pele") && Holds("shown Corpo"));
		}
	}
}
