using System;
using UnityEngine;

/// <summary>
/// One typed label of an annotation: its text and colour, and where its "Label" child stood.
/// </summary>
[Serializable]
public class SavedLabel {

	public Color color;
	public string text;
	public Vector3 position;
	public Vector3 localScale;
	public Quaternion rotation;
}
