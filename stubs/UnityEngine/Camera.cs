// Stand-in for the engine (UnityEngine): cameras and their projection math. Nothing renders: a
// camera keeps the values set on it and converts between world, viewport and screen points the
// way Unity does (left-handed, the camera looks along its transform.forward, screen pixels start
// at the bottom left, and the z of a screen or viewport point is the distance along forward).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		/// <summary>Vertical, in degrees.</summary>
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		/// <summary>Half the view's height in world units.</summary>
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0.0196078438f);

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in EngineHost.FindLive(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		/// <summary>Every enabled camera on an active object.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> r = new List<Camera>();
				foreach (Object o in EngineHost.FindLive(typeof(Camera)))
					if (((Camera)o).enabled) r.Add((Camera)o);
				return r.ToArray();
			}
		}

		/// <summary>The normalized viewport rectangle on the screen.</summary>
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		/// <summary>The viewport in screen pixels (the rect clamped to 0..1, times Screen's size).</summary>
		public Rect pixelRect
		{
			get
			{
				Rect r = rect;
				float x0 = Mathf.Clamp01(r.xMin), x1 = Mathf.Clamp01(r.xMax);
				float y0 = Mathf.Clamp01(r.yMin), y1 = Mathf.Clamp01(r.yMax);
				return new Rect(x0 * Screen.width, y0 * Screen.height, Math.Max(0f, x1 - x0) * Screen.width, Math.Max(0f, y1 - y0) * Screen.height);
			}
		}
		public float aspect
		{
			get
			{
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
		}

		/// <summary>Nothing renders.</summary>
		public void Render() { }

		// Camera space here is left-handed: x right, y up, z along forward.

		Vector3 ToLocal(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
		Vector3 ToWorld(Vector3 local) { return transform.position + transform.rotation * local; }

		/// <summary>Half the height and half the width of the view at distance z.</summary>
		Vector2 HalfSize(float z)
		{
			float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = ToLocal(position);
			Vector2 half = HalfSize(l.z);
			return new Vector3(0.5f + l.x / (2f * half.x), 0.5f + l.y / (2f * half.y), l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfSize(position.z);
			return ToWorld(new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		/// <summary>From the near plane through the point (the z of the point is ignored).</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, dir);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}
}
