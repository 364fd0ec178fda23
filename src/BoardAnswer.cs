/*
 * Makes a board answer selectable. Hovering moves the manager onto it via SelectAnswer, and a
 * single click records it with ChooseAnswer; a DragByCollider is added if missing.
 */
using UnityEngine;

public class BoardAnswer : MonoBehaviour {

	public BoardAnswerManager manager;
	private GameObject marker;

	void Start ()
	{
		if (GetComponent<DragByCollider>() == null) {
			gameObject.AddComponent<DragByCollider>();
		}

		if (manager == null) {
			Destroy (this);
		}
	}
	
	void Update ()
	{
	
	}

	void SingleClick (Vector2 pos)
	{
		manager.ChooseAnswer (this);
	}

	void OnMouseOver ()
	{
		manager.SelectAnswer (this);
	}

}
