/*
 * A target that one LinkLine can be joined to. It makes sure a DragByCollider exists, and on the
 * MouseUp message it hands itself to the board, which performs the linking.
 */
using UnityEngine;

public class LinkEnd : MonoBehaviour {
    public LinkBoard board;
    public LinkLine currentLine = null;

	// Use this for initialization
	void Start () {
        if((GetComponent<DragByCollider>()) == null){
            gameObject.AddComponent<DragByCollider>();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public LinkLine BreakLink() {
        if(currentLine == null){
            return null;
        }
        // currentLine is cleared before the line is broken, so when the line calls back into this
        // end it finds nothing to break and the mutual calls stop.
        LinkLine old = currentLine;
        currentLine = null;
        old.BreakLink();
        return old;
    }

    public void Link(LinkLine line){
        currentLine = line;
    }

    void MouseUp(Vector2 pos){
        board.Select(this);
    }
}
