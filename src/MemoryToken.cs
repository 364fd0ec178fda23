/*
 * A token that registers with its manager, records its pair in both directions and wraps itself in
 * a new empty parent. The manager places it on a slot by reparenting that wrapper. A detail Mover
 * shows or hides the token's detail.
 */
using UnityEngine;

public class MemoryToken : MonoBehaviour {
    public MemoryToken match = null;
    public MemoryManager manager = null;
    public Mover showDetail = null;
    private Transform parentT = null;

    void Awake() {
        if(manager == null) {
            Destroy(this);
            return;
        }

        // Makes the pairing symmetric, so setting match on one of the two tokens is enough.
        if(match != null){
            match.SetMatch(this);

        }

        GameObject mid = new GameObject();
        parentT = mid.transform;
        parentT.parent = transform.parent;
        parentT.localPosition = Vector3.zero;

        // The wrapper takes the part of this name after the last underscore; a name with no
        // underscore is used whole.
        string[] names = this.name.Split('_');
        mid.name = names[names.Length - 1];

        this.transform.parent = parentT;

        manager.Registry(this);
    }

    void Start() {
        if(showDetail == null) {
            showDetail = GetComponentInChildren<Mover>();
        }
    }

    public void SetMatch(MemoryToken mt){
        match = mt;
    }

    public bool CheckMatch(MemoryToken token){
        if(token == match){
            return true;
        }
        return false;
    }

    public void PutOnBase(MemoryBase putOn) {
        parentT.parent = putOn.transform;
        parentT.localPosition = Vector3.zero;
        // Sets world rotation, not local, so the token stays upright whatever the slot's
        // orientation.
        parentT.rotation = Quaternion.identity;

        putOn.SetElement(this);
    }

    public void ShowDetail() {
        if(showDetail != null) {
            showDetail.Play(false, false);
        }
    }

    public void HideDetail() {
        if(showDetail != null) {
            showDetail.Play(false, true);
        }
    }
}
