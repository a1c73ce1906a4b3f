using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class DecalBrush
{
	public Texture2D map;
	public List<PixelPoint> pixelPoints;
}
