using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		public virtual string text { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
