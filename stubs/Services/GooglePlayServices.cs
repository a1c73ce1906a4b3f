// Stand-in for the game's Google Play Games service: never signed in (sign-in is refused); achievements, events, scores and cloud saves the game reports are written to the log.
using System;
using UnityEngine;

public static class GooglePlayServices
{
	public static string userName { get { return ""; } }
	public static bool isLoggedIn { get { return false; } }

	// Raised when a sign-in fails (here: every sign-in).
	public static event Action onLoginFailed;

	public static void SignIn()
	{
		Debug.Log("[GooglePlay] sign-in refused: Google Play Games is not available");
		Action handler = onLoginFailed;
		if (handler != null)
			handler();
	}

	public static void UnlockAchievement(string id)
	{
		Debug.Log("[GooglePlay] achievement unlocked: " + id);
	}

	public static void IncrementAchievement(string id, int steps)
	{
		Debug.Log("[GooglePlay] achievement incremented: " + id + " +" + steps);
	}

	public static void IncrementEvent(string id, int amount)
	{
		Debug.Log("[GooglePlay] event incremented: " + id + " +" + amount);
	}

	public static void SubmitScore(int score, string leaderboardId)
	{
		Debug.Log("[GooglePlay] score submitted: " + score + " to " + leaderboardId);
	}

	// The cloud save: logged with its size as JSON (it is not kept: nobody is signed in).
	public static void SaveData(object data)
	{
		if (data == null)
		{
			Debug.Log("[GooglePlay] cloud save: nothing to save");
			return;
		}
		Debug.Log("[GooglePlay] cloud save: " + data.GetType().Name + " (" + JsonUtility.ToJson(data).Length + " characters of JSON)");
	}
}
