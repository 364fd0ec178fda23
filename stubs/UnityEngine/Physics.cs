// Stand-in for the engine (UnityEngine): colliders, rigidbodies, layers and raycasts. There is no
// dynamics engine: a collider is its shape (a box or a sphere in the object's local space) placed
// by its transform, rays are cast against those shapes, and the contacts that PhysicsEvents.cs
// reports come from overlapping world bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		/// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		/// <summary>The shape as a box in the object's local space.</summary>
		internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }

		/// <summary>The world axis-aligned box around the shape as the transform places it.</summary>
		public virtual Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds;
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 mn = local.min, mx = local.max;
				Bounds b = new Bounds(m.MultiplyPoint3x4(mn), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(m.MultiplyPoint3x4(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
				return b;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			return Vector3.Min(Vector3.Max(position, b.min), b.max);
		}

		/// <summary>A ray that starts inside the shape does not hit it, as in Unity.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Intersect(ray, distance, out hitInfo);
		}

		/// <summary>The ray against the box in local space; the local ray's parameter is the world distance.</summary>
		internal virtual bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Bounds local = LocalBounds;
			Matrix4x4 inv = transform.worldToLocalMatrix;
			Vector3 o = inv.MultiplyPoint3x4(ray.origin), d = inv.MultiplyVector(ray.direction);
			Vector3 mn = local.min, mx = local.max;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < mn[i] || o[i] > mx[i]) return false;
					continue;
				}
				float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0f || tmin > maxDistance) return false;
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0f ? -1f : 1f;
			// A face normal goes to world space by the inverse transpose.
			Vector3 wn = new Vector3(inv.m00 * n.x + inv.m10 * n.y + inv.m20 * n.z, inv.m01 * n.x + inv.m11 * n.y + inv.m21 * n.z, inv.m02 * n.x + inv.m12 * n.y + inv.m22 * n.z);
			hit = new RaycastHit(ray.GetPoint(tmin), wn.normalized, tmin, this);
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f); } }

		internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 c = WorldCenter;
			float r = WorldRadius;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), cc = Vector3.Dot(oc, oc) - r * r;
			if (cc < 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0f || t > maxDistance) return false;
			Vector3 p = ray.GetPoint(t);
			hit = new RaycastHit(p, (p - c).normalized, t, this);
			return true;
		}
	}

	/// <summary>Its shape is the box around its mesh (the unit box until a mesh is known).</summary>
	public partial class MeshCollider : Collider
	{
		partial void MeshBounds(ref Bounds local);

		internal override Bounds LocalBounds
		{
			get
			{
				Bounds b = new Bounds(Vector3.zero, Vector3.one);
				MeshBounds(ref b);
				return b;
			}
		}
	}

	/// <summary>No dynamics: it only marks the objects that get trigger and collision messages.</summary>
	public class Rigidbody : Component { }

	public struct RaycastHit
	{
		Vector3 m_Point, m_Normal;
		float m_Distance;
		Collider m_Collider;

		internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
		{
			m_Point = point; m_Normal = normal; m_Distance = distance; m_Collider = collider;
		}

		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
		public float distance { get { return m_Distance; } }
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
	}

	public struct LayerMask
	{
		internal static readonly string[] layerNames = new string[32];

		static LayerMask()
		{
			layerNames[0] = "Default";
			layerNames[1] = "TransparentFX";
			layerNames[2] = "Ignore Raycast";
			layerNames[4] = "Water";
			layerNames[5] = "UI";
		}

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int mask) { LayerMask m = new LayerMask(); m.m_Mask = mask; return m; }

		/// <summary>-1 for a name that no layer has.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			return Array.IndexOf(layerNames, layerName);
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			List<RaycastHit> hits = Cast(ray, distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return Cast(ray, distance, layerMask).ToArray(); }

		/// <summary>Enabled colliders on active objects.</summary>
		internal static List<Collider> LiveColliders()
		{
			List<Collider> r = new List<Collider>();
			foreach (Object o in EngineHost.FindLive(typeof(Collider)))
				if (((Collider)o).enabled) r.Add((Collider)o);
			return r;
		}

		/// <summary>Every hit of the live colliders whose layer is in the mask, nearest first.</summary>
		internal static List<RaycastHit> Cast(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit h;
				if (c.Intersect(ray, distance, out h)) hits.Add(h);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}
	}
}
