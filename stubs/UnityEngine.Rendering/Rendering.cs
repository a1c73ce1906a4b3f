// Stand-in for Unity's UnityEngine.Rendering settings enums (held by Renderer; nothing is drawn).
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off = 0, On = 1
	}

	public enum ReflectionProbeUsage
	{
		Off = 0, BlendProbes = 1
	}
}
