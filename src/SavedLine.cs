using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One stroke of an annotation: its points, colour, width and layer.
/// </summary>
[Serializable]
public class SavedLine {

	public List<Vector3> positions;
	public Color color;
	public float width;
	public int layer;
}
