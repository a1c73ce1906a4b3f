using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class InterfaceData : MonoBehaviour
{
	public static InterfaceData main;
	public void DelayFunction(CoroutineAction action, float delay) { throw new System.NotImplementedException(); }
	public static bool Chance(float rate) { throw new System.NotImplementedException(); }
	public static float EulerToTarget(Vector2 from, Vector2 to, bool flag = true) { throw new System.NotImplementedException(); }
	public static Vector3 GetMouse(int button) { throw new System.NotImplementedException(); }
	public static Color TransformHSV(Color color, float hue, float saturation, float value) { throw new System.NotImplementedException(); }
}
