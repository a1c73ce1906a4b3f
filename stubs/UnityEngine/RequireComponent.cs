using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { throw new System.NotImplementedException(); }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { throw new System.NotImplementedException(); }
	}
}
