using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class GemManager : MonoBehaviour
{
	public void Init() { throw new System.NotImplementedException(); }
}
