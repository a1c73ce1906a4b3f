using System.Collections;
using UnityEngine;

// Shared helpers of the game: delayed calls (through the scene's instance), chance, angles, mouse, colour.
public class InterfaceData : MonoBehaviour
{
	public static InterfaceData main;

	void Awake()
	{
		main = this;
	}

	// Calls action after delay seconds of game time.
	public void DelayFunction(CoroutineAction action, float delay)
	{
		StartCoroutine(Delayed(action, delay));
	}

	IEnumerator Delayed(CoroutineAction action, float delay)
	{
		yield return new WaitForSeconds(delay);
		action();
	}

	// True with probability rate (0..1).
	public static bool Chance(float rate)
	{
		return Random.value < rate;
	}

	// The angle (degrees, from the x axis, counter-clockwise) of the direction from one point to the
	// other: 0..360 when positive, else -180..180.
	public static float EulerToTarget(Vector2 from, Vector2 to, bool positive = true)
	{
		float angle = (float)(System.Math.Atan2(to.y - from.y, to.x - from.x) * 180 / System.Math.PI);
		if (positive && angle < 0)
			angle += 360f;
		return angle;
	}

	// The mouse (or touch) position in the world, seen through the main camera.
	public static Vector3 GetMouse(int button)
	{
		Camera cam = Camera.main;
		Vector3 viewport = cam.ScreenToViewportPoint(Input.mousePosition);
		Vector3 center = cam.transform.position;
		float height = cam.orthographicSize * 2;
		return new Vector3(center.x + (viewport.x - 0.5f) * height * cam.aspect, center.y + (viewport.y - 0.5f) * height, 0);
	}

	// Turns the colour's hue by hue degrees and scales its saturation and value (YIQ rotation).
	public static Color TransformHSV(Color color, float hue, float saturation, float value)
	{
		double angle = hue * System.Math.PI / 180;
		float vsu = (float)(value * saturation * System.Math.Cos(angle));
		float vsw = (float)(value * saturation * System.Math.Sin(angle));
		float r = (.299f * value + .701f * vsu + .168f * vsw) * color.r
			+ (.587f * value - .587f * vsu + .330f * vsw) * color.g
			+ (.114f * value - .114f * vsu - .497f * vsw) * color.b;
		float g = (.299f * value - .299f * vsu - .328f * vsw) * color.r
			+ (.587f * value + .413f * vsu + .035f * vsw) * color.g
			+ (.114f * value - .114f * vsu + .292f * vsw) * color.b;
		float b = (.299f * value - .3f * vsu + 1.25f * vsw) * color.r
			+ (.587f * value - .588f * vsu - 1.05f * vsw) * color.g
			+ (.114f * value + .886f * vsu - .203f * vsw) * color.b;
		return new Color(r, g, b, color.a);
	}
}
