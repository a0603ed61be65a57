/*
 * Plays rounds in a separate process through typed commands and reads the score, fly height,
 * obstacle count and popup from the screen line after each step. Rounds are timed with waits and
 * taps, and Hover keeps the fly level, so scores and spawns depend on elapsed time. One test
 * reuses a prefs file across two launches to check the kept best score.
 */
using System.Linq;
using Xunit;
using static Launch;

/// <summary>Launch, a round, game over and pause, typed into the start.</summary>
public class RoundTests
{
	[Fact]
	public void LaunchShowsTheStartMenuWithTheFlyHiddenTheBannerShownAndGameCircleReady ()
	{
		string launch = Steps (Run ())[0];
		Assert.Contains ("[GameCircle] ready", launch);
		Assert.Contains ("HH: Service is ready", launch);
		Assert.Contains ("[Admob] banner shown", launch);
		Assert.StartsWith ("screen: popup StartGamePopup \"Play\" | score hidden | fly hidden", Screen (launch));
	}

	[Fact]
	public void PlayReloadsWithoutTheMenuAndTheFirstTapStartsTheRound ()
	{
		string[] steps = Steps (Run ("click PlayClicked", "tap", "wait 0.5"));
		// After Play the level reloads in its idle state: no popup, the fly parked at x -200 and
		// the sharp background.
		Assert.Equal ("screen: popup none | score hidden | fly at (-200, 0, 0) | obstacles 0 | background BG (1, 1, 1)", Screen (steps[1]));
		Assert.Contains ("[Admob] banner hidden", steps[2]);
		// The first tap starts the round, lifting the fly to y 6 and switching to the blurred
		// background.
		Assert.EndsWith ("| score 0 | fly at (-200, 6, 0) | obstacles 0 | background BG_blur (1, 1, 1)", Screen (steps[2]));
		Assert.Contains ("| obstacles 1 |", Screen (steps[3]));
		Assert.True (Score (steps[3]) > 0);
	}

	[Fact]
	public void TapsKeepTheFlyUpAndTheScoreIsTheDistanceFlown ()
	{
		string[] steps = Steps (Run (Concat ("click PlayClicked", Hover (3), "wait 0.3")));
		int[] scores = { Score (steps[3]), Score (steps[5]), Score (steps[7]) };
		// The sorted list equals the distinct list only when the three scores strictly rise.
		Assert.Equal (scores.OrderBy (s => s), scores.Distinct ());
		// 200 units a second over 37 frames, a tenth of it a point.
		Assert.InRange (scores[2] - scores[1], 12, 13);
		// The height stays within 5 units of zero while hovering, but 0.9 seconds without a tap
		// drops it below -100.
		Assert.All (new[] { 3, 5, 7 }, i => Assert.InRange (FlyHeight (steps[i]), -5, 5));
		Assert.True (FlyHeight (steps[8]) < -100);
	}

	[Fact]
	public void ObstaclesThatPassAreDestroyedOffScreen ()
	{
		string[] steps = Steps (Run (Concat ("click PlayClicked", Hover (16))));
		// Ten seconds spawn five; no more than three are ever on screen, and the fly gets through.
		Assert.All (steps.Skip (3), s => Assert.Matches (@"\| obstacles [123] \|", Screen (s)));
		Assert.Contains ("fly at", Screen (steps.Last ()));
	}

	[Fact]
	public void TouchingAnObstacleRestartsTheLevel ()
	{
		string[] steps = Steps (Run (Concat ("click PlayClicked", Hover (3), "tap", "wait 1", "tap")));
		// Step 9 is the wait after the hit: the level is back at its idle start with no sound
		// played, and the next tap starts again at score 0.
		Assert.DoesNotContain ("[AudioSource]", steps[9]);
		Assert.Equal ("screen: popup none | score hidden | fly at (-200, 0, 0) | obstacles 0 | background BG (1, 1, 1)", Screen (steps[9]));
		Assert.Contains ("| score 0 |", Screen (steps[10]));
	}

	[Fact]
	public void FallingToTheBottomEndsTheRoundAndANewBestIsKept ()
	{
		string prefs = NewPrefs ();
		// Step 3 is the landing, step 4 comes one second later, and step 5 shows the game-over
		// popup.
		string[] steps = Steps (RunWith (prefs, "click PlayClicked", "tap", "wait 1.1", "wait 1", "wait 3"));
		Assert.Contains ("[AudioSource] play Bottom", steps[3]);
		Assert.DoesNotContain ("[RevMob]", steps[3]);
		// At the landing the fly is replaced by a spirit near y -200, and no ad is logged.
		Assert.Matches (@"fly gone \| spirit at \(-200, -2\d\d[.\d]*, 0\)", Screen (steps[3]));
		int score = Score (steps[3]);
		// The score stops at the landing, and the spirit is gone one second later.
		Assert.Equal (score, Score (steps[4]));
		Assert.DoesNotContain ("spirit", Screen (steps[4]));
		Assert.Equal ("screen: popup GameOverPopup \"" + score + "\" \"" + score + "\" \"New best!\" \"Play\" | score hidden | fly gone | obstacles 0 | background BG_blur (0.5, 0.5, 0.5)", Screen (steps[5]));
		Assert.Contains ("[GameCircle] submitted " + score + " to BEST_SCORE", steps[5]);

		// The same round again: a score equal to the best is no new best.
		steps = Steps (RunWith (prefs, "click PlayClicked", "tap", "wait 4"));
		// The same inputs replay the same round, so its score equals the stored best and the popup
		// shows no "New best!" and submits nothing.
		Assert.StartsWith ("screen: popup GameOverPopup \"" + score + "\" \"" + score + "\" \"Play\"", Screen (steps[3]));
		Assert.DoesNotContain ("[GameCircle] submitted", steps[3]);
	}

	[Fact]
	public void GameOverPlaysAgainOrGoesHome ()
	{
		string[] steps = Steps (Run ("click PlayClicked", "tap", "wait 4", "click HomeButtonClicked", "wait 1",
			"click PlayClicked", "tap", "wait 4", "click PlayClicked", "tap"));
		// Home brings back the start menu, and after the next wait the blurred background is at
		// full brightness rather than the dimmed shade of game over.
		Assert.StartsWith ("screen: popup StartGamePopup", Screen (steps[4]));
		Assert.EndsWith ("background BG_blur (1, 1, 1)", Screen (steps[5]));
		// The game-over popup destroyed on Home is made anew for the next round.
		Assert.StartsWith ("screen: popup GameOverPopup", Screen (steps[8]));
		// Play from game over reloads the idle start, and the next tap begins at score 0.
		Assert.Equal ("screen: popup none | score hidden | fly at (-200, 0, 0) | obstacles 0 | background BG (1, 1, 1)", Screen (steps[9]));
		Assert.Contains ("| score 0 |", Screen (steps[10]));
	}

	[Fact]
	public void PauseStopsARunningRoundAndTheNextTapResumesIt ()
	{
		string[] steps = Steps (Run ("click PlayClicked", "tap", "wait 0.3", "pause", "wait 1", "tap", "wait 0.3"));
		// Neither score nor height changes between the pause at step 4 and one second later at
		// step 5; the tap at step 6 resumes scoring.
		Assert.Equal (Score (steps[4]), Score (steps[5]));
		Assert.Equal (FlyHeight (steps[4]), FlyHeight (steps[5]));
		Assert.True (Score (steps[7]) > Score (steps[6]));
	}

	[Fact]
	public void PauseOnTheMenuBeforeTheFirstTapOrAfterTheFlyIsGoneChangesNothing ()
	{
		string[] steps = Steps (Run ("pause", "click PlayClicked", "pause", "tap", "wait 0.5", "wait 0.6", "pause", "wait 3"));
		// A pause on the menu leaves the screen unchanged, and a pause before the first tap does
		// not stop the round from starting.
		Assert.Equal (Screen (steps[0]), Screen (steps[1]));
		Assert.Contains ("[Admob] banner hidden", steps[4]);
		Assert.True (Score (steps[5]) > 0);
		// Once the fly is gone, a pause does not hold off the game-over popup.
		Assert.Contains ("fly gone", Screen (steps[6]));
		Assert.StartsWith ("screen: popup GameOverPopup", Screen (steps[8]));
	}
}
