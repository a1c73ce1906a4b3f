using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Triangulator2
{
	public Triangulator2(Vector3[] points) { throw new System.NotImplementedException(); }
	public int[] Triangulate() { throw new System.NotImplementedException(); }
}
