// Stand-in for the engine (UnityEngine): cameras and their projection math.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main { get { throw new NotImplementedException(); } }
		public static Camera[] allCameras { get { throw new NotImplementedException(); } }
		public int cullingMask { get; set; }
		public float depth { get; set; }
		public Rect pixelRect { get { throw new NotImplementedException(); } }
		public Ray ScreenPointToRay(Vector3 position) { throw new NotImplementedException(); }
		public Vector3 WorldToScreenPoint(Vector3 position) { throw new NotImplementedException(); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { throw new NotImplementedException(); }
	}
}
