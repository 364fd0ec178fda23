// The mixing lab: the rig and LabMisturasUM with the bench, the bowl whose clip mixes the batter,
// the mixer whose speed slider sets that clip's speed, the magnifier (a ClickActivate, clicked
// through its DragByCollider) that shows the batter up close while it is on, the objects its
// actions reach by name, and the recipe card that shows the recipe when clicked
// (OnClickCallUniqueManager); each step with its controls.
using UnityEngine;

namespace Player
{
	public static class LabMisturasScene
	{
		public const string Name = "LabMisturas";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();
			SelectableObject bench = LessonRig.Selectable("Bancada", sceneObjects, Vector3.zero, new Vector3(1.6f, 0.1f, 0.8f));
			SelectableObject[] parts = LessonRig.Parts(bench.transform, "Tigela", "Batedeira", "Lupa");
			parts[1].gameObject.AddComponent<SliderAnimationSpeed>().animationControl = LessonRig.Animated(parts[0].gameObject, "Misturar");
			GameObject closeUp = LessonRig.Blank("LupaZoom", parts[2].transform);
			closeUp.SetActive(false);
			parts[2].gameObject.AddComponent<ClickActivate>().activateObjest.Add(closeUp);
			parts[2].gameObject.AddComponent<DragByCollider>();
			GameObject card = LessonRig.Blank("Receita", bench.transform);
			card.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
			card.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.02f, 0.3f);
			card.AddComponent<OnClickCallUniqueManager>().uniqueActionParameter = "ShowReceita";

			LabMisturasUM lesson = LessonRig.Manager<LabMisturasUM>();
			foreach (SelectableObject part in parts)
				lesson.messageObjects.Add(new LabMisturasUM.ObjectNameHolder { objectName = part.name, gameObject = part.gameObject });
			StepSetup ingredients = LessonRig.Step("Ingredientes", bench, new GameObject[] { bench.gameObject, parts[0].gameObject, card });
			ingredients.specificBottomHtmlControls = LessonRig.Pages("htmls/controls/LabReceita_EN");
			lesson.stepsSetup.Add(ingredients);
			StepSetup mixing = LessonRig.Step("Mistura", parts[0], new GameObject[] { bench.gameObject, parts[0].gameObject, parts[1].gameObject });
			mixing.specificBottomHtmlControls = LessonRig.Pages("htmls/controls/LabMistura_EN");
			mixing.specificHtmlControls = LessonRig.Pages("htmls/controls/LabBatedeira_EN");
			lesson.stepsSetup.Add(mixing);
			StepSetup closer = LessonRig.Step("Observacao", parts[2], new GameObject[] { bench.gameObject, parts[0].gameObject, parts[2].gameObject });
			closer.specificBottomHtmlControls = LessonRig.Pages("htmls/controls/LabLupa_EN");
			lesson.stepsSetup.Add(closer);
		}
	}
}
