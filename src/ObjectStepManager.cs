using UnityEngine;

/// <summary>
/// A part of the mixing lab's step lists (LabMisturasUM.PartList); it holds nothing of its own.
/// </summary>
public class ObjectStepManager : MonoBehaviour {
}
