using UnityEngine;

/// <summary>
/// Made on demand: each frame it sends OnCursorOver to the object under the mouse, as seen by the
/// main camera.
/// </summary>
public class OnCursorOverManager : MonoBehaviour {

	private static OnCursorOverManager instance;

	public static OnCursorOverManager GetInstance () {
		if (instance == null) {
			GameObject go = new GameObject("OnCursorOverManager");
			go.hideFlags = HideFlags.HideInHierarchy;
			instance = go.AddComponent<OnCursorOverManager>();
		}
		return instance;
	}

	void Update () {
		Camera cam = Camera.main;
		if (cam == null)
			return;
		RaycastHit hit;
		if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, cam.cullingMask)) {
			hit.collider.gameObject.SendMessage("OnCursorOver", SendMessageOptions.DontRequireReceiver);
		}
	}
}
