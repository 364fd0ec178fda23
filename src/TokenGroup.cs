using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Highlights a set of PeriodicTokens and, through LinkGroups, other groups too.
/// </summary>
public class TokenGroup : MonoBehaviour {
	
	public Color selectColor;
	public List<PeriodicToken> tokens = new List<PeriodicToken>();
	public List<TokenGroup> LinkGroups = new List<TokenGroup>();
	public bool highlight;
	public bool raise = true;
	
	// Use this for initialization
	void Start () { }
	
	// Update is called once per frame
	void Update () {	}
	
	public void Switch () {
		if(!highlight)
			HighlightTokens();
		else
			UnHighlightTokens();
	}
	
	// Unhilighs the tokens on the group and all linked groups
	public void UnHighlightTokens () {
		
		highlight = false;
		foreach(PeriodicToken pt in tokens) {
			if(raise)
				pt.Lower();
		}
		
		ResetColor();
		// Links are followed without tracking visited groups, so the link graph must have no
		// cycles.
		foreach(TokenGroup tg in LinkGroups) {
			tg.UnHighlightTokens();
		}
	}
	
	// Hilights the tokens on the group and all linked groups
	public void HighlightTokens () {
		highlight = true;
		HighlightColor ();
		foreach(TokenGroup tg in LinkGroups) {
			tg.HighlightTokens();
		}
	}
	
	public void HighlightColor () {
		// Highlighting only recolors. Lowering on unhighlight still depends on raise.
		SetColor(selectColor, false);
	}
		
	public void ResetColor() {
		foreach (PeriodicToken pt in tokens)
			pt.ResetColor();
	}
	
	private void SetColor(Color c) {
		SetColor(c, raise);
	}
	
	// Sets the color, and raises if needed:
	private void SetColor(Color c, bool toRaise) {
		foreach(PeriodicToken pt in tokens) {
			pt.SetColor(c);
			if(toRaise)
				pt.Raise();
		}
	}
	
	// Returns all the tokens to the initial position
	public void Reset () {
		UnHighlightTokens();
	}
}
