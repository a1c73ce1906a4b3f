using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class InAppPurchaseManager : MonoBehaviour
{
	public void Init() { throw new System.NotImplementedException(); }
}
