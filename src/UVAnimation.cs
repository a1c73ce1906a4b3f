using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class UVAnimation
{
	public string name;
}
