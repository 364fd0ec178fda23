// Stand-in for the engine (UnityEngine): the camera and collider members that use the render module's types.
namespace UnityEngine
{
	public partial class Camera
	{
		/// <summary>Nothing renders; the texture is only kept.</summary>
		public RenderTexture targetTexture { get; set; }
	}

	public partial class MeshCollider
	{
		public Mesh sharedMesh { get; set; }

		partial void MeshBounds(ref Bounds local) { if (sharedMesh != null) local = sharedMesh.bounds; }
	}

	public static partial class EngineHost
	{
		/// <summary>ReadPixels reads what the camera drawing into the target cleared it to.</summary>
		static partial void CameraClearColour(RenderTexture target, ref Color colour)
		{
			if (target != null)
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.targetTexture == target) { colour = c.backgroundColor; return; }
				return;
			}
			Camera main = Camera.main;
			if (main != null) colour = main.backgroundColor;
		}
	}
}
