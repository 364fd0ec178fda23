using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One annotation plane: its four corners, its centre, the two ends of its reference line, its
/// strokes and labels, its observation distance and the id of the object it is anchored to (empty
/// for none).
/// </summary>
[Serializable]
public class SavedAnnotation {

	public Vector3[] vertex;
	public Vector3 centerPosition;
	public Quaternion centerRotation;
	public Vector3 referenceVertex1;
	public Vector3 referenceVertex2;
	public List<SavedLine> lines;
	public List<SavedLabel> labels;
	public float distanceFactor;
	public string anchorID;
}
