// Scene 1, the main menu, loaded directly through the host (it stands behind the licence check):
// the selector shows the demo menu when no key was validated; the full menu, built as the scene
// builder makes it (no test can pass the licence check), opens a lesson at the step chosen in its
// index; the demo menu's purchase lock holds against the purchase stand-in, which answers unpaid,
// until a test's own call marks the lesson bought.
using System.Linq;
using Player;
using PowerUI;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTests : HostTest
	{
		public MenuTests()
		{
			// A fresh run of the app: the demo menu keeps the scenes it unlocked in a static list.
			UIMainDemoHtmlCreator._enabledScenes = null;
		}

		string Page { get { return HtmlHost.VisibleText(); } }

		/// <summary>The menu page's lesson picture.</summary>
		static Element Lesson()
		{
			Document menu = HtmlHost.Documents.First(d => d.getElementById("sections") != null);
			return menu.getElementsByClassName("SectionPrevImg")[0];
		}

		void OpenFullMenu()
		{
			LoadTestScene(() =>
			{
				Camera uiCamera;
				GameObject area = MenuScene.Rig(out uiCamera);
				MenuScene.FullMenu(area, uiCamera);
			});
			Host.Frames(5);
		}

		[Fact]
		public void WithoutAValidationTheSelectorShowsTheDemoMenuWithItsLessonLocked()
		{
			Host.Load(1);
			Host.Frames(5);
			HtmlManagerSelector selector = Object.FindObjectOfType<HtmlManagerSelector>();
			Assert.True(selector.limitedCreator.gameObject.activeSelf);
			Assert.False(selector.fullCreator.gameObject.activeSelf);
			Assert.Same(selector.limitedCreator, selector.buttonManager.manager);
			Assert.Contains("Circulatory system", Page);
			Assert.Equal("menu/Circulatorio_locked.png", Lesson().style.backgroundImage);

			Assert.True(Host.Click("[action=closeApplication]"));
			Assert.True(Host.Quitting);
		}

		[Fact]
		public void TheFullMenuOpensALessonAtTheStepChosenInItsIndex()
		{
			OpenFullMenu();
			Assert.DoesNotContain("1.2. The heart", Page);
			Assert.True(Host.Click("[action='Expand:Index0']"));
			Assert.Contains("1.2. The heart", Page);
			// The loading page stands for the two frames before the level loads.
			Assert.True(HtmlHost.Click("[action='SceneStep:2:CavidadesCardiacas']"));
			Assert.Contains("Loading 0%", Page);

			Host.Frames(60);
			Assert.Equal("Circulatorio", Application.loadedLevelName);
			Assert.Equal("CavidadesCardiacas", HtmlManager.Instance.GetSelectedStepID());
			Assert.Null(GameObject.Find("SceneInitialStepSelector"));
		}

		[Fact]
		public void TheFullMenusIndexHidesAgainAndALessonOpensAtItsStart()
		{
			OpenFullMenu();
			Host.Click("[action='Expand:Index0']");
			Assert.True(Host.Click("[action='Hide:Index0']"));
			Assert.DoesNotContain("1.2. The heart", Page);
			Assert.False(Host.Click("[action='SceneStep:2:Coracao']"));

			Assert.True(HtmlHost.Click("[action='Scene:Circulatorio']"));
			Assert.Contains("Loading 0%", Page);
			Host.Frames(60);
			Assert.Equal("Circulatorio", Application.loadedLevelName);
			Assert.Equal(string.Empty, HtmlManager.Instance.GetSelectedStepID());
		}

		[Fact]
		public void TheDemoMenuRefusesALockedLessonUntilATestMarksItBought()
		{
			Host.Load(1);
			Host.Frames(5);
			PurchasableItem item = Unibiller.AllPurchasableItems.Single(i => i.name == "Circulatorio");
			Assert.Equal(0, Unibiller.GetPurchaseCount(item));

			// The lesson and a step of its index both ask the store, which answers unpaid.
			Assert.True(Host.Click("[action='Scene:Circulatorio']"));
			Assert.Contains("(Box) A compra não pôde ser realizada, tente mais tarde.", Host.Show());
			Host.Click("[action='Expand:Index0']");
			Assert.True(Host.Click("[action='SceneStep:2:Coracao']"));
			Host.Frames(60);
			Assert.Equal(1, Application.loadedLevel);
			Assert.Null(GameObject.Find("SceneInitialStepSelector"));
			Assert.Equal(0, Unibiller.GetPurchaseCount(item));
			Assert.Equal("menu/Circulatorio_locked.png", Lesson().style.backgroundImage);

			// Bought: the menu loads again with the lesson unlocked, and it opens.
			Unibiller.MarkBoughtForTests("Circulatorio");
			// The menu builds each lesson's index a few frames apart.
			Host.Frames(10);
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal("enabled", PlayerPrefs.GetString("Circulatorio"));
			Assert.Equal("menu/Circulatorio.png", Lesson().style.backgroundImage);
			Assert.True(Host.Click("[action='Scene:Circulatorio']"));
			Host.Frames(60);
			Assert.Equal("Circulatorio", Application.loadedLevelName);
		}
	}
}
