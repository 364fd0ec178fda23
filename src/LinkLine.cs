/*
 * A line anchored at this object whose free end is a generated transform; the anchor and that end
 * become the two points of the PathTracerByPoints. Start needs both the board and the tracer, or
 * it removes the component. Linking moves the free end onto a LinkEnd, instantly or through a
 * Mover lasting lineTime. Breaking snaps the end back to the anchor and clears the LinkEnd as
 * well. While the board is locked, link, break and drag input do nothing; ShowAnswer and Reset
 * recolor every child renderer.
 */
using UnityEngine;

public class LinkLine : MonoBehaviour {
    private Transform lineEnd = null;
    private LinkEnd currentEnd = null;
    private Mover mover = null;
    public LinkEnd correctEnd;
    public LinkBoard board;
    public float lineTime = 0.5f;

    PathTracerByPoints ptbp;

	// Use this for initialization
	void Start () {
	    if((GetComponent<DragByCollider>()) == null){
            gameObject.AddComponent<DragByCollider>();
        }

        ptbp = GetComponent<PathTracerByPoints>();

        if(board == null || ptbp == null) {
            Destroy(this);
            return;
        }

        GameObject obj = new GameObject(this.name + "_end");
        lineEnd = obj.transform;
        // The end is placed beside the line under the same parent, not under it, so the end's
        // position stays independent of the anchor's transform.
        lineEnd.parent = transform.parent;
        lineEnd.position = transform.position;

        ptbp.points.Add(transform);
        ptbp.points.Add(lineEnd);

        // When lineTime is zero or less, no Mover is created and Link places the end directly.
        if(lineTime > 0){
            mover = obj.AddComponent<Mover>();
            mover.endTime = lineTime;
            mover.startPos = transform;
            mover.endPos = lineEnd;
        }

        board.RegisterLine(this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Link(LinkEnd target) {
        if(!board.IsEnabled()){
            return;
        }

        // Releases the previous end first. This also nulls currentEnd, so the check below returns
        // only for a null target.
        BreakLink();

        if(currentEnd == target) {
            return;
        }

        if(mover == null){
            lineEnd.position = target.transform.position;
        } else {
            mover.setEndPos = target.transform;
            mover.Play();
        }

        currentEnd = target;
    }

    public void BreakLink() {
        if(!board.IsEnabled()){
            return;
        }

        if(currentEnd == null) {
            return;
        }

        lineEnd.position = transform.position;
        LinkEnd temp = currentEnd;
        currentEnd = null;
        temp.BreakLink();
    }

    void WasClicked(Vector2 pos) {
        if(!board.IsEnabled()){
            return;
        }

        if(currentEnd != null){
            currentEnd.BreakLink();
        }

        board.Select(this);
    }

    /// <summary>
    /// The free end follows the board's marker, not the drag delta, so board.marker must be
    /// assigned.
    /// </summary>
    void WasDragged(Vector2 delta) {
        if(!board.IsEnabled()){
            return;
        }

        lineEnd.transform.position = board.marker.position;
    }

    void DragEnd(Vector2 pos) {
        if(!board.IsEnabled()){
            return;
        }

        // When a drag is released without a link being made, the end returns to the anchor.
        if(currentEnd == null){
            lineEnd.transform.position = transform.position;
        }
    }

    /// <summary>
    /// Reached through the board's SendMessage. An unlinked line counts as right only when
    /// correctEnd is also unassigned, because null equals null.
    /// </summary>
    public void ShowAnswer() {
        Color col;
        if (currentEnd == correctEnd) {
            col = board.rightColor;
        } else {
            col = board.wrongColor;
            board.correct = false;
        }

        Renderer[] rnds = GetComponentsInChildren<Renderer>();
        foreach (Renderer rnd in rnds){
            rnd.material.color = col;   
        }
    }

    public void Reset() {
        Renderer[] rnds = GetComponentsInChildren<Renderer>();
        foreach (Renderer rnd in rnds){
            rnd.material.color = board.neutralColor;   
        }
    }
}
