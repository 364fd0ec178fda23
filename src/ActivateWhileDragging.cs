/*
 * Shows the toActivate objects and hides the toDeactivate ones once a WasDragged message arrives,
 * and reverses both lists when a DragEnd message arrives.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivateWhileDragging : MonoBehaviour {
	public List<GameObject> toActivate = new List<GameObject>();
	public List<GameObject> toDeactivate = new List<GameObject>();
	void WasDragged(Vector2 pos)
	{
		SetActive(true);
	}
	void DragEnd(Vector2 lastPos)
	{
		SetActive(false);
	}
	void SetActive(bool active)
	{
		foreach(GameObject act in toActivate)
		{
			act.SetActive(active);
		}
		foreach(GameObject inact in toDeactivate )
		{
			inact.SetActive(!active);
		}
	}
}
