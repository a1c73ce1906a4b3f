using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		public Toggle.ToggleEvent onValueChanged;
		public bool isOn { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public class ToggleEvent : UnityEvent<bool>
		{
		}
	}
}
