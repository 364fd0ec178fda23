// Stand-in for the engine (UnityEngine): colliders, rigidbodies and raycasts against collider bounds.
namespace UnityEngine
{
	public class Collider : Component { }
	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { }
	public class Rigidbody : Component { }
}
