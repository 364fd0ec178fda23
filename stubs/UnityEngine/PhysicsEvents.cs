// Stand-in for the engine (UnityEngine): the messages that colliders get. Each frame the mouse ray
// through the cameras finds the collider under the pointer (OnMouseEnter/Over/Exit/Down/Drag/Up/
// UpAsButton), and after FixedUpdate the pairs of colliders whose world bounds overlap get
// OnTriggerEnter/Stay/Exit or OnCollisionEnter/Stay/Exit. Also the layer names the host adds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct ContactPoint
	{
		Vector3 m_Point, m_Normal;

		internal ContactPoint(Vector3 point, Vector3 normal) { m_Point = point; m_Normal = normal; }

		public Vector3 point { get { return m_Point; } }
		/// <summary>Points from the other collider toward the one that gets the message.</summary>
		public Vector3 normal { get { return m_Normal; } }
	}

	/// <summary>What OnCollision* gets: the other collider and where they touch.</summary>
	public class Collision
	{
		readonly Collider other;
		readonly ContactPoint[] points;

		internal Collision(Collider other, ContactPoint[] points) { this.other = other; this.points = points; }

		public Collider collider { get { return other; } }
		public GameObject gameObject { get { return other.gameObject; } }
		public Transform transform { get { return other.transform; } }
		public ContactPoint[] contacts { get { return points; } }
	}

	public static partial class EngineHost
	{
		/// <summary>Names a layer (0..31), as the project's settings do; LayerMask.NameToLayer finds it.</summary>
		public static void SetLayerName(int layer, string name) { LayerMask.layerNames[layer] = name; }

		static partial void InputEvents() { PhysicsEvents.MouseEvents(); }
		static partial void AfterFixedUpdate() { PhysicsEvents.Contacts(); }
	}

	internal static class PhysicsEvents
	{
		class Contact
		{
			public Collider a, b;
			public bool trigger;
		}

		static GameObject hover, pressed;
		static readonly Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

		/// <summary>Forgets the object under the mouse, the pressed one and the current contacts.</summary>
		internal static void ResetState()
		{
			hover = null;
			pressed = null;
			contacts.Clear();
		}

		// Mouse

		/// <summary>The object of the first collider under the mouse, through the cameras from the highest depth.</summary>
		static GameObject MouseTarget()
		{
			Vector3 m = Input.mousePosition;
			foreach (Camera cam in Camera.allCameras.OrderByDescending(c => c.depth))
			{
				if (!cam.pixelRect.Contains(m)) continue;
				List<RaycastHit> hits = Physics.Cast(cam.ScreenPointToRay(m), cam.farClipPlane - cam.nearClipPlane, cam.cullingMask & ~(1 << 2));
				if (hits.Count > 0) return hits[0].collider.gameObject;
			}
			return null;
		}

		internal static void MouseEvents()
		{
			GameObject target = MouseTarget();
			if (Input.GetMouseButtonDown(0) && target != null)
			{
				pressed = target;
				EngineHost.Deliver(pressed, "OnMouseDown", null);
			}
			if (Input.GetMouseButtonUp(0))
			{
				if (pressed != null)
				{
					if (target == pressed) EngineHost.Deliver(pressed, "OnMouseUpAsButton", null);
					EngineHost.Deliver(pressed, "OnMouseUp", null);
				}
				pressed = null;
			}
			else if (pressed != null && Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
				EngineHost.Deliver(pressed, "OnMouseDrag", null);

			if (target != hover)
			{
				if (hover != null) EngineHost.Deliver(hover, "OnMouseExit", null);
				hover = target;
				if (hover != null) EngineHost.Deliver(hover, "OnMouseEnter", null);
			}
			if (hover != null) EngineHost.Deliver(hover, "OnMouseOver", null);
		}

		// Triggers and collisions

		static long Key(Collider a, Collider b) { return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID(); }

		/// <summary>
		/// Pairs of live colliders whose world bounds overlap, where at least one has a Rigidbody (and
		/// not both the same one). A pair with a trigger gets OnTrigger*(Collider), else OnCollision*(Collision).
		/// A pair that ends because a collider went away gets no Exit, as in Unity.
		/// </summary>
		internal static void Contacts()
		{
			List<Collider> cols = Physics.LiveColliders();
			Bounds[] bs = new Bounds[cols.Count];
			Rigidbody[] rbs = new Rigidbody[cols.Count];
			for (int i = 0; i < cols.Count; i++) { bs[i] = cols[i].bounds; rbs[i] = cols[i].attachedRigidbody; }

			HashSet<Collider> live = new HashSet<Collider>(cols);
			List<Contact> entered = new List<Contact>(), stayed = new List<Contact>(), exited = new List<Contact>();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					if (rbs[i] == null && rbs[j] == null) continue;
					if (rbs[i] != null && rbs[i] == rbs[j]) continue;
					if (!bs[i].Intersects(bs[j])) continue;
					Collider a = cols[i], b = cols[j];
					long key = Key(a, b);
					Contact c;
					if (!contacts.TryGetValue(key, out c) && !contacts.TryGetValue(key = Key(b, a), out c))
					{
						c = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
						contacts[key] = c;
						entered.Add(c);
					}
					else stayed.Add(c);
					now.Add(key);
				}
			foreach (KeyValuePair<long, Contact> p in contacts.ToArray())
			{
				if (now.Contains(p.Key)) continue;
				contacts.Remove(p.Key);
				if (live.Contains(p.Value.a) && live.Contains(p.Value.b)) exited.Add(p.Value);
			}
			foreach (Contact c in entered) Send(c, "Enter");
			foreach (Contact c in stayed) Send(c, "Stay");
			foreach (Contact c in exited) Send(c, "Exit");
		}

		static void Send(Contact c, string phase)
		{
			if (c.trigger)
			{
				EngineHost.Deliver(c.a.gameObject, "OnTrigger" + phase, c.b);
				EngineHost.Deliver(c.b.gameObject, "OnTrigger" + phase, c.a);
				return;
			}
			EngineHost.Deliver(c.a.gameObject, "OnCollision" + phase, MakeCollision(c.a, c.b));
			EngineHost.Deliver(c.b.gameObject, "OnCollision" + phase, MakeCollision(c.b, c.a));
		}

		/// <summary>One contact at the middle of the overlap, its normal along the axis of least overlap.</summary>
		static Collision MakeCollision(Collider self, Collider other)
		{
			Bounds a = self.bounds, b = other.bounds;
			Vector3 mn = Vector3.Max(a.min, b.min), mx = Vector3.Min(a.max, b.max);
			Vector3 overlap = mx - mn;
			int axis = 0;
			for (int i = 1; i < 3; i++) if (overlap[i] < overlap[axis]) axis = i;
			Vector3 n = Vector3.zero;
			n[axis] = a.center[axis] >= b.center[axis] ? 1f : -1f;
			return new Collision(other, new[] { new ContactPoint((mn + mx) * 0.5f, n) });
		}
	}
}
