using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class PropertyAttribute : Attribute
	{
	}
}
