// Stand-in for the engine (UnityEngine): colliders, rigidbodies and raycasts against collider bounds.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; }
		public bool isTrigger { get; set; }
		public Bounds bounds { get { throw new NotImplementedException(); } }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { throw new NotImplementedException(); }
	}
	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { }
	public class Rigidbody : Component { }

	public struct RaycastHit
	{
		public Vector3 point { get { throw new NotImplementedException(); } }
		public float distance { get { throw new NotImplementedException(); } }
		public Collider collider { get { throw new NotImplementedException(); } }
		public Transform transform { get { throw new NotImplementedException(); } }
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName) { throw new NotImplementedException(); }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { throw new NotImplementedException(); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { throw new NotImplementedException(); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { throw new NotImplementedException(); }
	}
}
