/*
 * Makes a plaque mirror whether its anchor object is active in the hierarchy, switching its
 * children, renderer and collider on and off.
 */
using UnityEngine;

public class AnnotationPlaque : MonoBehaviour {
	
	public SelectableObject anchor;
	bool showing = true;
	
	void Update()
	{
		if(anchor == null)
			return;	
		if(anchor.gameObject.activeInHierarchy && !showing)
			Show();
		if(!anchor.gameObject.activeInHierarchy && showing)
			Hide();
		
	}
	
	public void Show()
	{
		showing = true;
		foreach(Transform t in gameObject.GetComponentsInChildren<Transform>(true))
			t.gameObject.SetActive(true);
		renderer.enabled = true;
		collider.enabled = true;
	}
	
	public void Hide()
	{
		showing = false;
		// Its own object stays active so that Update keeps running and can call Show again.
		foreach(Transform t in gameObject.GetComponentsInChildren<Transform>(true))
			if(t != transform)
				t.gameObject.SetActive(false);
		renderer.enabled = false;
		collider.enabled = false;	
	}
}
