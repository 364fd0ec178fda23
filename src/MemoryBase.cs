/*
 * A slot in a memory game. It registers with its manager in Awake, or removes itself if there is
 * none, and holds one MemoryToken put on it. Reveal and Hide play flipMove and show or hide the
 * token's detail. Clicks go to the manager until FinishBase marks the slot matched for good and
 * plays its fade.
 */
using UnityEngine;

public class MemoryBase : MonoBehaviour {
    public Mover flipMove;
    public MemoryManager manager = null;
    private bool matched = false;
    public ColorFade correctColor;

    private MemoryToken element = null;

    void Awake() {
      if(manager == null){
        Destroy(this);
        return;
      }

      if(flipMove == null){
        flipMove = GetComponent<Mover>();
      }



      // Registering in Awake ensures the slot is in the manager's list before the manager's first
      // Update shuffles tokens onto slots.
      manager.Registry(this);
    }

	// Use this for initialization
	void Start () {
      DragByCollider dbc = GetComponent<DragByCollider>();
      if(dbc == null){
        dbc = gameObject.AddComponent<DragByCollider>();
      }
      dbc.globalRayCasting = true;

      if(correctColor == null){
          correctColor = GetComponentInChildren<ColorFade>();
      }

      if(correctColor != null){
          // The fade's target color comes from the manager, so all slots finish in the same color.
          correctColor.toColor = manager.correctColor;
      }
	}

    public void Reveal() {
        if(flipMove != null) {
            flipMove.Play(false, false);
        }

        if(element != null){
            element.ShowDetail();
        }
    }

    public void Hide() {
        if(flipMove != null) {
            flipMove.Play(false, true);
        }

        if(element != null){
            element.HideDetail();
        }
    }

    public void SingleClick(Vector2 pos){
        if(matched){
            return;
        }

        manager.Select(this);
    }

    public void SetElement(MemoryToken token) {
        element = token;
    }

    /// <summary>
    /// Compares the tokens across two slots by asking the other slot to test this slot's token; it
    /// is false when either slot is empty.
    /// </summary>
    public bool CheckBase(MemoryBase mBase) {
        return mBase.CheckToken(element);
    }

    public bool CheckToken(MemoryToken token) {
        if(token != null && element != null){
            return element.CheckMatch(token);
        }

        return false;
    }

    public void FinishBase() {
        matched = true;

        if(correctColor != null) {
            correctColor.Play();
        }
    }
}
