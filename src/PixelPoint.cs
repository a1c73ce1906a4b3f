using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public struct PixelPoint
{
	public int x;
	public int y;
	public Color color;
	public PixelPoint(int x, int y) : this() { throw new System.NotImplementedException(); }
}
