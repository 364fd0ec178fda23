using UnityEngine;

/**
 * @class CheckIfOverGUI
 *
 * @brief Tells if a screen point is over the 2D interface (a collider on the "2D GUI" layer, seen
 * through the UI camera), so the 3D scene ignores touches meant for the interface.
 */
public static class CheckIfOverGUI{

	public static bool IsOverGUI(Vector3 screenPos){
		Camera uiCamera = ReferenceManager.GetReference("Camera").GetComponent<Camera>();
		Ray ray = uiCamera.ScreenPointToRay(screenPos);
		RaycastHit hit;
		return Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("2D GUI"));
	}
}
