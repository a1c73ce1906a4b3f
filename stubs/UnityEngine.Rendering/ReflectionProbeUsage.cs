using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Rendering
{
	public enum ReflectionProbeUsage
	{
		Off
	}
}
