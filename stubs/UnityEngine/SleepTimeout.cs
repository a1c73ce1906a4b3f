using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}
