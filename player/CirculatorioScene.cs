// The circulatory system lesson: the lesson rig, the lesson's selectables under SceneObjects (blank
// boxes: the whole system, the lungs, and the heart with its chambers and valves, beating on a
// looping clip, its wall see-through on the steps inside it), and its UniqueLessonManager with a
// StepSetup for each step of its header.
using UnityEngine;

namespace Player
{
	public static class CirculatorioScene
	{
		public const string Name = "Circulatorio";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();

			SelectableObject system = LessonRig.Selectable("Sistema_Circulatorio", sceneObjects, new Vector3(0f, 0f, 0f), new Vector3(0.8f, 1.6f, 0.3f));
			SelectableObject lungs = LessonRig.Selectable("Pulmoes", sceneObjects, new Vector3(0.6f, 0.5f, 0.2f), new Vector3(0.4f, 0.5f, 0.3f));
			SelectableObject heart = LessonRig.Selectable("Coracao", sceneObjects, new Vector3(-0.3f, 0.3f, 0.2f), new Vector3(0.2f, 0.25f, 0.2f));
			SelectableObject chambers = LessonRig.Selectable("CavidadesCardiacas", heart.transform, heart.transform.position, new Vector3(0.15f, 0.2f, 0.15f));
			SelectableObject valves = LessonRig.Selectable("ValvasCardiacas", heart.transform, heart.transform.position, new Vector3(0.1f, 0.1f, 0.1f));

			AnimationClip beat = new AnimationClip();
			beat.name = "Batimento";
			beat.length = 1f;
			beat.wrapMode = WrapMode.Loop;
			Animation animation = heart.gameObject.AddComponent<Animation>();
			animation.AddClip(beat, beat.name);
			heart.animatorControl = heart.gameObject.AddComponent<AnimatorControl>();
			heart.showAnimationBar = true;

			// The heart is looked at from nearer; its wall turns see-through on the steps inside it,
			// and the small valves are picked by a hitbox in front of the wall.
			heart.idealObservationDistance = 0.8f;
			heart.minObservationDistance = 0.4f;
			heart.maxObservationDistance = 2f;
			LessonRig.Sectioned(sceneObjects, "Coracao");
			GameObject hitbox = new GameObject("ValvasHitbox");
			hitbox.transform.parent = heart.transform;
			hitbox.transform.position = heart.transform.position + new Vector3(0f, 0.07f, 0.11f);
			hitbox.AddComponent<BoxCollider>().size = new Vector3(0.08f, 0.05f, 0.02f);
			valves.hitboxes.Add(hitbox);

			CirculatorioUniqueManager lesson = LessonRig.Manager<CirculatorioUniqueManager>();
			lesson.hearth = heart;
			lesson.lungs = lungs;
			lesson.stepsSetup.Add(LessonRig.Step("SistemaCirculatorio", system, new GameObject[] { system.gameObject, heart.gameObject }));
			StepSetup pulmonary = LessonRig.Step("CirculacaoPulmonar", lungs, new GameObject[] { heart.gameObject, lungs.gameObject });
			pulmonary.highlights.Add(new HighlightColorSetup { selectable = lungs, color = Color.blue });
			pulmonary.specificHtmlControls = LessonRig.Pages("htmls/controls/CirculacaoPulmonar_EN");
			lesson.stepsSetup.Add(pulmonary);
			StepSetup heartStep = LessonRig.Step("Coracao", heart, new GameObject[] { heart.gameObject });
			heartStep.specificBottomHtmlControls = LessonRig.Pages("htmls/controls/Coracao_EN");
			heartStep.transparent.Add(new PropertySwitcherSetup { selectable = heart, turnOn = false });
			lesson.stepsSetup.Add(heartStep);
			StepSetup chambersStep = LessonRig.Step("CavidadesCardiacas", heart, new GameObject[] { heart.gameObject });
			chambersStep.highlights.Add(new HighlightColorSetup { selectable = chambers, color = Color.red });
			chambersStep.transparent.Add(new PropertySwitcherSetup { selectable = heart, turnOn = true });
			lesson.stepsSetup.Add(chambersStep);
			StepSetup valvesStep = LessonRig.Step("Valvulas", heart, new GameObject[] { heart.gameObject });
			valvesStep.highlights.Add(new HighlightColorSetup { selectable = valves, color = Color.green });
			valvesStep.transparent.Add(new PropertySwitcherSetup { selectable = heart, turnOn = true });
			lesson.stepsSetup.Add(valvesStep);
		}
	}
}
