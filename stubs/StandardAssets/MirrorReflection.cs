// Stand-in for the mirror reflection script that the scenes put on a mirror's renderer (outside
// code: the community mirror script, customised with a fish-eye and a projection getter). Nothing
// renders, so it keeps the fish-eye values set on it and, each frame, the projection matrix of the
// main camera that the reflection camera copies, which GetLastProj hands out.
using UnityEngine;

public class MirrorReflection : MonoBehaviour
{
	public float fishEyeX = 0.05f;
	public float fishEyeY = 0.05f;

	Matrix4x4 lastProj = Matrix4x4.identity;

	void LateUpdate()
	{
		Camera cam = Camera.main;
		if (cam == null) return;
		// The OpenGL-style perspective (or orthographic) projection of the camera's view.
		float n = cam.nearClipPlane, f = cam.farClipPlane;
		Matrix4x4 p = new Matrix4x4();
		if (cam.orthographic)
		{
			p.m00 = 1f / (cam.orthographicSize * cam.aspect);
			p.m11 = 1f / cam.orthographicSize;
			p.m22 = -2f / (f - n);
			p.m23 = -(f + n) / (f - n);
			p.m33 = 1f;
		}
		else
		{
			float cot = 1f / Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
			p.m00 = cot / cam.aspect;
			p.m11 = cot;
			p.m22 = -(f + n) / (f - n);
			p.m23 = -2f * f * n / (f - n);
			p.m32 = -1f;
		}
		lastProj = p;
	}

	/// <summary>The projection matrix of the last reflection.</summary>
	public Matrix4x4 GetLastProj()
	{
		return lastProj;
	}
}
