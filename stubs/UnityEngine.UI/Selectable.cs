using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public Image image { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public virtual void Select() { throw new System.NotImplementedException(); }
	}
}
