using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public Sprite sprite { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
