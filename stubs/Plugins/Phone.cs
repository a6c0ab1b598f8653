// Stand-ins for the phone plugins: EtceteraAndroid (dialogs, alerts, web view) and
// GameCenterBinding (achievements, leaderboard). They print what the phone would show.
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showProgressDialog(string title, string message)
	{
		Debug.Log("[progress] " + title + " " + message);
	}

	/// <summary>
	/// Does nothing here, whereas the plugin's call closes the progress dialog.
	/// </summary>
	public static void hideProgressDialog()
	{
	}

	public static void showAlert(string title, string message, string positiveButton)
	{
		Debug.Log("[alert] " + title + ": " + message + " [" + positiveButton + "]");
	}

	public static void showWebView(string title, string url)
	{
		Debug.Log("[web view] " + title + " " + url);
	}
}

public enum GameCenterLeaderboardTimeScope
{
	Today,
	Week,
	AllTime
}

public static class GameCenterBinding
{
	private static readonly SortedDictionary<string, float> reported = new SortedDictionary<string, float>();

	/// <summary>
	/// Kept in memory only; the real binding reports the progress to Game Center.
	/// </summary>
	public static void reportAchievement(string achievementId, float percentComplete)
	{
		reported[achievementId] = percentComplete;
	}

	public static void showAchievements()
	{
		Debug.Log("[achievements]");
		foreach (KeyValuePair<string, float> pair in reported) {
			Debug.Log("achievement " + pair.Key + ": " + pair.Value + "%");
		}
	}

	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope)
	{
		Debug.Log("[leaderboard] " + timeScope);
	}
}
