// Stand-in for Unity's LayerMask: the project's layer names (Unity's built-in ones plus "Ignore" and "Player").
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		// The project's layers: Unity's built-in names, then the two user layers the game asks for (Player.SetIgnoreLayer).
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ignore", "Player" };

		// The layer's number, or -1 for a name that is not a layer.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			return Array.IndexOf(names, layerName);
		}
	}
}
