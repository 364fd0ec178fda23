// Stand-in for the engine (UnityEngine): renderers, materials, textures, lights, particles and audio,
// plain holders of the values set on them.
namespace UnityEngine
{
	public class Renderer : Component { }
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { }
	public class Light : Behaviour { }
	public class AudioSource : Behaviour { }
	public class ParticleSystem : Component { }
	public class GUIText : Behaviour { }
	public class Texture2D : Object { public Texture2D(int w, int h) { } public byte[] EncodeToPNG() { return new byte[0]; } }
}
