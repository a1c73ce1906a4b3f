using System;
using System.Collections.Generic;
using UnityEngine;

// A decal stamp: its texture (for its size) and the pixels it paints, centred on the hit.
[Serializable]
public class DecalBrush
{
	public Texture2D map;
	public List<PixelPoint> pixelPoints = new List<PixelPoint>();
}
