using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mask of a detail view: a camera and the renderers it shows, turned on and off together.
/// CameraSwitch turns it on in the detail view and off in the main view.
/// </summary>
public class CameraMask : MonoBehaviour
{
	public Camera maskCamera;
	public List<Renderer> maskRenderers = new List<Renderer>();

	public void SetState(bool on)
	{
		if (maskCamera != null)
			maskCamera.enabled = on;
		foreach (Renderer r in maskRenderers)
			r.enabled = on;
	}
}
