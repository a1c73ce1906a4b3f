using System.Collections.Generic;
using UnityEngine;

public class Purchaser : MonoBehaviour
{
	public void Init() { throw new System.NotImplementedException(); }
}
