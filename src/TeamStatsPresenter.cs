/*
 * Routes per-rank float stats from the combat event hub into a team stats view, marking values
 * whose rank equals the user's id as the user's own. Handlers are registered once injection
 * completes, but every handler writes through _view, so SetView must run before any stat arrives.
 * SetView also adds this presenter as a state listener, which is removed again on framework
 * destruction.
 */
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.IoC;

internal sealed class TeamStatsPresenter : IInitialize, IGameTimerPresenter, IWaitForFrameworkDestruction
{
	private TeamBaseStatsView _view;

	[Inject]
	public CombatEventHub StatsListeners { private get; set; }

	[Inject]
	public UserStatsProvider TeamData { private get; set; }

	[Inject]
	public IStateSink EventBus { private get; set; }

	public void OnFrameworkDestroyed()
	{
		EventBus.RemoveStateListener(this);
	}

	void IInitialize.OnDependenciesInjected()
	{
		uint ownId = TeamData.GetUserId();
		HashSet<int> ranks = TeamData.GetUniqueRanks();
		foreach (int rank in ranks)
		{
			if (rank == ownId)
			{
				StatsListeners.AddFloatHandler(rank, UpdateOwnStats);
			}
			else
			{
				StatsListeners.AddFloatHandler(rank, value => _view.UpdateStats(false, value));
			}
		}
	}

	public void SetStyle(ScreenLayer layer)
	{
		if (layer == ScreenLayer.Minimal)
		{
			_view.Hide();
		}
	}

	public void SetView(TeamBaseStatsView view)
	{
		_view = view;
		EventBus.AddStateListener(this);
	}

	public void UpdateOwnStats(float value)
	{
		_view.UpdateStats(true, value);
	}
}
