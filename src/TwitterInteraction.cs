using System;
using UnityEngine;

/// <summary>
/// Tweets through the web intent in the browser: the score from game over, the game's link from
/// the main menu.
/// </summary>
public class TwitterInteraction : MonoBehaviour
{
	private const string kTweetUrl = "https://twitter.com/intent/tweet?text=";
	private static bool _enabled;

	public static void Init ()
	{
		_enabled = GameConstants.TWITTER_ENABLED;
		Logger.Log ("Twitter enabled: " + _enabled, "Twitter");
	}

	public static void TwitterPost (string score, bool gameOver)
	{
		if (!_enabled)
			return;
		string tweet = gameOver ? "I scored " + score + "! Can you beat it? " + GameConstants.STORE_LINK
			: "Come and fly with me! " + GameConstants.STORE_LINK;
		Application.OpenURL (kTweetUrl + Uri.EscapeDataString (tweet));
	}
}
