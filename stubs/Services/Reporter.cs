// Stand-in for the game's FPS and session reports: each is sent to the report server stand-in (MySQL), type 1 for FPS, 2 for sessions.
using UnityEngine;

public static class Reporter
{
	public const int FPSReport = 1;
	public const int SessionReport = 2;

	// Frames per second of the last frame (the stand-in engine runs 60 per second of game time).
	public static void SendFPSReport()
	{
		float dt = Time.unscaledDeltaTime;
		int fps = dt > 0f ? Mathf.RoundToInt(1f / dt) : 0;
		MySQL.SendReport("fps: " + fps + ", version: " + Application.version, FPSReport);
	}

	public static void SendSessionReport(int gems, int distance, int sessions, int time)
	{
		MySQL.SendReport("session: gems " + gems + ", distance " + distance + ", sessions " + sessions + ", time " + time + " s, version " + Application.version, SessionReport);
	}
}
