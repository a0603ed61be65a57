// Plain stand-ins for the ad (Admob, RevMob, Vungle), analytics, Facebook and Amazon GameCircle
// services: they keep the little state their callers read, honour GameConstants' switches and log
// what they are asked; nothing leaves the machine.
using System;
using UnityEngine;

static class ServiceLog
{
	public static void Write (bool enabled, string service, string what)
	{
		if (enabled)
			Debug.Log ("[" + service + "] " + what);
	}
}

public static class Admob
{
	const bool enabled = GameConstants.ADS_ENABLED && GameConstants.ADMOB_ENABLED;
	public static void Init () { ServiceLog.Write (enabled, "Admob", "init"); }
	public static void showBanner () { ServiceLog.Write (enabled, "Admob", "banner shown"); }
	public static void hideBanner () { ServiceLog.Write (enabled, "Admob", "banner hidden"); }
}

public static class RevMobAds
{
	const bool enabled = GameConstants.ADS_ENABLED && GameConstants.REVMOB_ENABLED;
	public static void Init () { ServiceLog.Write (enabled, "RevMob", "init"); }
	public static void showRevMobInterstitial () { ServiceLog.Write (enabled, "RevMob", "interstitial shown"); }
}

public static class VungleAds
{
	public static void Init () { ServiceLog.Write (GameConstants.ADS_ENABLED && GameConstants.VUNGLE_ENABLED, "Vungle", "init"); }
}

public static class Analytics
{
	public static void Init () { ServiceLog.Write (GameConstants.ANALYTICS_ENABLED, "Analytics", "init"); }
	public static void MainMenu () { ServiceLog.Write (GameConstants.ANALYTICS_ENABLED, "Analytics", "main menu"); }
	public static void GamePlayStart () { ServiceLog.Write (GameConstants.ANALYTICS_ENABLED, "Analytics", "game play start"); }
	public static void GamePlayEnd () { ServiceLog.Write (GameConstants.ANALYTICS_ENABLED, "Analytics", "game play end"); }
	public static void AnalyticsStop () { ServiceLog.Write (GameConstants.ANALYTICS_ENABLED, "Analytics", "stopped"); }
}

/// <summary>Facebook: a login always succeeds.</summary>
public static class FB
{
	public static bool IsLoggedIn { get; private set; }

	/// <summary>
	/// The callback runs synchronously inside Login, and never when Facebook is switched off in
	/// GameConstants. The scope is only logged, unlike the real SDK, which asks the user and
	/// answers later.
	/// </summary>
	public static void Login (string scope, Action onLoggedIn)
	{
		if (!GameConstants.FACEBOOK_ENABLED)
			return;
		IsLoggedIn = true;
		ServiceLog.Write (true, "FB", "logged in for " + scope);
		onLoggedIn ();
	}

	public static void Feed (string link, string message)
	{
		ServiceLog.Write (GameConstants.FACEBOOK_ENABLED && IsLoggedIn, "FB", "posted \"" + message + "\" " + link);
	}
}

/// <summary>Amazon GameCircle: ready once initialised.</summary>
public static class AGSClient
{
	static bool _ready;
	public static event Action ServiceReadyEvent;
	public static event Action<string> ServiceNotReadyEvent;

	/// <summary>
	/// The three feature flags are ignored. The service is ready at once, with ServiceReadyEvent
	/// raised inside Init, and ServiceNotReadyEvent is never raised in this stub.
	/// </summary>
	public static void Init (bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync)
	{
		_ready = true;
		ServiceLog.Write (true, "GameCircle", "ready");
		ServiceReadyEvent?.Invoke ();
	}

	public static bool IsServiceReady () { return _ready; }
}

public static class AGSLeaderboardsClient
{
	public static event Action<string> SubmitScoreSucceededEvent;
	public static event Action<string, string> SubmitScoreFailedEvent;

	public static void SubmitScore (string leaderboardId, long score)
	{
		if (!AGSClient.IsServiceReady ()) {
			SubmitScoreFailedEvent?.Invoke (leaderboardId, "service not ready");
			return;
		}
		ServiceLog.Write (true, "GameCircle", "submitted " + score + " to " + leaderboardId);
		SubmitScoreSucceededEvent?.Invoke (leaderboardId);
	}
}
