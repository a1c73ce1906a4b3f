// Stand-in for Unity's 3D colliders: the game only finds them to remove them, so they hold nothing.
namespace UnityEngine
{
	public class Collider : Component { }

	public sealed class SphereCollider : Collider { }

	public sealed class CapsuleCollider : Collider { }
}
