// Stand-in for the engine (UnityEngine): renderers, materials, textures, lights, particles and audio,
// plain holders of the values set on them.
using System;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Renderer : Component
	{
		public bool enabled { get; set; }
		public Material material { get { throw new NotImplementedException(); } set { } }
		public Material sharedMaterial { get { throw new NotImplementedException(); } set { } }
		public Bounds bounds { get { throw new NotImplementedException(); } }
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { }
	public class Light : Behaviour { }
	public class AudioSource : Behaviour { }
	public class ParticleSystem : Component { }
	public class GUIText : Behaviour { }

	public class Shader : Object
	{
		public static Shader Find(string name) { throw new NotImplementedException(); }
	}

	public class Material : Object
	{
		public Material(Shader shader) { }
		public Material(Material source) { }
		public Color color { get; set; }
		public Texture mainTexture { get; set; }
	}

	public class Texture : Object
	{
		public virtual int width { get { throw new NotImplementedException(); } set { } }
		public virtual int height { get { throw new NotImplementedException(); } set { } }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
		public bool LoadImage(byte[] data) { throw new NotImplementedException(); }
		public byte[] EncodeToPNG() { throw new NotImplementedException(); }
		public Color GetPixel(int x, int y) { throw new NotImplementedException(); }
		public void SetPixels(Color[] colors) { throw new NotImplementedException(); }
		public void Apply() { }
	}

	public class Font : Object { }
}
