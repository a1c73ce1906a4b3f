using System.Collections.Generic;
using UnityEngine;

public static class GooglePlayServices
{
	public static string userName { get { throw new System.NotImplementedException(); } }
	public static bool isLoggedIn { get { throw new System.NotImplementedException(); } }
	public static event System.Action onLoginFailed;
	public static void UnlockAchievement(string id) { throw new System.NotImplementedException(); }
	public static void IncrementAchievement(string id, int steps) { throw new System.NotImplementedException(); }
	public static void IncrementEvent(string id, int amount) { throw new System.NotImplementedException(); }
	public static void SubmitScore(int score, string leaderboardId) { throw new System.NotImplementedException(); }
	public static void SaveData(object data) { throw new System.NotImplementedException(); }
}
