using UnityEngine;

/// <summary>
/// A dock that takes one SlotToken; its name is the target the right token names.
/// </summary>
public class SlotDock : MonoBehaviour 
{
	public int index;
	public SlotTokenManager manager;
	private SlotToken answer;

	void Start() {
		if(GetComponent<DragByCollider>() == null)
			gameObject.AddComponent<DragByCollider>();
		manager.RegisterDock(this);
	}

	// Puts the selected token here
	void SingleClick(Vector2 pos) {
		manager.SelectAnswer(this);
	}

	public SelectableObject Selectable() {
		return GetComponent<SelectableObject>();
	}

	public void Activate() {
		collider.enabled = true;
	}

	public void Deactivate() {
		collider.enabled = false;
	}

	// Takes the token unless another is here; without a confirmation step a wrong token is refused
	public bool SetAnswer(SlotToken t) {
		if(answer != null && answer != t)
			return false;
		if(!manager.waitForConfirmation && !t.IsTarget(transform))
			return false;
		answer = t;
		return true;
	}

	// A wrong token is sent back by its own check
	public bool CheckAnswer() {
		if(answer == null)
			return false;
		return answer.CheckAnswer(this);
	}

	public void RemoveAnswer() {
		answer = null;
	}
}
