using UnityEngine;

/// <summary>
/// A weight of the balance scale. A click on a weight of the table puts it on the left plate, or
/// takes it back to where it stood; targets, placed by the puzzle, don't move.
/// </summary>
public class Peso : MonoBehaviour {

	public int peso = 1;
	public bool target;
	public Balanca balanca;

	private bool onPlate;
	private Vector3 tablePosition;
	private Transform tableParent;

	void Start ()
	{
		if (GetComponent<DragByCollider>() == null) {
			gameObject.AddComponent<DragByCollider>();
		}
	}

	void SingleClick (Vector2 pos)
	{
		if (!target) {
			SwitchOnPlate();
		}
	}

	public void SwitchOnPlate ()
	{
		// Clones are switched before their Start, so the scale is looked up here.
		if (balanca == null) {
			balanca = (Balanca) FindObjectOfType(typeof(Balanca));
		}

		if (onPlate) {
			balanca.RemoveLeft(this);
			transform.parent = tableParent;
			transform.position = tablePosition;
			onPlate = false;
		} else {
			tablePosition = transform.position;
			tableParent = transform.parent;
			onPlate = balanca.PutLeft(this);
		}
	}

	/// <summary>
	/// Sits on the slot, moving with its plate.
	/// </summary>
	public void SetTarget (Transform slot)
	{
		transform.position = slot.position;
		transform.parent = slot.parent;
	}
}
