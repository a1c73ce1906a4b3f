using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		public Button.ButtonClickedEvent onClick { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public class ButtonClickedEvent : UnityEvent
		{
		}
	}
}
