using UnityEngine;

/// <summary>
/// Marks an object whose traced lines draw later than their material's queue; the path tracers
/// add pushBackInQueueBy to their line material's renderQueue.
/// </summary>
public class AlterMaterialRenderQueue : MonoBehaviour
{
	public int pushBackInQueueBy;
}
