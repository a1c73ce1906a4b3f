// Stand-in for Unity's Renderer: draws nothing; holds enabled, materials and render settings. A renderer without a material gets a blank one.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material shared;
		[NonSerialized] bool ownsShared;   // `shared` is this renderer's own copy (a clone starts without one, as in Unity)

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get
			{
				if (shared == null)
					shared = new Material { name = "Default-Material" };
				return shared;
			}
			set { shared = value; ownsShared = false; }
		}

		// This renderer's own copy of the shared material, made on first use as in Unity.
		public Material material
		{
			get
			{
				if (!ownsShared || shared == null)
				{
					Material source = sharedMaterial;
					shared = new Material(source) { name = source.name + " (Instance)" };
					ownsShared = true;
				}
				return shared;
			}
			set { shared = value; ownsShared = true; }
		}

		public bool useLightProbes { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
	}
}
