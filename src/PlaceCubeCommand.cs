/*
 * A command that takes a ValueMapState through Inject. On Execute it passes the state's count to
 * the grid service's rank, then passes its two maps and the count to the placement service's
 * scores.
 */
using System.Diagnostics;
using Svelto.Command;
using Svelto.Command.Dispatcher;

internal sealed class PlaceCubeCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PitModeLeaderboardPresenter placementService;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ObserverHub gridService;
    private ValueMapState state;

    [Svelto.IoC.Inject]
    internal PitModeLeaderboardPresenter PlacementService
    {
        get
        {
            return this.placementService;
        }
        set
        {
            this.placementService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal ObserverHub GridService
    {
        private get
        {
            return this.gridService;
        }
        set
        {
            this.gridService = value;
        }
    }

    public IDispatchableCommand Inject(object dependency)
    {
        // A dependency of another type leaves state null, and Execute needs it set.
        this.state = (dependency as ValueMapState);
        return this;
    }

    public void Execute()
    {
        // Only a negative count skips the rank update; the score update runs in every case.
        if (this.state.Count() >= 0)
        {
            this.GridService.UpdateRank(this.state.Count());
        }
        this.PlacementService.UpdateScores(this.state.FirstMap(), this.state.SecondMap(), this.state.Count());
    }
}
