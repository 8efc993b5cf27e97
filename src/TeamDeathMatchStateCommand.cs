/*
 * Inject must run before Execute, which passes the injected state's kill counts per team and
 * next-kill-wins flag to ApplyTeamStats.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

/// <summary>
/// Hands the server's team deathmatch state to the stats presenter.
/// </summary>
internal sealed class TeamDeathMatchStateCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    private TeamDeathMatchStateData state;

    [Inject]
    public TeamDeathmatchStatsPresenter StatsPresenter { private get; set; }

    public IDispatchableCommand Inject(object value)
    {
        // A value of any other type leaves the state null, and Execute then throws.
        state = value as TeamDeathMatchStateData;
        return this;
    }

    public void Execute()
    {
        StatsPresenter.ApplyTeamStats(state.teamKills, state.nextTeamWins);
    }
}
