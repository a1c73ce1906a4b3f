using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class ObjectiveData
{
	public int index;
	public int level;
	public int startProgress;
}
