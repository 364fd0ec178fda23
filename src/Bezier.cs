/*
 * Returns the point at parameter t on a quadratic Bezier curve.
 */
using UnityEngine;

public class Bezier
{
	public Bezier()
	{
	}

	public static Vector3 Calculate (Vector3 p0, Vector3 p1, Vector3 p2, float t)
	{ 
		return Mathf.Pow(1f - t, 2) * p0 + 2f * t * (1f - t) * p1 + Mathf.Pow(t, 2) * p2;
	}
}
