/*
 * Tests whether a point lies inside a collider by casting rays both ways along a segment against
 * that one collider. This relies on a ray that starts inside a collider not reporting that
 * collider. ColisionPoints casts from each end of the segment toward the other, draws debug lines,
 * and wraps both results in a ConvexCollision. IsInside builds the segment from the target to a
 * point past the collider's bounds and reads the result's inside flag.
 */
using UnityEngine;

public static class ColliderAux {
	/// <summary>
	/// Holds the outcome of the two opposite raycasts: a flag and a hit point for each direction.
	/// </summary>
	public class ConvexCollision
	{
		private Vector3 _firstHit;
		private bool hasFirst;
		private Vector3 _secondHit;
		private bool hasSecond;
		public ConvexCollision(bool has1, Vector3 point1, bool has2, Vector3 point2)
		{
			hasFirst = has1;
			_firstHit = point1;
			hasSecond = has2;
			_secondHit = point2;
		}
		/// <summary>
		/// When the forward ray missed, this falls back to the reverse ray's point, so it yields
		/// whichever entry point was found.
		/// </summary>
		public Vector3 firstHit
		{
			get
			{
				if(hasFirst)
				{
					return _firstHit;
				}
				else
				{
					return _secondHit;
				}
			}
		}
		public Vector3 secondHit
		{
			get
			{
				if(hasSecond)
				{
					return _secondHit;
				}
				else
				{
					return new Vector3();
				}
			}
		}
		public bool inside
		{
			get
			{
				// True when exactly one ray hit. For a convex collider that means one end of the
				// segment sits inside it. When both rays hit or neither does, both ends lie on the
				// same side.
				return (hasFirst && !hasSecond) || (!hasFirst && hasSecond);
			}
		}
	}
	public static bool IsInside(Collider collider, Transform target1)
	{	// uso el maximo punto del collider en el sistema del objeto para calcular el punto del ray
		Vector3 distAux = (collider.bounds.max - collider.transform.position);
		// distAux.normalized * magnitude equals distAux, so the end point lies 10% past bounds.max
		// along the line from the transform's position. For example, an offset of (1,2,0) gives
		// position + (1.1,2.2,0).
		Vector3 secondPoint = collider.transform.position +  distAux.normalized * distAux.magnitude*1.1f;

		ConvexCollision coll1 = ColisionPoints(collider, target1.position, secondPoint, true);

		return coll1.inside;
	}
	// returns the first and second first intersection or zero
	public static ConvexCollision ColisionPoints(Collider collider, Transform target1, Transform target2,bool inside = false)
	{
		return ColisionPoints(collider,target1.position,target2.position,inside);
	}
	/// <summary>
	/// Each ray is limited to the segment's length. The inside flag only switches the debug line
	/// colours: cyan/magenta/yellow instead of blue/red/green.
	/// </summary>
	public static ConvexCollision ColisionPoints(Collider collider, Vector3 target1, Vector3 target2, bool inside = false)
	{
		RaycastHit Hit1, Hit2;
		float maxDist = (target1-target2).magnitude;
		bool hit1 = collider.Raycast(new Ray(target1,(target2-target1).normalized),out Hit1,maxDist);
		bool hit2 = collider.Raycast(new Ray(target2,(target1-target2).normalized),out Hit2,maxDist);

		Color[] lineColors = new Color[3];
		if(inside)
		{
			lineColors[0] = Color.cyan;
			lineColors[1] = Color.magenta;
			lineColors[2] = Color.yellow;
		}
		else
		{
			lineColors[0] = Color.blue;
			lineColors[1] = Color.red;
			lineColors[2] = Color.green;
		}
		Debug.DrawLine(target1,target2,lineColors[0]);
		if(hit1) Debug.DrawLine(target1,Hit1.point,lineColors[1]);
		if(hit2) Debug.DrawLine(target2,Hit2.point,lineColors[2]);

		return new ConvexCollision(hit1,Hit1.point,hit2,Hit2.point);
	}
}
