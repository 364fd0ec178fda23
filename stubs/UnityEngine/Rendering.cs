// Stand-in for the engine (UnityEngine): renderers, materials, shaders, lights, text, fonts, audio
// and gizmos. Nothing is drawn: these hold the values set on them. A renderer's `material` is its
// own copy of the shared material (made on first access), and a renderer's bounds are its mesh's
// bounds through its transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		/// <summary>The copies that `material`/`materials` made for this renderer (not copied by Instantiate).</summary>
		[NonSerialized] Material[] owned = new Material[0];
		bool enabledState = true;

		public bool enabled { get { return enabledState; } set { enabledState = value; } }

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set
			{
				if (mats.Length == 0) mats = new Material[1];
				mats[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])mats.Clone(); }
			set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		/// <summary>This renderer's own copy of the shared material, made on first access.</summary>
		public Material material
		{
			get { return mats.Length > 0 ? Own(0) : null; }
			set { sharedMaterial = value; }
		}

		/// <summary>This renderer's own copies of all its materials.</summary>
		public Material[] materials
		{
			get
			{
				Material[] r = new Material[mats.Length];
				for (int i = 0; i < mats.Length; i++) r[i] = Own(i);
				return r;
			}
			set { sharedMaterials = value; }
		}

		Material Own(int i)
		{
			Material m = mats[i];
			if (m == null) return null;
			if (owned.Length != mats.Length) Array.Resize(ref owned, mats.Length);
			if (ReferenceEquals(owned[i], m)) return m;
			Material copy = new Material(m);
			copy.name = m.name + " (Instance)";
			mats[i] = copy;
			owned[i] = copy;
			return copy;
		}

		/// <summary>World axis-aligned box of the mesh's bounds; without a mesh, a unit box through the transform.</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				Bounds local = mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				return TransformBounds(transform.localToWorldMatrix, local);
			}
		}

		internal static Bounds TransformBounds(Matrix4x4 m, Bounds b)
		{
			Vector3 c = m.MultiplyPoint3x4(b.center), e = b.extents;
			Vector3 ext = new Vector3(
				Math.Abs(m.m00) * e.x + Math.Abs(m.m01) * e.y + Math.Abs(m.m02) * e.z,
				Math.Abs(m.m10) * e.x + Math.Abs(m.m11) * e.y + Math.Abs(m.m12) * e.z,
				Math.Abs(m.m20) * e.x + Math.Abs(m.m21) * e.y + Math.Abs(m.m22) * e.z);
			return new Bounds(c, ext * 2f);
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		Mesh shared;
		[NonSerialized] Mesh owned;

		public Mesh sharedMesh { get { return shared; } set { shared = value; } }

		/// <summary>This filter's own copy of the shared mesh, made on first access.</summary>
		public Mesh mesh
		{
			get
			{
				if (shared == null) return null;
				if (ReferenceEquals(owned, shared)) return shared;
				Mesh copy = (Mesh)shared.CloneAsset();
				copy.name = shared.name + " Instance";
				shared = owned = copy;
				return copy;
			}
			set { shared = value; owned = value; }
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];
		float startWidth = 1f, endWidth = 1f;
		Color startColor = Color.white, endColor = Color.white;

		public LineRenderer() { useWorldSpace = true; }

		public bool useWorldSpace { get; set; }

		public void SetVertexCount(int count) { Array.Resize(ref positions, Math.Max(0, count)); }
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

		/// <summary>The vertices set, read back as newer engines do (the host reads the line through these).</summary>
		public int positionCount { get { return positions.Length; } }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();

		Shader(string name) { this.name = name; }

		/// <summary>Every name is found: one Shader per name, kept for the run.</summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!byName.TryGetValue(name, out s)) byName[name] = s = new Shader(name);
			return s;
		}

		/// <summary>The queue of the shader's tags, guessed from its name (transparent shaders draw after geometry).</summary>
		internal int renderQueue
		{
			get
			{
				if (name.StartsWith("Overlay")) return 4000;
				if (name.Contains("Transparent") || name.StartsWith("Particles/") || name.StartsWith("Unlit/Transparent")) return 3000;
				return 2000;
			}
		}
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		int queue = -1;

		/// <summary>A new material has the common "_Color" (white) and "_MainTex" (none) properties.</summary>
		public Material(Shader shader)
		{
			this.shader = shader;
			colors["_Color"] = Color.white;
			textures["_MainTex"] = null;
		}

		public Material(Material source)
		{
			name = source.name;
			CopyFrom(source);
		}

		void CopyFrom(Material source)
		{
			shader = source.shader;
			queue = source.queue;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			matrices = new Dictionary<string, Matrix4x4>(source.matrices);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		internal override Object CloneAsset()
		{
			Material copy = (Material)base.CloneAsset();
			copy.CopyFrom(this);
			return copy;
		}

		public Shader shader { get; set; }

		/// <summary>The shader's queue unless one was set here; -1 goes back to the shader's.</summary>
		public int renderQueue
		{
			get { return queue >= 0 ? queue : shader != null ? shader.renderQueue : 2000; }
			set { queue = value; }
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		/// <summary>True for the properties this material has been given (and its "_Color" and "_MainTex").</summary>
		public bool HasProperty(string propertyName)
		{
			return colors.ContainsKey(propertyName) || floats.ContainsKey(propertyName) || matrices.ContainsKey(propertyName) || textures.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : new Color(0, 0, 0, 0);
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName)
		{
			float f;
			return floats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		/// <summary>Vectors and colours share their properties, as in the engine.</summary>
		public Vector4 GetVector(string propertyName) { return GetColor(propertyName); }

		public void SetMatrix(string propertyName, Matrix4x4 value) { matrices[propertyName] = value; }
		public Matrix4x4 GetMatrix(string propertyName)
		{
			Matrix4x4 m;
			return matrices.TryGetValue(propertyName, out m) ? m : Matrix4x4.identity;
		}

		public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { TouchTexture(propertyName); offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		void SetTextureScale(string propertyName, Vector2 scale) { TouchTexture(propertyName); scales[propertyName] = scale; }
		Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return scales.TryGetValue(propertyName, out v) ? v : Vector2.one;
		}

		void TouchTexture(string propertyName) { if (!textures.ContainsKey(propertyName)) textures[propertyName] = null; }
	}

	public class Light : Behaviour
	{
		public Light() { intensity = 1f; color = Color.white; }

		public float intensity { get; set; }
		public Color color { get; set; }
	}

	public class AudioSource : Behaviour { }

	public class GUIText : Behaviour
	{
		public string text { get; set; }
	}

	public class Font : Object { }

	/// <summary>Nothing is drawn: gizmo calls only keep the colour.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
