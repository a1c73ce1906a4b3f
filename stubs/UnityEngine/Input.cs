// Stand-in for Unity's Input: the host sets the touch/mouse and keys (axes read 0); the scene calls EndFrame after each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		static bool mouseHeld;
		static bool mouseHeldLastFrame;
		static Vector3 mousePos;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly Gyroscope gyroscope = new Gyroscope();

		// Host side: hold (or release) the touch/left mouse button at a screen position in pixels.
		public static void SetMouse(bool held, Vector3 screenPosition)
		{
			mouseHeld = held;
			mousePos = screenPosition;
		}

		// Host side: the key reads as pressed (GetKeyDown) during the next frame.
		public static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
		}

		// Called by the scene at the end of every frame: key presses and button edges last one frame.
		public static void EndFrame()
		{
			keysDown.Clear();
			mouseHeldLastFrame = mouseHeld;
		}

		public static Vector3 mousePosition { get { return mousePos; } }
		public static Gyroscope gyro { get { return gyroscope; } }

		public static float GetAxis(string axisName) { return 0f; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		// Only button 0 (touch / left button) exists.
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseHeldLastFrame; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseHeldLastFrame; }

		public static string[] GetJoystickNames() { return new string[0]; }
	}
}
