// Scene 1, the main menu: HtmlManagerSelector with the full menu (UIMainHtmlCreator) and the demo
// menu (UIMainDemoHtmlCreator), both inactive until the selector wakes one; the UI camera and
// render area they use; the drag receiver that the selector points at the active menu. Both menus
// show the same page: a section per lesson scene, whose index is built from that lesson's header.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static class MenuScene
	{
		public const string Name = "MainMenu";

		/// <summary>The lesson scenes in the order of the page's sections (section i has Plus(i+1) and Index(i)).</summary>
		static readonly string[] lessons = { CirculatorioScene.Name, DigestorioScene.Name, EndocrinoScene.Name, EsqueleticoScene.Name,
			ExcretorScene.Name, LinfaticoScene.Name, MuscularScene.Name, NervosoScene.Name, ReprodutorScene.Name, RespiratorioScene.Name,
			SensorialScene.Name, TegumentarScene.Name, TutorialScene.Name, QuizzScene.Name, LabMisturasScene.Name };

		public static void Build()
		{
			Camera uiCamera;
			GameObject area = Rig(out uiCamera);
			GameObject selectorObject = new GameObject("HtmlManagerSelector");
			HtmlManagerSelector selector = selectorObject.AddComponent<HtmlManagerSelector>();
			selector.fullCreator = FullMenu(area, uiCamera);
			selector.fullCreator.gameObject.SetActive(false);
			selector.limitedCreator = DemoMenu(area, uiCamera);
			selector.limitedCreator.gameObject.SetActive(false);

			GameObject drag = new GameObject("MenuDragArea");
			drag.layer = LayerMask.NameToLayer("2D GUI");
			selector.buttonManager = drag.AddComponent<ButtonCallMainHtmlManager>();
			selector.buttonManager.main = selector.fullCreator.gameObject;
		}

		/// <summary>The UI camera ("Camera") and the render area ("MainHtmlRenderArea").</summary>
		public static GameObject Rig(out Camera uiCamera)
		{
			uiCamera = new GameObject("Camera").AddComponent<Camera>();
			uiCamera.orthographic = true;
			uiCamera.cullingMask = 1 << LayerMask.NameToLayer("2D GUI");
			GameObject area = new GameObject("MainHtmlRenderArea");
			area.transform.position = new Vector3(0f, 0f, 1f);
			return area;
		}

		public static UIMainHtmlCreator FullMenu(GameObject area, Camera uiCamera)
		{
			UIMainHtmlCreator menu = new GameObject("MainHtmlCreator").AddComponent<UIMainHtmlCreator>();
			menu.rendererArea = area;
			menu.uiCamera = uiCamera;
			menu.HtmlFiles = Page("MainMenu");
			menu.loadingHtmls = Page("Loading");
			menu.lessonHeadersForIndexes = Headers();
			return menu;
		}

		static UIMainDemoHtmlCreator DemoMenu(GameObject area, Camera uiCamera)
		{
			UIMainDemoHtmlCreator menu = new GameObject("MainDemoHtmlCreator").AddComponent<UIMainDemoHtmlCreator>();
			menu.rendererArea = area;
			menu.uiCamera = uiCamera;
			menu.HtmlFiles = Page("MainMenu");
			menu.loadingHtmls = Page("Loading");
			menu.lessonHeadersForIndexes = Headers();
			// Only the tutorial is free in the demo: each lesson opens once bought.
			menu.enabledScenes = new List<string> { TutorialScene.Name };
			return menu;
		}

		/// <summary>Each lesson's own header page, in each supported language (EN only).</summary>
		static List<HtmlLanguageHeaders> Headers()
		{
			List<HtmlLanguageHeaders> list = new List<HtmlLanguageHeaders>();
			foreach (string lesson in lessons)
			{
				HtmlLanguageHeaders h = new HtmlLanguageHeaders();
				h.headers = new TextAsset[] { (TextAsset)Resources.Load("htmls/headers/" + lesson + "_EN", typeof(TextAsset)) };
				list.Add(h);
			}
			return list;
		}

		static TextAsset[] Page(string name)
		{
			return new TextAsset[] { (TextAsset)Resources.Load("htmls/menu/" + name, typeof(TextAsset)) };
		}
	}
}
