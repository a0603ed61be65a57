/*
 * Keeps the best score in PlayerPrefs under the HighScore key, compared against the static
 * Score.score.
 */
using UnityEngine;

public class HighScore : MonoBehaviour
{
	public static void setHighScore ()
	{
		int highScore = PlayerPrefs.GetInt ("HighScore");
		// Stores only a strictly greater score; a missing key reads as 0, so the first positive
		// score is saved.
		if (highScore < Score.score) {
			PlayerPrefs.SetInt ("HighScore", Score.score);
			PlayerPrefs.Save ();
		}
	}

	public static int getHighScore ()
	{
		return PlayerPrefs.GetInt ("HighScore");
	}

	public static bool isNewHighScore ()
	{
		int highScore = PlayerPrefs.GetInt ("HighScore");
		
		if (highScore < Score.score) {
			return true;
		}
		
		return false;
	}
}
