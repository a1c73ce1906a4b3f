// Stand-in for Unity's PhysicsMaterial2D: friction and bounciness settings (no collision response uses them here).
namespace UnityEngine
{
	public sealed class PhysicsMaterial2D : Object
	{
		public PhysicsMaterial2D() { }

		public float bounciness { get; set; }
		public float friction { get; set; } = 0.4f;
	}
}
