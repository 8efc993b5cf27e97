/*
 * Takes an IntListSerializer through Inject, and on Execute records one KillAssist stat for each
 * player id it holds, through the injected stat tracker.
 */
using System.Diagnostics;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class KillAssistCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private InGameStatTracker statsService;

	private IntListSerializer assistingPlayers;

	[Inject]
	public InGameStatTracker StatsService
	{
		private get
		{
			return statsService;
		}
		set
		{
			statsService = value;
		}
	}

	public IDispatchableCommand Inject(object parameters)
	{
		// Any other parameter type becomes null, so Inject must be given an IntListSerializer
		// before Execute runs.
		assistingPlayers = (parameters as IntListSerializer);
		return this;
	}

	public void Execute()
	{
		for (int i = 0; i < assistingPlayers.Values().Count; i++)
		{
			StatsService.RecordStat(assistingPlayers.Values()[i], InGameStatId.KillAssist, 1);
		}
	}
}
