/*
 * Keeps the match kill limit and a bound team stats view in step. SetKillLimit and BindStatsView
 * may come in either order, because whichever runs second pushes the limit to the view; -1 means
 * no limit yet. Binding the view also registers this presenter with StatsRegistry, and
 * OnFrameworkDestroyed removes it. ApplyTeamStats forwards each team's kill count to the view and
 * to KillLimitService.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class TeamDeathmatchStatsPresenter : IInitialize, IGameTimerPresenter, IWaitForFrameworkDestruction
{
	[Inject]
	public CombatEventHub KillLimitSource
	{
		private get
		{
			return this.killLimitSource;
		}
		set
		{
			this.killLimitSource = value;
		}
	}

	[Inject]
	public UserStatsProvider PlayerIdProvider
	{
		private get
		{
			return this.playerIdProvider;
		}
		set
		{
			this.playerIdProvider = value;
		}
	}

	[Inject]
	public IServiceRequestFactory ServiceRequests
	{
		private get
		{
			return this.serviceRequests;
		}
		set
		{
			this.serviceRequests = value;
		}
	}

	[Inject]
	public IStateSink StatsRegistry
	{
		private get
		{
			return this.statsRegistry;
		}
		set
		{
			this.statsRegistry = value;
		}
	}

	[Inject]
	public MusicController2 KillLimitService
	{
		private get
		{
			return this.killLimitService;
		}
		set
		{
			this.killLimitService = value;
		}
	}

	void IInitialize.OnDependenciesInjected()
	{
		// The user id is read once here, after injection, and compared with team keys in
		// ApplyTeamStats.
		this.userId = this.PlayerIdProvider.GetUserId();
	}

	public void OnFrameworkDestroyed()
	{
		this.StatsRegistry.RemoveStateListener(this);
	}

	public void SetStyle(ScreenLayer layer)
	{
		// Only the BattleHud layer hides the view; statsView is used unchecked, so the view must
		// be bound first.
		if (layer != ScreenLayer.BattleHud)
		{
			return;
		}
		this.statsView.Hide();
	}

	public void SetKillLimit(int killLimit)
	{
		this.killLimit = killLimit;
		if (this.statsView != null)
		{
			this.statsView.SetKillLimit(this.killLimit);
		}
		this.KillLimitService.SetRoundCount(killLimit);
	}

	private void OnKillLimitFailed(ServiceBehaviour behaviour)
	{
		Logger.LogError(behaviour.errorTitle, behaviour.mainText, null, null);
		this.killLimit = 25;
		if (this.statsView != null)
		{
			this.statsView.SetKillLimit(this.killLimit);
		}
	}

	public void BindStatsView(Simulation.TeamDeathmatchStatsView view)
	{
		this.statsView = view;
		if (this.killLimit > -1)
		{
			this.statsView.SetKillLimit(this.killLimit);
		}
		this.StatsRegistry.AddStateListener(this);
	}

	/// <summary>
	/// Teams with zero or fewer kills are skipped. With userId 1 and kills {1:3, 2:0}, the view
	/// gets UpdateStats(true, 3), KillLimitService gets 3, and team 2 is ignored.
	/// </summary>
	public void ApplyTeamStats(IDictionary<int, int> teamKills, bool nextTeamWins)
	{
		using (IEnumerator<KeyValuePair<int, int>> enumerator = teamKills.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (enumerator.Current.Value > 0)
				{
					this.statsView.UpdateStats(enumerator.Current.Key == this.userId, enumerator.Current.Value);
					this.KillLimitService.OnRoundChanged(enumerator.Current.Value);
				}
			}
		}
		if (nextTeamWins)
		{
			this.statsView.SetNextTeamWins();
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CombatEventHub killLimitSource;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private UserStatsProvider playerIdProvider;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IServiceRequestFactory serviceRequests;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IStateSink statsRegistry;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MusicController2 killLimitService;

	private Simulation.TeamDeathmatchStatsView statsView;

	private uint userId;

	private int killLimit = -1;
}
