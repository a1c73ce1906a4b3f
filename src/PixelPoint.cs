using System;
using UnityEngine;

// One pixel of a decal brush: where (relative to the brush's corner) and what colour.
[Serializable]
public struct PixelPoint
{
	public int x;
	public int y;
	public Color color;

	public PixelPoint(int x, int y) : this()
	{
		this.x = x;
		this.y = y;
	}
}
