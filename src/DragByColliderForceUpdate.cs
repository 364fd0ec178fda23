/*
 * Relays DragByCollider events to every object in objetos by sending them updateMessage. Each
 * handler is gated by its own flag, so the inspector picks which events trigger the relay. By
 * default clicks, drags, single clicks and drag ends do; Holding, MouseUp and WasDraggedAlongPlane
 * do not.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragByColliderForceUpdate : MonoBehaviour {

	public List<GameObject> objetos = new List<GameObject>();
	public bool alongPlane;

	public string updateMessage = "ForceUpdate";
	public bool wasClicked = true;
	public bool wasDragged = true;
	public bool holding;
	public bool singleClick = true;
	public bool mouseUp;
	public bool dragEnd = true;

	void WasClicked(Vector2 lastPos)
	{
		if(wasClicked)
		{
			ForceTheUpdate();
		}
	}

	void WasDragged(Vector2 delta)
	{
		if(wasDragged)
		{
			ForceTheUpdate();
		}
	}

	void Holding()
	{
		if(holding)
		{
			ForceTheUpdate();
		}
	}
	void MouseUp(Vector2 pos)
	{
		if(mouseUp)
		{
			ForceTheUpdate();
		}
	}
	void SingleClick(Vector2 pos)
	{
		if(singleClick)
		{
			ForceTheUpdate();
		}
	}
	void DragEnd(Vector2 lastPos)
	{
		if(dragEnd)
		{
			ForceTheUpdate();
		}
	}
	void WasDraggedAlongPlane()
	{
		if(alongPlane)
		{
			ForceTheUpdate();
		}
	}
	void ForceTheUpdate()
	{
		foreach(GameObject obj in objetos)
		{
			// Objects without a method named updateMessage ignore it silently.
			obj.SendMessage(updateMessage,SendMessageOptions.DontRequireReceiver);
		}
	}
}
