using UnityEngine;

/// <summary>
/// Vector helpers shared by the scripts that place objects along lines.
/// </summary>
public static class Math3d
{
	// Orthogonal projection of the point q onto the line through a and b (the point comes first).
	public static Vector3 ProjectQintoAB(Vector3 q, Vector3 a, Vector3 b)
	{
		return EraserForAnnotation.ProjectQintoAB(a, b, q);
	}
}
