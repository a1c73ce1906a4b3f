using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public RectTransform rectTransform { get { throw new System.NotImplementedException(); } }
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { throw new System.NotImplementedException(); }
	}
}
