using UnityEngine;

/**
 * @class CheckIfOverGUI
 *
 * @brief Tells if a screen point is over the 2D interface (the NGUI widgets and the html panels on
 * the "2D GUI" layer), so the 3D scene ignores touches meant for the interface.
 */
public static class CheckIfOverGUI{

	public static bool IsOverGUI(Vector3 screenPos){
		GameObject uiCamera = ReferenceManager.GetReference("Camera");
		if(uiCamera == null) return false;

		Ray ray = uiCamera.GetComponent<Camera>().ScreenPointToRay(screenPos);
		RaycastHit hit;
		return Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("2D GUI"));
	}
}
