/*
 * Holds three points and derives side lengths, interior angles, their sines and cosines, and the
 * centroid from them. DrawArcLine fills it through SetPoints and then calls CalculateDistances.
 * The distAB, distBC and distCA fields are snapshots from the last CalculateDistances call, while
 * the GetDist methods and angle methods always recompute from the current points.
 */
using UnityEngine;

[System.Serializable]
public class TrianglePoints 
{
	public TrianglePoints ()
	{

	}

	[HideInInspector]
	public Vector3 A;
	[HideInInspector]
	public Vector3 B;
	[HideInInspector]
	public Vector3 C;

	[HideInInspector]
	public float distAB;
	[HideInInspector]
	public float distBC;
	[HideInInspector]
	public float distCA;

	public void SetPoints(Vector3 a, Vector3 b, Vector3 c)
	{
		SetA (a);
		SetB (b);
		SetC (c);
	}
		
	public void SetA (Vector3 vec)
	{
		A = vec;
	}

	public void SetB (Vector3 vec)
	{
		B = vec;
	}

	public void SetC (Vector3 vec)
	{
		C = vec;
	}

	/// <summary>
	/// Must be called again after any point changes, because the cached distances are not updated
	/// by the setters.
	/// </summary>
	public void CalculateDistances ()
	{
		distAB = Vector3.Distance (A, B);
		distBC = Vector3.Distance (B, C);
		distCA = Vector3.Distance (C, A);
	}

	public float SenA()
	{
		// Vector3.Angle returns degrees in [0, 180], so it is converted to radians before Sin and
		// Cos; the same applies for B and C.
		return Mathf.Sin(AngleA() * Mathf.Deg2Rad);
	}

	public float CosA()
	{
		return Mathf.Cos (AngleA () * Mathf.Deg2Rad);
	}

	public float AngleA()
	{
		return Vector3.Angle (B - A, C - A);
	}

	public float SenB()
	{
		return Mathf.Sin(AngleB() * Mathf.Deg2Rad);
	}

	public float CosB()
	{
		return Mathf.Cos (AngleB () * Mathf.Deg2Rad);
	}

	public float AngleB()
	{

		return Vector3.Angle (A - B, C - B);
	}

	public float SenC()
	{
		return Mathf.Sin(AngleC() * Mathf.Deg2Rad);
	}

	public float CosC()
	{
		return Mathf.Cos (AngleC () * Mathf.Deg2Rad);
	}

	public float AngleC()
	{
		return Vector3.Angle (A - C, B - C);
	}

	public float GetDistAB()
	{
		return Vector3.Distance (A, B);
	}

	public float GetDistAC()
	{
		return Vector3.Distance (A, C);
	}

	public float GetDistBC()
	{
		return Vector3.Distance (B, C);
	}

	public Vector3 GetCenter()
	{

		// Centroid as the average of the corners; (0,0,0), (3,0,0) and (0,3,0) give (1,1,0).
		return (A + B + C)/3;
	}
		
}
