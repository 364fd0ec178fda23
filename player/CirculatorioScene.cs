// The circulatory system lesson: the lesson rig, the lesson's selectables under SceneObjects (blank
// boxes: the whole system, the lungs, and the heart with its chambers and valves, beating on a
// looping clip, its wall see-through on the steps inside it), and its UniqueLessonManager with a
// StepSetup for each step of its header.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static class CirculatorioScene
	{
		public const string Name = "Circulatorio";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();

			SelectableObject system = Selectable("Sistema_Circulatorio", sceneObjects, new Vector3(0f, 0f, 0f), new Vector3(0.8f, 1.6f, 0.3f));
			SelectableObject lungs = Selectable("Pulmoes", sceneObjects, new Vector3(0.6f, 0.5f, 0.2f), new Vector3(0.4f, 0.5f, 0.3f));
			SelectableObject heart = Selectable("Coracao", sceneObjects, new Vector3(-0.3f, 0.3f, 0.2f), new Vector3(0.2f, 0.25f, 0.2f));
			SelectableObject chambers = Selectable("CavidadesCardiacas", heart.transform, heart.transform.position, new Vector3(0.15f, 0.2f, 0.15f));
			SelectableObject valves = Selectable("ValvasCardiacas", heart.transform, heart.transform.position, new Vector3(0.1f, 0.1f, 0.1f));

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
			MeshRenderer wall = heart.gameObject.AddComponent<MeshRenderer>();
			wall.sharedMaterial = new Material(Shader.Find("Diffuse"));
			Material seeThrough = new Material(Shader.Find("Transparent/Diffuse"));
			seeThrough.color = new Color(1f, 1f, 1f, 0.3f);
			AlphableObject alphable = new AlphableObject { alphaMaterial = seeThrough, solidMaterial = wall.sharedMaterial, objectsToSwitchMaterials = new Renderer[] { wall } };
			heart.transparencySetup = new TransparencySetup { alphableObjects = new AlphableObject[] { alphable } };
			heart.canAlpha = true;
			GameObject hitbox = new GameObject("ValvasHitbox");
			hitbox.transform.parent = heart.transform;
			hitbox.transform.position = heart.transform.position + new Vector3(0f, 0.07f, 0.11f);
			hitbox.AddComponent<BoxCollider>().size = new Vector3(0.08f, 0.05f, 0.02f);
			valves.hitboxes.Add(hitbox);

			CirculatorioUniqueManager lesson = new GameObject("UniqueLessonManager").AddComponent<CirculatorioUniqueManager>();
			lesson.hearth = heart;
			lesson.lungs = lungs;
			lesson.stepsSetup.Add(Step("SistemaCirculatorio", system, new GameObject[] { system.gameObject, heart.gameObject }));
			StepSetup pulmonary = Step("CirculacaoPulmonar", lungs, new GameObject[] { heart.gameObject, lungs.gameObject });
			pulmonary.highlights.Add(new HighlightColorSetup { selectable = lungs, color = Color.blue });
			pulmonary.specificHtmlControls = LessonRig.Pages("htmls/controls/CirculacaoPulmonar_EN");
			lesson.stepsSetup.Add(pulmonary);
			StepSetup heartStep = Step("Coracao", heart, new GameObject[] { heart.gameObject });
			heartStep.specificBottomHtmlControls = LessonRig.Pages("htmls/controls/Coracao_EN");
			heartStep.transparent.Add(new PropertySwitcherSetup { selectable = heart, turnOn = false });
			lesson.stepsSetup.Add(heartStep);
			StepSetup chambersStep = Step("CavidadesCardiacas", heart, new GameObject[] { heart.gameObject });
			chambersStep.highlights.Add(new HighlightColorSetup { selectable = chambers, color = Color.red });
			chambersStep.transparent.Add(new PropertySwitcherSetup { selectable = heart, turnOn = true });
			lesson.stepsSetup.Add(chambersStep);
			StepSetup valvesStep = Step("Valvulas", heart, new GameObject[] { heart.gameObject });
			valvesStep.highlights.Add(new HighlightColorSetup { selectable = valves, color = Color.green });
			valvesStep.transparent.Add(new PropertySwitcherSetup { selectable = heart, turnOn = true });
			lesson.stepsSetup.Add(valvesStep);
		}

		/// <summary>A step with its object to select and its relevant objects; the other lists empty, as the inspector leaves them.</summary>
		public static StepSetup Step(string id, SelectableObject toSelect, GameObject[] relevant)
		{
			StepSetup step = new StepSetup();
			step.stepID = id;
			step.toSelect = toSelect;
			step.relevantObjects = new List<GameObject>(relevant);
			step.specificHtmlControls = new TextAsset[0];
			step.specificBottomHtmlControls = new TextAsset[0];
			step.highlights = new List<HighlightColorSetup>();
			step.details = new List<PropertySwitcherSetup>();
			step.transparent = new List<PropertySwitcherSetup>();
			step.animations = new List<AnimationControllerSetup>();
			return step;
		}

		/// <summary>A blank box that can be selected, with its outline (a "Highlight" child, shown while highlighted).</summary>
		public static SelectableObject Selectable(string name, Transform parent, Vector3 position, Vector3 size)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			go.transform.position = position;
			go.AddComponent<BoxCollider>().size = size;
			SelectableObject selectable = go.AddComponent<SelectableObject>();
			selectable.hitboxes = new List<GameObject>();
			selectable.highlights = new List<GameObject>();
			GameObject outline = new GameObject("Highlight");
			outline.transform.parent = go.transform;
			outline.transform.localPosition = Vector3.zero;
			outline.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Outlined/Silhouette Only"));
			outline.SetActive(false);
			return selectable;
		}
	}
}
