// Stand-in for the analytics service's client: no analytics service can be had here, so each
// event is written to the log with its values instead of being sent.
using System.Collections.Generic;

/// <summary>
/// The analytics events of the game, each with its values. The service is not reachable here,
/// so events are logged, and kept for the session.
/// </summary>
internal static class DeltaDNAHelper
{
	/// <summary>
	/// Every recorded line, in call order; nothing here removes any, so the list grows for the
	/// whole session.
	/// </summary>
	private static readonly List<string> events = new List<string>();

	/// <summary>
	/// A read-only view over the same list, so it shows lines added later and callers cannot change
	/// it.
	/// </summary>
	public static IList<string> Events
	{
		get { return events.AsReadOnly(); }
	}

	/// <summary>
	/// Each method below only tags its values with a fixed event name and hands them to Record; the
	/// name in the log is that string, not the method name.
	/// </summary>
	public static void InitialiseDeltaDNA(params object[] values) { Record("initialise", values); }

	/// <summary>
	/// SendEvent is the general entry, logged under the plain name event.
	/// </summary>
	public static void SendEvent(params object[] values) { Record("event", values); }

	public static void SendFrameRate(params object[] values) { Record("frameRate", values); }

	public static void SendError(params object[] values) { Record("error", values); }

	public static void SendSteamBundlePurchased(params object[] values) { Record("bundlePurchased", values); }

	public static void SendGameStartedEvent(params object[] values) { Record("gameStarted", values); }

	public static void SendGameLoadingEvent(params object[] values) { Record("gameLoading", values); }

	public static void SendOnLoginPlayerData(params object[] values) { Record("loginPlayerData", values); }

	public static void SendOnLoggedInSettings(params object[] values) { Record("loggedInSettings", values); }

	public static void SendLevelStarted(params object[] values) { Record("levelStarted", values); }

	public static void SendLevelEnded(params object[] values) { Record("levelEnded", values); }

	public static void SendBattleResult(params object[] values) { Record("battleResult", values); }

	/// <summary>
	/// Logged as leftBattle, not under the method's name, which matters when searching the log.
	/// </summary>
	public static void SendLeftBattleBeforeEnd(params object[] values) { Record("leftBattle", values); }

	public static void SendDisconnected(params object[] values) { Record("disconnected", values); }

	public static void SendClanEvent(params object[] values) { Record("clan", values); }

	public static void SendCRFCollectedEarnings(params object[] values) { Record("collectedEarnings", values); }

	public static void SendCRFRobotPurchased(params object[] values) { Record("robotPurchased", values); }

	public static void SendCubesRecycled(params object[] values) { Record("cubesRecycled", values); }

	public static void SendCubesForged(params object[] values) { Record("cubesForged", values); }

	public static void SendRobotUploaded(params object[] values) { Record("robotUploaded", values); }

	public static void SendRobotControlsChanged(params object[] values) { Record("robotControlsChanged", values); }

	public static void SendChatSent(params object[] values) { Record("chatSent", values); }

	public static void SendChatJoined(params object[] values) { Record("chatJoined", values); }

	public static void SendControlsChanged(params object[] values) { Record("controlsChanged", values); }

	public static void SendSettingsChanged(params object[] values) { Record("settingsChanged", values); }

	public static void SendCollectedSeasonReward(params object[] values) { Record("seasonReward", values); }

	public static void SendLeagueStarsChange(params object[] values) { Record("leagueStars", values); }

	public static void SendLevelUp(params object[] values) { Record("levelUp", values); }

	public static void SendCrateCollected(params object[] values) { Record("crateCollected", values); }

	public static void SendPromoCodeActivated(params object[] values) { Record("promoCode", values); }

	private static void Record(string name, object[] values)
	{
		// Values are joined with commas after the name: SendEvent(3, "a") gives "event: 3, a". A
		// null array throws from string.Join.
		string line = name + ": " + string.Join(", ", values);
		// The line is stored before it is logged, so Events has it even if logging throws.
		events.Add(line);
		Utility.Console.Log(line);
	}
}
