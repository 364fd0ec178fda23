using UnityEngine;

/// <summary>
/// Three points with cached side lengths and angle helpers; the cached distances are refreshed only
/// by CalculateDistances.
/// </summary>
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

	public void CalculateDistances ()
	{
		// These fields go stale whenever a point changes; the GetDist methods recompute on each
		// call instead.
		distAB = Vector3.Distance (A, B);
		distBC = Vector3.Distance (B, C);
		distCA = Vector3.Distance (C, A);
	}

	public float SenA()
	{
		float theSen = Mathf.Sin(AngleA() * Mathf.Deg2Rad);
		return theSen;
	}

	public float CosA()
	{
		float theCos = Mathf.Cos (AngleA () * Mathf.Deg2Rad);
		return theCos;
	}

	public float AngleA()
	{
		// Vector3.Angle returns 0 to 180 degrees, so the sines and cosines derived from it never
		// carry a sign from orientation.
		float theAngleA = Vector3.Angle (B - A, C - A);
		return theAngleA;
	}

	public float SenB()
	{
		float theSen = Mathf.Sin(AngleB() * Mathf.Deg2Rad);
		return theSen;
	}

	public float CosB()
	{
		float theCos = Mathf.Cos (AngleB () * Mathf.Deg2Rad);
		return theCos;
	}

	public float AngleB()
	{
		float theAngleB = Vector3.Angle (A - B, C - B);

		return theAngleB;
	}

	public float SenC()
	{
		float theSen = Mathf.Sin(AngleC() * Mathf.Deg2Rad);
		return theSen;
	}

	public float CosC()
	{
		float theCos = Mathf.Cos (AngleC () * Mathf.Deg2Rad);
		return theCos;
	}

	public float AngleC()
	{
		float theAngleC = Vector3.Angle (A - C, B - C);
		return theAngleC;
	}

	public float GetDistAB()
	{
		float result = Vector3.Distance (A, B);
		return result;
	}

	public float GetDistAC()
	{
		float result = Vector3.Distance (A, C);
		return result;
	}

	public float GetDistBC()
	{
		float result = Vector3.Distance (B, C);
		return result;
	}

	public Vector3 GetCenter()
	{
		// The centroid is the plain average of the three corners.
		Vector3 result = (A + B + C)/3;

		return result;
	}
		
}
