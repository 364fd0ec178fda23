using UnityEngine;

/// <summary>
/// One element tile of the periodic table: its id names its texts, shells holds its electrons
/// from the innermost shell out. A click puts it on its table.
/// </summary>
public class PeriodicToken : MonoBehaviour {
	
	public string id;
	public int[] shells = new int[0];
	public PeriodicTable table;
	public float raiseHeight = 0.2f;
	
	Vector3 startPosition;
	Color startColor;
	
	void Awake () {
		startPosition = transform.localPosition;
		startColor = renderer.material.color;
	}
	
	void Start () {
		if(GetComponent<DragByCollider>() == null)
			gameObject.AddComponent<DragByCollider>();
	}
	
	void SingleClick (Vector2 pos) {
		Put();
	}
	
	// Selects this element on the table, as its mode says
	public void Put () {
		table.Select(this);
	}
	
	public void Raise () {
		transform.localPosition = startPosition + Vector3.up * raiseHeight;
	}
	
	public void Lower () {
		transform.localPosition = startPosition;
	}
	
	public void SetColor (Color c) {
		renderer.material.color = c;
	}
	
	public void ResetColor () {
		renderer.material.color = startColor;
	}
}
