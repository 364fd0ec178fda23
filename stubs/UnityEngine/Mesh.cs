// Stand-in for the engine (UnityEngine): Mesh, a holder of vertex and triangle arrays with real
// bounds and normals, and MeshCombineUtility, a stand-in for the Standard Assets helper of the same
// name that CombineChildren uses: it really concatenates the parts' vertices (transformed), normals,
// uv and triangles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector3[] norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		List<int[]> subMeshes = new List<int[]> { new int[0] };
		Bounds box;

		/// <summary>The arrays are copied in and out, as in the engine.</summary>
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = Copy(value); } }
		public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = Copy(value); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = Copy(value); } }

		/// <summary>All submeshes' triangles; setting makes one submesh and recalculates the bounds.</summary>
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] s in subMeshes) all.AddRange(s);
				return all.ToArray();
			}
			set
			{
				subMeshes = new List<int[]> { Copy(value) };
				RecalculateBounds();
			}
		}

		public int subMeshCount { get { return subMeshes.Count; } }
		public int[] GetTriangles(int submesh) { return (int[])subMeshes[submesh].Clone(); }

		public Bounds bounds { get { return box; } set { box = value; } }

		public void RecalculateBounds()
		{
			if (verts.Length == 0) { box = new Bounds(); return; }
			Vector3 mn = verts[0], mx = verts[0];
			foreach (Vector3 v in verts) { mn = Vector3.Min(mn, v); mx = Vector3.Max(mx, v); }
			box = new Bounds();
			box.SetMinMax(mn, mx);
		}

		/// <summary>Each vertex gets the normalised sum of its triangles' (area-weighted) face normals.</summary>
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[verts.Length];
			foreach (int[] tris in subMeshes)
				for (int i = 0; i + 2 < tris.Length; i += 3)
				{
					int a = tris[i], b = tris[i + 1], c = tris[i + 2];
					if (a >= verts.Length || b >= verts.Length || c >= verts.Length) continue;
					Vector3 face = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
					n[a] += face; n[b] += face; n[c] += face;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}

		internal override Object CloneAsset()
		{
			Mesh copy = (Mesh)base.CloneAsset();
			copy.verts = (Vector3[])verts.Clone();
			copy.norms = (Vector3[])norms.Clone();
			copy.uvs = (Vector2[])uvs.Clone();
			copy.subMeshes = subMeshes.ConvertAll(s => (int[])s.Clone());
			return copy;
		}

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
	}

	public class MeshCombineUtility
	{
		public struct MeshInstance
		{
			public Mesh mesh;
			public int subMeshIndex;
			public Matrix4x4 transform;
		}

		/// <summary>
		/// One mesh of all the parts: vertices through each part's transform, normals through its
		/// inverse transpose, uv as they are, and the part's submesh triangles shifted by its vertex
		/// offset. Strips are not made (generateStrips is ignored): the result is a triangle list.
		/// </summary>
		public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
		{
			List<Vector3> vertices = new List<Vector3>();
			List<Vector3> normals = new List<Vector3>();
			List<Vector2> uv = new List<Vector2>();
			List<int> triangles = new List<int>();
			foreach (MeshInstance part in combines)
			{
				Mesh m = part.mesh;
				if (m == null || part.subMeshIndex < 0 || part.subMeshIndex >= m.subMeshCount) continue;
				int offset = vertices.Count;
				Vector3[] v = m.vertices, n = m.normals;
				Vector2[] t = m.uv;
				Matrix4x4 normalMatrix = part.transform.inverse;
				for (int i = 0; i < v.Length; i++)
				{
					vertices.Add(part.transform.MultiplyPoint(v[i]));
					normals.Add(i < n.Length ? InverseTransposeTimes(normalMatrix, n[i]).normalized : Vector3.zero);
					uv.Add(i < t.Length ? t[i] : Vector2.zero);
				}
				foreach (int index in m.GetTriangles(part.subMeshIndex)) triangles.Add(index + offset);
			}
			Mesh mesh = new Mesh();
			mesh.name = "Combined Mesh";
			mesh.vertices = vertices.ToArray();
			mesh.normals = normals.ToArray();
			mesh.uv = uv.ToArray();
			mesh.triangles = triangles.ToArray();
			return mesh;
		}

		static Vector3 InverseTransposeTimes(Matrix4x4 inv, Vector3 n)
		{
			return new Vector3(inv.m00 * n.x + inv.m10 * n.y + inv.m20 * n.z, inv.m01 * n.x + inv.m11 * n.y + inv.m21 * n.z,
				inv.m02 * n.x + inv.m12 * n.y + inv.m22 * n.z);
		}
	}
}
