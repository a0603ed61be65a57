using UnityEngine;

/// <summary>
/// Facebook sharing: logs in when needed, then posts the score from game over or the game's link
/// from the main menu.
/// </summary>
public class FBInteraction : ManagerSingleton<FBInteraction>
{
	/// <summary>
	/// Set by the popups: true when the share comes from the game-over screen.
	/// </summary>
	public static bool gameOver = false;

	public void loginFB ()
	{
		FB.Login ("publish_actions", postToFB);
	}

	public void postToFB ()
	{
		if (gameOver)
			FB.Feed (GameConstants.STORE_LINK, "I scored " + Score.score + "! Can you beat it?");
		else
			FB.Feed (GameConstants.STORE_LINK, "Come and fly with me!");
	}
}
