using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a session saves: the step, the selected object, the camera and its target, the annotations
/// and the state of each selectable, with the class name, observations, date and the preview's
/// aspect (height / width) that the load page shows.
/// </summary>
[Serializable]
public class SaveStateData {

	public string sceneName;
	public string className;
	public string observations;
	public string date;
	public float aspectCorrection;

	public string currentStep;
	public string selectedObjectID;

	public Vector3 cameraPosition;
	public Quaternion cameraRotation;
	public Vector3 targetPosition;
	public Quaternion targetRotation;
	public float cameraDistance;
	public float cameraMinDist;
	public float cameraMaxDist;

	public List<SavedAnnotation> annotations = new List<SavedAnnotation>();
	public List<SavedSelectedObject> selectables = new List<SavedSelectedObject>();
}
