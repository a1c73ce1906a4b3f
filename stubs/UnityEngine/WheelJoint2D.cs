using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WheelJoint2D : AnchoredJoint2D
	{
	}
}
