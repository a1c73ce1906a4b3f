// Stand-in for Unity's PhysicsMaterial2D: friction and bounciness settings (no collision response uses them here).
using System;

namespace UnityEngine
{
	public sealed class PhysicsMaterial2D : Object
	{
		public PhysicsMaterial2D() { }
		public PhysicsMaterial2D(string name) { this.name = name; }

		public float bounciness { get; set; }
		public float friction { get; set; } = 0.4f;
	}
}
