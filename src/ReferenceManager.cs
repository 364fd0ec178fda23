using UnityEngine;
using System.Collections.Generic;

/**
 * @class ReferenceManager
 *
 * @brief Finds the scene objects of the interface by name, active or not, so scripts need no
 * inspector references to them.
 *
 * The table is built on the first call (which may come from an Awake) from every object under
 * the active root objects, and built again when a name is missing or its object was destroyed
 * (a new level was loaded, or the object was made later).
 */
public static class ReferenceManager{

	private static Dictionary<string, GameObject> references = new Dictionary<string, GameObject>();

	public static GameObject GetReference(string name){
		GameObject go;
		if(references.TryGetValue(name, out go) && go != null) return go;

		Rebuild();
		references.TryGetValue(name, out go);
		return go;
	}

	public static bool Has(string name){
		return GetReference(name) != null;
	}

	private static void Rebuild(){
		references.Clear();
		List<Transform> roots = new List<Transform>();
		foreach(GameObject go in Object.FindObjectsOfType(typeof(GameObject))){
			if(!roots.Contains(go.transform.root)) roots.Add(go.transform.root);
		}
		foreach(Transform root in roots){
			foreach(Transform t in root.GetComponentsInChildren<Transform>(true)){
				if(!references.ContainsKey(t.gameObject.name)) references.Add(t.gameObject.name, t.gameObject);
			}
		}
	}
}
