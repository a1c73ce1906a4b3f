using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		public Slider.SliderEvent onValueChanged { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public virtual float value { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public class SliderEvent : UnityEvent<float>
		{
		}
	}
}
