// Stand-in for Unity's ParticleCollisionEvent: particles do not collide here, so there are never any.
namespace UnityEngine
{
	public struct ParticleCollisionEvent
	{
	}
}
