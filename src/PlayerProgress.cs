/*
 * Stores the mini-game highscore in PlayerPrefs under "Progress.MiniGame.highscore"; the boolean
 * helpers map true to 1 and false to 0.
 */
using System;
using UnityEngine;

public class PlayerProgress
{
    private static string keyBase = "Progress.";
	private static string miniGame = "MiniGame";
	private static string miniGameHighscore = ".highscore";
	
	private static bool GetBoolean(string key)
	{
		if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 1)
		{
			return true;
		}
		return false;
	}
	
	private static void SetBoolean(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static bool CheckAndSaveMiniGameHighscore (int score) {
		if (score <= 0) {
			return false;
		}
		int oldHighScore = PlayerPrefs.GetInt(keyBase + miniGame + miniGameHighscore, 0);
		// Only a positive score strictly above the stored one is saved and reported. With 50
		// stored, a score of 50 returns false and changes nothing.
		if (oldHighScore < score) {
			PlayerPrefs.SetInt(keyBase + miniGame + miniGameHighscore, score);
			return true;
		} else {
			return false;
		}
	}

	public static int GetMiniGameHighscore () {
		return PlayerPrefs.GetInt(keyBase + miniGame + miniGameHighscore, 0);
	}
}
