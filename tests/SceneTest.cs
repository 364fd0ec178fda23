// The short scenes that tests build for scene-author components: the main camera, the mode manager
// and blank placeholder objects, placed as a scene author would.
using System;
using UnityEngine;

namespace Tests
{
	public abstract class SceneTest : HostTest
	{
		/// <summary>A scene with the main camera at (0, 0, -10) looking along z, the mode manager, and what build adds.</summary>
		protected void Scene(Action build)
		{
			LoadTestScene(() =>
			{
				GameObject cam = new GameObject("Main Camera");
				cam.tag = "MainCamera";
				cam.AddComponent<Camera>();
				cam.transform.position = new Vector3(0, 0, -10);
				new GameObject("ModeManager").AddComponent<ModeManager>();
				build();
			});
		}

		/// <summary>A blank placeholder: a unit box with a collider and a renderer of its own material.</summary>
		internal static GameObject Block(string name, float x, float y)
		{
			GameObject go = new GameObject(name);
			go.transform.position = new Vector3(x, y, 0);
			go.AddComponent<BoxCollider>();
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			return go;
		}

		protected static Transform Point(string name, float x, float y)
		{
			Transform t = new GameObject(name).transform;
			t.position = new Vector3(x, y, 0);
			return t;
		}

		/// <summary>A mover on go from its place to (x, y) in endTime seconds.</summary>
		protected static Mover MoverTo(GameObject go, float x, float y, float endTime)
		{
			Mover m = go.AddComponent<Mover>();
			m.startPos = Point(go.name + "Start", go.transform.position.x, go.transform.position.y);
			m.endPos = Point(go.name + "End", x, y);
			m.endTime = endTime;
			return m;
		}

		/// <summary>Drags an object with the mouse from where it shows to where a point shows.</summary>
		protected void DragOnto(GameObject what, Vector3 onto)
		{
			Vector3 from = Camera.main.WorldToScreenPoint(what.transform.position);
			Vector3 to = Camera.main.WorldToScreenPoint(onto);
			Host.DragAt(from.x, from.y, to.x - from.x, to.y - from.y);
		}
	}
}
