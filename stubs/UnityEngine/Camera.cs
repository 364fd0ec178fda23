// Stand-in for the engine (UnityEngine): cameras and their projection math.
namespace UnityEngine
{
	public class Camera : Behaviour { }
}
