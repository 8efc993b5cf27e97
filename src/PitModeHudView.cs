/*
 * Holds the Pit mode HUD widgets assigned on the scene object and writes leaderboard, own-rank,
 * notification and streak values into them when the presenter calls. It registers with the
 * injected presenter once its dependencies are injected and unregisters when the framework is
 * destroyed, which bounds the time the presenter can reach it. Every write goes through SetText
 * and SetActive, which skip unassigned fields, so a prefab may leave any label or marker empty.
 */
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The Pit mode HUD: the leader, two side slots of the leaderboard, the local player's own rank and
/// stats, notifications and the streak texts. Each slot shows a player's name, cash (Start) and
/// streak (Length).
/// </summary>
internal sealed class PitModeHudView : MonoBehaviour, IInitialize, Svelto.Context.IWaitForFrameworkDestruction
{
	public GameObject hudRoot;
	public UILabel leaderName;
	public UILabel leaderStats;
	public GameObject leaderIsLocalMarker;
	public UILabel slot1Name;
	public UILabel slot1Stats;
	public GameObject slot1IsLocalMarker;
	public UILabel slot2Name;
	public UILabel slot2Stats;
	public GameObject slot2IsLocalMarker;
	public UILabel ownRank;
	public UILabel ownStats;
	public GameObject ownIsLeaderMarker;
	public UILabel notification;
	public GameObject notificationIsLocalMarker;
	public UILabel streakText;
	public GameObject streakLostEffect;

	[Inject]
	internal PitModeLeaderboardPresenter Presenter { private get; set; }

	public void OnDependenciesInjected()
	{
		Presenter.SetHudView(this);
	}

	public void OnFrameworkDestroyed()
	{
		Presenter.ClearHudView(this);
	}

	public void ShowHud()
	{
		SetActive(hudRoot, true);
	}

	public void ClearStats()
	{
		// A null name blanks both of the leader slot's texts and hides its local marker.
		ShowSlot(leaderName, leaderStats, leaderIsLocalMarker, null, false);
		ResetSideLeaderboardSlot1();
		SetText(ownRank, string.Empty);
		SetText(ownStats, string.Empty);
	}

	public void DisplayLeader(StringRange stats, bool isLocalPlayer)
	{
		// The slot's name comes from the StringRange's Text, and its stats from Start and Length.
		ShowSlot(leaderName, leaderStats, leaderIsLocalMarker, stats.Text, isLocalPlayer, stats);
	}

	public void DisplaySideLeaderboardSlot1(StringRange stats, bool isLocalPlayer)
	{
		ShowSlot(slot1Name, slot1Stats, slot1IsLocalMarker, stats.Text, isLocalPlayer, stats);
	}

	public void DisplaySideLeaderboardSlot2(StringRange stats, bool isLocalPlayer)
	{
		ShowSlot(slot2Name, slot2Stats, slot2IsLocalMarker, stats.Text, isLocalPlayer, stats);
	}

	/// <summary>
	/// Slot 2 follows slot 1, so emptying slot 1 empties both.
	/// </summary>
	public void ResetSideLeaderboardSlot1()
	{
		ShowSlot(slot1Name, slot1Stats, slot1IsLocalMarker, null, false);
		ResetSideLeaderboardSlot2();
	}

	public void ResetSideLeaderboardSlot2()
	{
		ShowSlot(slot2Name, slot2Stats, slot2IsLocalMarker, null, false);
	}

	public void DisplayOwnStats(bool isLeader, int rank, StringRange stats)
	{
		// The rank is shown as a bare number, with no ordinal suffix.
		SetText(ownRank, rank.ToString());
		SetText(ownStats, StatsText(stats));
		SetActive(ownIsLeaderMarker, isLeader);
	}

	public void ShowNotification(string message, int priority, bool aboutLocalPlayer)
	{
		SetText(notification, message);
		SetActive(notificationIsLocalMarker, aboutLocalPlayer);
	}

	public void ShowStreakAnim(uint streak)
	{
		SetText(streakText, streak.ToString());
		// A new streak value hides the lost effect that StreakLost may have turned on.
		SetActive(streakLostEffect, false);
	}

	public void ShowStreakTextAnim(uint streak, bool aboutLocalPlayer, string playerName)
	{
		// Example: name Player1 and streak 3 give "Player1 3".
		SetText(streakText, playerName + " " + streak);
	}

	public void StreakLost()
	{
		SetText(streakText, string.Empty);
		SetActive(streakLostEffect, true);
	}

	private static void ShowSlot(UILabel name, UILabel stats, GameObject localMarker, string playerName, bool isLocalPlayer, StringRange values = default(StringRange))
	{
		SetText(name, playerName ?? string.Empty);
		// The stats text is blanked whenever the name is null, so callers reset a slot by passing
		// null and may omit the values.
		SetText(stats, playerName == null ? string.Empty : StatsText(values));
		SetActive(localMarker, isLocalPlayer);
	}

	private static string StatsText(StringRange stats)
	{
		// Example: Start 1200 and Length 4 give "1200 / 4".
		return stats.Start + " / " + stats.Length;
	}

	private static void SetText(UILabel label, string text)
	{
		if (label != null)
		{
			label.text = text;
		}
	}

	private static void SetActive(GameObject target, bool active)
	{
		if (target != null)
		{
			target.SetActive(active);
		}
	}
}
