// Stand-in for the engine (UnityEngine): legacy Animation.
namespace UnityEngine
{
	public class Animation : Behaviour { }
}
