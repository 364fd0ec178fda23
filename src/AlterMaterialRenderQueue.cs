using UnityEngine;

/// <summary>
/// How far back in the render queue the path tracers put their line material.
/// </summary>
public class AlterMaterialRenderQueue : MonoBehaviour {
	public int pushBackInQueueBy;
}
