// Stand-in for Unity's Time: simulated game time, advanced by Scene.Frame (1/60 s a frame), not the wall clock.
using System;

namespace UnityEngine
{
	public class Time
	{
		static double _time, _unscaledTime, _fixedTime;
		static float _deltaTime, _unscaledDeltaTime, _fixedDeltaTime = 0.02f, _timeScale = 1f;
		static int _frameCount;
		internal static bool inFixedStep;   // during FixedUpdate deltaTime/time give the fixed step's values, as in Unity

		public static float deltaTime { get { return inFixedStep ? _fixedDeltaTime : _deltaTime; } }
		public static float unscaledDeltaTime { get { return _unscaledDeltaTime; } }
		public static float time { get { return (float)(inFixedStep ? _fixedTime : _time); } }
		public static float unscaledTime { get { return (float)_unscaledTime; } }
		public static float realtimeSinceStartup { get { return (float)_unscaledTime; } }
		public static int frameCount { get { return _frameCount; } }

		public static float fixedDeltaTime
		{
			get { return _fixedDeltaTime; }
			set { _fixedDeltaTime = Math.Max(value, 0.0001f); }
		}

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = Math.Max(value, 0f); }
		}

		internal static double preciseTime { get { return inFixedStep ? _fixedTime : _time; } }
		internal static double preciseFixedTime { get { return _fixedTime; } set { _fixedTime = value; } }

		// One frame of `unscaled` seconds of real time.
		internal static void Advance(float unscaled)
		{
			_frameCount++;
			_unscaledDeltaTime = unscaled;
			_unscaledTime += unscaled;
			_deltaTime = unscaled * _timeScale;
			_time += _deltaTime;
		}
	}
}
