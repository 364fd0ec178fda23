// What the lesson scenes put on the rig, shared by their builders: the lesson's manager, blank
// selectable boxes with their outline (one, or a row of them for a lesson's parts), the wall of the
// parts a lesson cuts open or sees through, legacy clips played by an AnimatorControl, outline
// objects, empty spots the camera is sent to, and steps.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class LessonRig
	{
		/// <summary>The lesson's manager, on the object its singleton finds.</summary>
		public static T Manager<T>() where T : UniqueLessonManager
		{
			return new GameObject("UniqueLessonManager").AddComponent<T>();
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
			Outline("Highlight", go.transform);
			return selectable;
		}

		/// <summary>A lesson's parts: blank boxes in a row under the parent, in the order of their names.</summary>
		public static SelectableObject[] Parts(Transform parent, params string[] names)
		{
			SelectableObject[] parts = new SelectableObject[names.Length];
			for (int i = 0; i < names.Length; i++)
				parts[i] = Selectable(names[i], parent, parent.position + new Vector3(0.25f * i, 0f, 0f), new Vector3(0.2f, 0.2f, 0.2f));
			return parts;
		}

		public static GameObject[] Objects(SelectableObject[] parts)
		{
			return System.Array.ConvertAll(parts, p => p.gameObject);
		}

		/// <summary>The named parts under the parent get a solid wall (their own renderer) with a blank inside: the
		/// cross-section hides the wall and shows the inside, and the wall can turn see-through.</summary>
		public static void Sectioned(Transform parent, params string[] names)
		{
			foreach (string name in names)
			{
				SelectableObject part = parent.Find(name).GetComponent<SelectableObject>();
				MeshRenderer wall = part.gameObject.AddComponent<MeshRenderer>();
				wall.sharedMaterial = new Material(Shader.Find("Diffuse"));
				GameObject inside = Blank("Interior", part.transform);
				inside.SetActive(false);
				part.detailSetup = new DetailSetup { objectsToHide = new Renderer[] { wall }, objectsToActivate = new GameObject[] { inside } };
				Material seeThrough = new Material(Shader.Find("Transparent/Diffuse"));
				seeThrough.color = new Color(1f, 1f, 1f, 0.3f);
				AlphableObject alphable = new AlphableObject { alphaMaterial = seeThrough, solidMaterial = wall.sharedMaterial, objectsToSwitchMaterials = new Renderer[] { wall } };
				part.transparencySetup = new TransparencySetup { alphableObjects = new AlphableObject[] { alphable } };
				part.canShowDetail = part.canAlpha = true;
			}
		}

		/// <summary>An empty object at its parent's origin.</summary>
		public static GameObject Blank(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			return go;
		}

		/// <summary>An outline: a renderer with its own material, off until shown.</summary>
		public static GameObject Outline(string name, Transform parent)
		{
			GameObject outline = Blank(name, parent);
			outline.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Outlined/Silhouette Only"));
			outline.SetActive(false);
			return outline;
		}

		/// <summary>A legacy animation of one-second clips, the parts in order, played by an AnimatorControl.</summary>
		public static AnimatorControl Animated(GameObject go, params string[] parts)
		{
			Animation animation = go.AddComponent<Animation>();
			foreach (string part in parts)
			{
				AnimationClip clip = new AnimationClip();
				clip.name = part;
				clip.length = 1f;
				animation.AddClip(clip, part);
				if (animation.clip == null) animation.clip = clip;
			}
			return go.AddComponent<AnimatorControl>();
		}

		/// <summary>An empty spot, facing the scene's origin from where it stands.</summary>
		public static GameObject Spot(string name, Transform parent, Vector3 position)
		{
			GameObject spot = Blank(name, parent);
			spot.transform.position = position;
			spot.transform.LookAt(Vector3.zero);
			return spot;
		}
	}
}
