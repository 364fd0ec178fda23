using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Picks the elements put on the table: the picked tile rises and its text shows; in ElectroLine
/// mode it is also the element whose electrons the pool hands out. With multiple, tiles stay up
/// together.
/// </summary>
public class PeriodicTable : MonoBehaviour {
	
	public enum SelectMode { Raise, ElectroLine }
	
	public TabelaDisplay display;
	public ElectroPool pool;
	
	SelectMode mode = SelectMode.Raise;
	bool multiple;
	List<PeriodicToken> raised = new List<PeriodicToken>();
	
	public void SetMode (SelectMode m) {
		SetMode(m, false);
	}
	
	public void SetMode (SelectMode m, bool multiple) {
		mode = m;
		this.multiple = multiple;
	}
	
	public void Select (PeriodicToken token) {
		if(!multiple)
			RemoveToken();
		
		token.Raise();
		raised.Add(token);
		if(display != null)
			display.ShowInfo(token.id);
		if(mode == SelectMode.ElectroLine && pool != null)
			pool.SetElement(token);
	}
	
	// Lowers what is up and clears the text and the electrons
	public void RemoveToken () {
		foreach(PeriodicToken pt in raised)
			pt.Lower();
		raised.Clear();
		
		if(display != null)
			display.Clear();
		if(pool != null)
			pool.SetElement(null);
	}
}
