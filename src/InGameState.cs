/*
 * Reports the in-game client state. Initialization subscribes to load events and builds the
 * session name from the profile checksum, a looked-up separator and the user id. Each load event
 * records its label when the sender is in the local player's group, then sends a report. Shutdown
 * unsubscribes and requests the roster, sending the final report when the roster is not new.
 */
using System;
using System.Collections.Generic;
using Authentication;
using Simulation.Hardware.Weapons;
using Svelto.IoC;

internal sealed class InGameState : ClientStatusReporter
{
	public InGameState()
	{
	}

	[Inject]
	internal TargetLockTracker TargetChecker
	{
		private get
		{
			return this.targetChecker;
		}
		set
		{
			this.targetChecker = value;
		}
	}

	[Inject]
	internal PlayerEventHub EventBus
	{
		private get
		{
			return this.eventBus;
		}
		set
		{
			this.eventBus = value;
		}
	}

	[Inject]
	internal NetworkSessionInfo PlayerProfile
	{
		private get
		{
			return this.playerProfile;
		}
		set
		{
			this.playerProfile = value;
		}
	}

	[Inject]
	internal UserStatsProvider TimeService
	{
		private get
		{
			return this.timeService;
		}
		set
		{
			this.timeService = value;
		}
	}

	protected override void OnInitialized()
	{
		this.finalReport = false;
		this.EventBus.AddRefreshed(new Action<LoadRequest>(this.OnLoadReceived));
		string text = this.PlayerProfile.GetChecksum();
		this.SessionTypeName = text + StringLookup.Lookup(1458735002) + this.TimeService.GetUserId().ToString();
		this.actsUponCrashReportChains = new List<string>();
	}

	protected override void Shutdown()
	{
		// A new delegate for the same method and instance compares equal, so this removes the
		// handler added in OnInitialized.
		this.EventBus.RemoveRefreshed(new Action<LoadRequest>(this.OnLoadReceived));
		this.SendRequest(new Action<RosterList>(this.OnRosterReceived));
	}

	protected override void ReportLoading()
	{
		this.SessionTypeName = null;
		base.ReportLoading();
	}

	protected override string GetStateName()
	{
		return ClientStatusReporter.GameState.InGame.ToString();
	}

	private void OnLoadReceived(LoadRequest resp)
	{
		if (this.TargetChecker.IsSameGroupAsLocal(TargetType.Player, resp.Id))
		{
			this.actsUponCrashReportChains.Add(resp.Label);
		}
		// Runs for every load event, including those from other groups whose label was not
		// recorded.
		this.Report(null);
	}

	private void OnRosterReceived(RosterList i)
	{
		if (!i.IsNew())
		{
			this.ReportFinal();
		}
	}

	private TargetLockTracker targetChecker;

	private PlayerEventHub eventBus;

	private NetworkSessionInfo playerProfile;

	private UserStatsProvider timeService;
}
