/*
 * Serializable group of SelectableObject entries with a label and description, plus a cursor that
 * Next and Previous move with wraparound.
 */
using UnityEngine;

[System.Serializable]
public class StyleSheetContentType 
{
	[Header("Content Info (!)")]
	public string type;
	[TextArea]
	[Space(20)]
	public string description;
	[Header("Content Table (#)")]
	public SelectableObject[] content;

	[HideInInspector]
	public int currentItem;

	public StyleSheetContentType()
	{
	}

	public SelectableObject ToSelect ()
	{
		// Needs a non-empty content array, because currentItem starts at 0.
		return this.content [currentItem];
	}

	public void Next ()
	{
		currentItem++;
		// Wraps past the end to the first item; with three items, 2 goes to 0.
		if (currentItem >= content.Length) 
		{
			currentItem = 0;
		}
	}

	public void Previous ()
	{
		currentItem--;
		if (currentItem < 0) 
		{
			currentItem = content.Length -1;
		}
	}
}
