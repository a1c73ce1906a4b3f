// Stand-in for Unity's Behaviour: the enabled switch (scripts get OnEnable/OnDisable when it changes while active).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (this is MonoBehaviour mb) Scene.Reconcile(mb);
			}
		}

		public bool isActiveAndEnabled { get { return enabledField && go != null && go.activeInHierarchy; } }
	}
}
