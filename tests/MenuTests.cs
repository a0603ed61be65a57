/*
 * Runs the game as a separate process, types commands into it, and checks the printed screen lines
 * and service logs after each one. Steps splits the output at each echoed command, so index 0
 * holds the launch and index n follows the nth command; ToGameOver takes three commands to reach
 * the game-over popup. The last test runs the exit dialog in this process instead.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Launch;

/// <summary>Sharing, rating, the dialogs, info and exit, on the start menu and on game over.</summary>
public class MenuTests
{
	/// <summary>
	/// These are prefixes of the screen line, matched with StartsWith because the rest of the line
	/// varies.
	/// </summary>
	const string Menu = "screen: popup StartGamePopup \"Play\"";
	const string NoInternet = "screen: popup PopupMenu \"No Internet Connection\" \"OK\" |";
	const string ExitDialog = "screen: popup PopupMenu \"Are you sure you want to exit?\" \"Yes\" \"No\" |";
	/// <summary>
	/// Play, one tap and then four seconds without a tap let the fly fall and end the round.
	/// </summary>
	static readonly string[] ToGameOver = { "click PlayClicked", "tap", "wait 4" };

	/// <summary>
	/// Reads the first quoted number in the game-over popup, which is the round's score.
	/// </summary>
	static string GameOverScore (string step) { return Regex.Match (Screen (step), "GameOverPopup \"(\\d+)\"").Groups[1].Value; }

	[Fact]
	public void FacebookLogsInWhenNeededThenPostsTheLinkFromTheMenuOnEverySecondClick ()
	{
		string[] steps = Steps (Run ("click FacebookIconClicked", "click FacebookIconClicked", "click FacebookIconClicked"));
		Assert.Contains ("[FB] logged in", steps[1]);
		Assert.Contains ("[FB] posted \"Come and fly with me!\" http://smarturl.it/swamp-fly", steps[1]);
		// The second click posts nothing, and the third posts without logging in again.
		Assert.DoesNotContain ("[FB]", steps[2]);
		Assert.DoesNotContain ("[FB] logged in", steps[3]);
		Assert.Contains ("[FB] posted", steps[3]);
	}

	[Fact]
	public void FacebookPostsTheScoreFromGameOver ()
	{
		string[] steps = Steps (Run (Concat (ToGameOver, "click FacebookIconClicked")));
		Assert.Contains ("[FB] logged in", steps[4]);
		Assert.Contains ("[FB] posted \"I scored " + GameOverScore (steps[3]) + "! Can you beat it?\"", steps[4]);
	}

	[Fact]
	public void TwitterTweetsTheLinkFromTheMenuAndTheScoreFromGameOver ()
	{
		// Steps 1 and 2 are the menu clicks, 3 to 5 reach game over, and 6 is the click there.
		string[] steps = Steps (Run (Concat ("click TwitterIconClicked", "click TwitterIconClicked", ToGameOver, "click TwitterIconClicked")));
		Assert.Contains ("[Application] open URL https://twitter.com/intent/tweet?text=Come%20and%20fly%20with%20me%21%20http", steps[1]);
		Assert.DoesNotContain ("open URL", steps[2]);
		Assert.Contains ("tweet?text=I%20scored%20" + GameOverScore (steps[5]) + "%21", steps[6]);
	}

	[Fact]
	public void RateOpensTheStoreLinkOnEverySecondClick ()
	{
		string[] steps = Steps (Run ("click RateButtonClicked", "click RateButtonClicked", "click RateButtonClicked"));
		Assert.Contains ("[Application] open URL http://www.amazon.com/gp/mas/dl/android?p=com.wellenor.swampfly_ama", steps[1]);
		Assert.DoesNotContain ("open URL", steps[2]);
		Assert.Contains ("open URL", steps[3]);
	}

	[Fact]
	public void OfflineEachShareOrRateShowsNoInternetAndOkReturnsToTheMenu ()
	{
		// Commands 2, 4, 6 and 13 are share or rate clicks while offline, each followed by OK; the
		// click from game over also returns to the start menu after OK.
		string[] steps = Steps (Run (Concat ("offline", "click FacebookIconClicked", "click ClickOnOk", "click TwitterIconClicked", "click ClickOnOk",
			"click RateButtonClicked", "click ClickOnOk", "online", ToGameOver, "offline", "click TwitterIconClicked", "click ClickOnOk")));
		foreach (int i in new[] { 2, 4, 6, 13 }) {
			Assert.StartsWith (NoInternet, Screen (steps[i]));
			Assert.StartsWith (Menu, Screen (steps[i + 1]));
		}
		Assert.DoesNotContain ("[FB]", string.Concat (steps));
		Assert.DoesNotContain ("open URL", string.Concat (steps));
	}

	[Fact]
	public void InfoScreenAndBackHome ()
	{
		string[] steps = Steps (Run ("click InfoButtonClicked", "click HomeButtonClicked"));
		Assert.StartsWith ("screen: popup PopupInfo \"Tap to keep the fly in the air.\" |", Screen (steps[1]));
		Assert.StartsWith (Menu, Screen (steps[2]));
	}

	[Fact]
	public void ExitAsksFirstAndYesStopsAnalyticsAndQuitsWithEachAnswerHandledOnce ()
	{
		// The earlier no-internet dialog must not fire again when the later exit answers arrive.
		string output = Run ("offline", "click RateButtonClicked", "click ClickOnOk", "key Escape", "click ClickOnNo", "key KeypadEnter",
			"key Escape", "key Escape", "click ClickOnYes", "tap");
		string[] steps = Steps (output);
		foreach (int i in new[] { 4, 6, 8 })
			Assert.StartsWith (ExitDialog, Screen (steps[i]));
		Assert.StartsWith (Menu, Screen (steps[5]));
		// Escape while the exit dialog is open closes it and returns to the menu, as No does.
		Assert.StartsWith (Menu, Screen (steps[7]));
		Assert.Contains ("[Analytics] stopped", steps[9]);
		Assert.Contains ("[Application] quit", steps[9]);
		// No earlier dialog's handler runs again: nothing reopens the menu.
		Assert.DoesNotContain ("StartGamePopup", steps[9]);
		Assert.Single (Regex.Matches (output, "Exiting App"));
		// The final tap is never echoed because the process has already quit, so there are ten
		// parts, the launch included.
		Assert.Equal (10, steps.Length);
	}

	[Fact]
	public void ExitFromGameOverAndNoReturnsToTheMenu ()
	{
		string[] steps = Steps (Run (Concat (ToGameOver, "key KeypadEnter", "click ClickOnNo")));
		Assert.StartsWith (ExitDialog, Screen (steps[4]));
		Assert.StartsWith (Menu, Screen (steps[5]));
	}

	[Fact]
	public void AReopenedDialogHandsTheAnswerToItsCallback ()
	{
		// Registers the resources that this in-process run needs before the dialog is reopened.
		Program.RegisterResources ();
		bool? answer = null;
		PopupMenu.Instance.Reopen ("", "Are you sure you want to exit?", yes => answer = yes);
		UnityEngine.Engine.Send (PopupMenu.Instance, "ClickOnYes");
		// The dialog and the popup manager go, so that no other test finds them.
		UnityEngine.Object.Destroy (PopupManager.Instance.gameObject);
		// Destroy takes effect on this frame, and the answer is checked only after it.
		UnityEngine.Engine.Frame ();
		Assert.True (answer);
	}
}
