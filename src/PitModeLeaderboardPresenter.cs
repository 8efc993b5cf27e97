/*
 * Keeps the pit-mode leaderboard and drives the HUD and audio for kills, streaks and leader
 * changes. Each player id maps to a StringRange value used as a record: Text holds the name, Start
 * the cash and Length the streak. UpdateScores applies snapshots and creates the map on its first
 * call, OnKillRegistered applies single kills, and PlayerService.Removed drops departing players.
 * Each path updates the map and then redraws the top slots and the local player's stats. pitHud
 * must be set through SetHudView before these paths run.
 */
using System;
using System.Collections.Generic;
using Fabric;
using Simulation.Pit;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;

sealed class PitModeLeaderboardPresenter : IWaitForFrameworkDestruction, IInitialize
{
	[Inject]
	internal SelectionTracker PlayerService { private get; set; }
	[Inject]
	internal StringTable2 PlayerInfoService { private get; set; }
	[Inject]
	internal TargetRegistryService PitConfig { private get; set; }
	[Inject]
	internal TargetLockTracker LocalPlayer { private get; set; }
	[Inject]
	internal ICommandFactory CommandFactory { private get; set; }
	[Inject]
	internal SoundEventQueue Announcer { private get; set; }
	[Inject]
	internal CameraController GameStateEvents { private get; set; }

	PitModeHudView pitHud;
	Dictionary<int, StringRange> playerLeaderboard;
	/// <summary>
	/// Set once OnPlayerDestroyed is called; after that, kill announcements and streak awards are
	/// skipped while stats still update.
	/// </summary>
	bool frameworkShutdown;
	/// <summary>
	/// int.MinValue means there is no leader yet; the checks below treat any negative value the
	/// same way.
	/// </summary>
	int leaderboardLeader = int.MinValue;

	/// <summary>
	/// Subscriptions made here are undone in OnFrameworkDestroyed.
	/// </summary>
	public void OnDependenciesInjected()
	{
		PlayerService.Removed += OnParticipantDespawn;
		GameStateEvents.ncz(OnPlayerDestroyed);
	}

	public void OnFrameworkDestroyed()
	{
		PlayerService.Removed -= OnParticipantDespawn;
		GameStateEvents.nda(OnPlayerDestroyed);
	}

	public void SetHudView(PitModeHudView hudView)
	{
		pitHud = hudView;
	}

	/// <summary>
	/// The argument is ignored; the view is dropped whichever one is passed.
	/// </summary>
	public void ClearHudView(PitModeHudView hudView)
	{
		pitHud = null;
	}

	/// <summary>
	/// Handler for a registered kill.
	/// Announces streak events, applies the new streak state of killer and victim
	/// and updates the HUD if applicable.
	/// </summary>
	/// <param name="killer">Killer.</param>
	/// <param name="cash">The killer's new cash.</param>
	/// <param name="cashFree">The killer's new streak.</param>
	/// <param name="victim">Victim.</param>
	/// <param name="newLeader">New leader.</param>
	public void OnKillRegistered(int killer, uint cash, uint cashFree, int victim, int newLeader)
	{
		// Reads the map without creating it, so UpdateScores must have run first.
		int myId = LocalPlayer.GetLocalTargetId();
		if (!frameworkShutdown)
		{
			AnnounceNewStreakEvents(myId, killer, victim, newLeader);
			// Only a local killer gets the full award; another player's kill is shown only at
			// streak 5, with the killer's name.
			if(myId == killer)
			{
				ShowNewStreakAward(cashFree);
			}
			else if(cashFree == 5)
			{
				pitHud.ShowStreakTextAnim(cashFree, false, PlayerInfoService.GetString(killer));
			}
		}
		// Effects run before the new state is written, so they still see the victim's old streak.
		// leaderboardLeader is updated last because both the announcements and the effects compare
		// against the previous leader.
		ApplyStreakEffectsToKillerAndLoser(killer, victim, newLeader, cashFree);
		ApplyNewStreakState(myId, killer, victim, cash, cashFree);
		DisplayPlayerLeaderboard(newLeader, myId);
		if(leaderboardLeader != newLeader && leaderboardLeader < 0)	// No leader before this kill, but now there is one. Show HUD
		{
			pitHud.ShowHud();
		}
		leaderboardLeader = newLeader;
	}

	/// <summary>
	/// Applies a leaderboard snapshot.
	/// </summary>
	/// <param name="newCashLeaderboard">New cash leaderboard.</param>
	/// <param name="newCashFreeLeaderboard">New cash free leaderboard.</param>
	/// <param name="leaderboardLeader">Leaderboard leader.</param>
	internal void UpdateScores(Dictionary<int, uint> newCashLeaderboard, 
	                           Dictionary<int, uint> newCashFreeLeaderboard, 
	                           int leaderboardLeader)
	{
		// The first snapshot builds the map from every known player id, even when it carries no
		// leader.
		if(playerLeaderboard == null)
		{
			InitializeLeaderboard();
		}
		// The parameter shadows the field; a negative leader means nothing to show, and the field
		// itself is not changed here.
		if(leaderboardLeader < 0)
		{
			return;
		}
		int myId = LocalPlayer.GetLocalTargetId();
		PrepareLeaderboardPlayer(leaderboardLeader);

		// Prepare each player in the map in case they were not there before
		foreach(KeyValuePair<int, uint> stats in newCashLeaderboard)
		{
			PrepareLeaderboardPlayer(stats.Key);
			StringRange newPlayerStats = playerLeaderboard[stats.Key];
			newPlayerStats.Start = stats.Value;
			// Every key of the cash map must also be in newCashFreeLeaderboard, otherwise this
			// lookup throws.
			newPlayerStats.Length = newCashFreeLeaderboard[stats.Key];
			// StringRange is a value type, so the edited copy must be written back.
			playerLeaderboard[stats.Key] = newPlayerStats;
		}
		
		DisplayPlayerLeaderboard(leaderboardLeader, myId);
	}

	void OnParticipantDespawn(int participantId)
	{
		if (playerLeaderboard == null)
		{
			return;
		}
		playerLeaderboard.Remove(participantId);
		if (leaderboardLeader < 0)
		{
			return;
		}
		if (participantId == leaderboardLeader)
		{
			// Take new leader as the greatest cash holder
			leaderboardLeader = int.MinValue;
			// Only strictly positive cash qualifies, so there is no leader if every remaining
			// player has 0; ties keep the first player met in dictionary order.
			uint newLeadersCash = 0;
			foreach (KeyValuePair<int, StringRange> otherPlayer in playerLeaderboard)
			{
				if (otherPlayer.Value.Start > newLeadersCash)
				{
					newLeadersCash = otherPlayer.Value.Start;
					leaderboardLeader = otherPlayer.Key;
				}
			}
			
			if (leaderboardLeader != int.MinValue)
			{
				// The new leader is also passed as the killer, so the notification names the new
				// leader.
				AnnounceNewLeader(LocalPlayer.GetLocalTargetId(), leaderboardLeader, leaderboardLeader);
			}

		}
		// Stats are cleared even when no leader remains, which leaves the HUD empty.
		pitHud.ClearStats();
		if (leaderboardLeader > int.MinValue)
		{
			DisplayPlayerLeaderboard(leaderboardLeader, LocalPlayer.GetLocalTargetId());
		}
	}
	
	void DisplayPlayerLeaderboard(int leaderboardLeaderID, int myId)
	{
		// Rank is the local player's index in the sorted list; for example [7, 3, 9] with myId 9
		// gives index 2, shown as place 3.
		List<int> sortedLeaderboardIDs = GetSortedPlayerLeaderboard(leaderboardLeaderID);
		int localPlayerData = sortedLeaderboardIDs.IndexOf(myId);
		pitHud.DisplayLeader(playerLeaderboard[sortedLeaderboardIDs[0]], localPlayerData == 0);
		// Side slots need positive cash, and slot 2 is only considered once slot 1 is shown.
		if (sortedLeaderboardIDs.Count > 1 && playerLeaderboard[sortedLeaderboardIDs[1]].Start > 0)
		{
			pitHud.DisplaySideLeaderboardSlot1(playerLeaderboard[sortedLeaderboardIDs[1]], localPlayerData == 1);
			if (sortedLeaderboardIDs.Count > 2 && playerLeaderboard[sortedLeaderboardIDs[2]].Start > 0)
			{
				pitHud.DisplaySideLeaderboardSlot2(playerLeaderboard[sortedLeaderboardIDs[2]], localPlayerData == 2);
			}
			else
			{
				pitHud.ResetSideLeaderboardSlot2();
			}
		}
		else
		{
			pitHud.ResetSideLeaderboardSlot1();
		}
		pitHud.DisplayOwnStats(localPlayerData == 0, localPlayerData + 1, playerLeaderboard[myId]);
	}

	/// <summary>
	/// Runs the streak commands for the killer, the victim and the new streak leader
	/// </summary>
	void ApplyStreakEffectsToKillerAndLoser(int killerId, int loserId, int newStreakLeader, uint cashFree)
	{
		PrepareLeaderboardPlayer(killerId);
		PrepareLeaderboardPlayer(loserId);
		PrepareLeaderboardPlayer(newStreakLeader);
		// Compares against the leader from before this kill, since the field is updated only at
		// the end of OnKillRegistered.
		if(newStreakLeader != leaderboardLeader)
		{
			CommandFactory.Build<RefreshSlotCommand>().Inject(newStreakLeader).Execute();
		}
		// Uses the loser's stored streak, which ApplyNewStreakState sets to 0 afterwards.
		if(playerLeaderboard[loserId].Length > 1)
		{
			CommandFactory.Build<EntityReleaseCommand>().Inject(loserId).Execute();
		}
		
		ICommand applyKillStreakCommand = CommandFactory.Build<ApplyKillStreakBonusCommand>().Inject(new UpdateKillStreamDependency(killerId, cashFree));
		applyKillStreakCommand.Execute();
	}

	void ResetLeaderboardPlayer(int player)
	{
		StringRange playerStats;
		playerStats.Text = PlayerInfoService.GetString(player);
		// Cash and streak start at 0, and any existing entry is overwritten.
		playerStats.Start = playerStats.Length = 0;
		playerLeaderboard[player] = playerStats;
	}

	void InitializeLeaderboard()
	{
		playerLeaderboard = new Dictionary<int, StringRange>();
		ICollection<int> playerIds = PlayerService.GetIds();
		foreach(int playerId in playerIds)
		{
			ResetLeaderboardPlayer(playerId);
		}
		// If a leader was already known before the map existed, the HUD is shown at once.
		if(leaderboardLeader >= 0)
		{
			pitHud.ShowHud();
		}
	}
	
	void PrepareLeaderboardPlayer(int player)
	{
		if(playerLeaderboard.ContainsKey(player) == false)
		{
			// If this is the first stat report about this player, then calculate the extra values we need to hold for local usage
			ResetLeaderboardPlayer(player);
		}
	}
	
	/// <summary>
	/// Insertion sort by cash, highest first, seeded with the leader. The leader is not pinned, so
	/// richer players are inserted before it: leader 5 with 10 cash and player 8 with 20 gives [8,
	/// 5]. Equal cash goes after the entries already placed.
	/// </summary>
	List<Int32> GetSortedPlayerLeaderboard(Int32 leaderID)
	{
		List<Int32> sortedLeaderboard = new List<int>();
		sortedLeaderboard.Add(leaderID);
		
		foreach(Int32 otherPlayerId in playerLeaderboard.Keys)
		{
			if(leaderID == otherPlayerId)
			{
				continue;
			}
			bool foundSpot = false;
			for(int i = 0; i < sortedLeaderboard.Count; ++i)
			{
				Int32 compareId = sortedLeaderboard[i];
				if(playerLeaderboard[compareId].Start < playerLeaderboard[otherPlayerId].Start)
				{
					foundSpot = true;
					sortedLeaderboard.Insert(i, otherPlayerId);
					break;
				}
			}
			if(foundSpot == false)
			{
				sortedLeaderboard.Add(otherPlayerId);
			}
		}
		
		return sortedLeaderboard;
	}
	
	void AnnounceNewStreakEvents(int myId, int killer, int victim, int newStreakLeader)
	{
		// Nothing is announced while there is no leader; the three cases are exclusive and checked
		// in this order.
		if(leaderboardLeader != Int32.MinValue)
		{
			if(killer == myId && victim == leaderboardLeader)
			{
				EventManager.Instance.PostEvent(StringLookup.Lookup(1458825001), EventAction.PlaySound);
				String message = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458824979));
				pitHud.ShowNotification(message, 0, false);
				Announcer.Post(StringLookup.Lookup(1458825082));
			}
			else if(victim == myId && killer == newStreakLeader)
			{
				EventManager.Instance.PostEvent(StringLookup.Lookup(1458825049), EventAction.PlaySound);
				Announcer.Post(StringLookup.Lookup(1458825027));
			}
			else if(leaderboardLeader != newStreakLeader)
			{
				AnnounceNewLeader(myId, killer, newStreakLeader);
			}
		}
	}

	/// <summary>
	/// The sound, notification and announcer line all switch on whether the local player is the new
	/// leader; only the other-player notification names someone, taken from killer.
	/// </summary>
	void AnnounceNewLeader(int myId, int killer, int newStreakLeader)
	{
		EventManager.Instance.PostEvent(
			(myId == newStreakLeader) ? StringLookup.Lookup(1458824878) : StringLookup.Lookup(1458824850),
			EventAction.PlaySound);

		pitHud.ShowNotification(
			(myId == newStreakLeader) ? StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458824838)) : StringTableBase<StringTable>.Instance.GetReplaceString(StringLookup.Lookup(1458824940), StringLookup.Lookup(1458825124), PlayerInfoService.GetString(killer)),
			0, 
			myId == newStreakLeader);

		Announcer.Post((myId == newStreakLeader)
		               ? StringLookup.Lookup(1458824904)
		               : StringLookup.Lookup(1458824753));
	}

	void ShowNewStreakAward(uint cashFree)
	{
		// Streaks of 0 and 1, and any value above 5, play nothing.
		switch(cashFree)
		{
			case 0:
			case 1:
			break;
			case 2:
				pitHud.ShowStreakAnim(cashFree);
				EventManager.Instance.PostEvent(StringLookup.Lookup(1458824742), EventAction.PlaySound);
				Announcer.Post(StringLookup.Lookup(1458824712));
			break;
			case 3:
				pitHud.ShowStreakAnim(cashFree);
				EventManager.Instance.PostEvent(StringLookup.Lookup(1458824831), EventAction.PlaySound);
				Announcer.Post(StringLookup.Lookup(1458824802));
			break;
			case 4:
				pitHud.ShowStreakAnim(cashFree);
				EventManager.Instance.PostEvent(StringLookup.Lookup(1458824778), EventAction.PlaySound);
				Announcer.Post(StringLookup.Lookup(1458825648));
			break;
			case 5:
				pitHud.ShowStreakAnim(cashFree);
				EventManager.Instance.PostEvent(StringLookup.Lookup(1458815988), EventAction.PlaySound);
				Announcer.Post(StringLookup.Lookup(1458825627));
			break;
		}
	}

	/// <summary>
	/// The killer gets the reported cash and streak; the victim keeps its cash but loses its
	/// streak.
	/// </summary>
	void ApplyNewStreakState(int myId, int killer, int victim, uint cash, uint cashFree)
	{
		PrepareLeaderboardPlayer(killer);
		PrepareLeaderboardPlayer(victim);
		StringRange streakLeaderStats = playerLeaderboard[killer];
		StringRange victimStats = playerLeaderboard[victim];
		streakLeaderStats.Start = cash;
		streakLeaderStats.Length = cashFree;
		// Checked before the victim's streak is zeroed below.
		if(myId == victim && victimStats.Length > 0)
		{
			// Our streak was lost
			pitHud.StreakLost();
		}
		victimStats.Length = 0;
		playerLeaderboard[killer] = streakLeaderStats;
		playerLeaderboard[victim] = victimStats;
	}

	/// <summary>
	/// The argument is ignored, and no shown code resets the flag.
	/// </summary>
	void OnPlayerDestroyed(bool destroyed)
	{
		frameworkShutdown = true;
	}
}
