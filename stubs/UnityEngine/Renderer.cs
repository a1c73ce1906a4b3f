using System;
using UnityEngine.Rendering;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Material material { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Material sharedMaterial { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public bool useLightProbes { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public bool receiveShadows { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public ShadowCastingMode shadowCastingMode { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public ReflectionProbeUsage reflectionProbeUsage { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
