// The tutorial: the rig and TutorialUniqueManager with the focus panel's prefab (its "Center" is
// the lit part, anchored and stretched where a step points), the header's arrows that it moves in
// front of the panel, the buttons it sends behind it, and for each step of its header the panel's
// place and the step's page. Its pages' action opens the main menu.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static class TutorialScene
	{
		public const string Name = "Tutorial";

		static Transform uiRoot;

		public static void Build()
		{
			LessonRig.Build();
			uiRoot = GameObject.Find("UI Root (2D)").transform;
			TutorialUniqueManager lesson = LessonRig.Manager<TutorialUniqueManager>();

			// A prefab is an asset, off the scene: here it waits under an object that is off.
			GameObject assets = new GameObject("Prefabs");
			assets.SetActive(false);
			lesson.panelPrefab = LessonRig.Blank("FocusPanel", assets.transform);
			GameObject center = LessonRig.Blank("Center", lesson.panelPrefab.transform);
			center.AddComponent<UITexture>();
			center.AddComponent<UIAnchor>();
			center.AddComponent<UIStretch>();
			lesson.panelParent = uiRoot.gameObject;

			lesson.displacementAnchors = new UIAnchor[] { Arrow("TopNextLesson"), Arrow("TopPrevLesson") };
			lesson.displacementValues = new float[] { -0.1f, -0.1f };
			foreach (string name in new[] { "ContentBtn", "AnnotationBtn", "TextBtn", "OpenFileBtn", "SaveFileBtn" }) Button(name);

			// Each step: where the panel's lit part goes and how much of the screen it takes.
			Material focus = new Material(Shader.Find("Unlit/Transparent Colored"));
			string[] ids = { "initial", "Header", "Content", "End" };
			Vector2[] places = { Vector2.zero, new Vector2(0f, 0.42f), new Vector2(-0.37f, 0f), Vector2.zero };
			Vector2[] sizes = { Vector2.zero, new Vector2(1f, 0.16f), new Vector2(0.26f, 0.8f), Vector2.zero };
			lesson.tutorialSteps = new List<TutorialStepSetup>();
			for (int i = 0; i < ids.Length; i++)
				lesson.tutorialSteps.Add(new TutorialStepSetup { ID = ids[i], anchorPos = places[i], stretchSize = sizes[i], focusMaterial = focus,
					htmls = LessonRig.Pages("htmls/tutorial/" + ids[i] + "_EN") });
		}

		/// <summary>A button of the rig with the collider that takes its clicks; made here while the rig has none of that name.</summary>
		static GameObject Button(string name)
		{
			GameObject button = ReferenceManager.GetReference(name);
			if (button == null) button = LessonRig.Blank(name, uiRoot);
			if (button.GetComponent<BoxCollider>() == null) button.AddComponent<BoxCollider>();
			return button;
		}

		/// <summary>One of the header's arrows: a texture the tutorial draws in front of its panel.</summary>
		static UIAnchor Arrow(string name)
		{
			GameObject arrow = Button(name);
			if (arrow.GetComponent<UITexture>() == null) arrow.AddComponent<UITexture>().material = new Material(Shader.Find("Unlit/Transparent Colored"));
			return arrow.GetComponent<UIAnchor>() ?? arrow.AddComponent<UIAnchor>();
		}
	}
}
