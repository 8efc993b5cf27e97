/*
 * Decides whether a game mode can be entered, checking a CountdownState's count against its ticks
 * first and the BrawlService capacities second.
 */
using System.Diagnostics;
using Svelto.IoC;

internal sealed class GameModeAvailabilityChecker
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BrawlService cpuLimits;

    [Inject]
    internal BrawlService CpuLimits
    {
        private get
        {
            BrawlService obj;
            obj = this.cpuLimits;
            return obj;
        }
        set
        {
            this.cpuLimits = value;
            return;
        }
    }

    public GameModeAvailabilityChecker()
    {
        return;
    }

    /// <summary>
    /// Order matters: a count below the ticks reports PlayerLevelTooLow even if the capacity check
    /// would also fail. Example: count 4 and ticks 5 give PlayerLevelTooLow; count 5, remaining 120
    /// and base 100 give CPUTooHighLocked.
    /// </summary>
    public GameModeAvailabilityState GetAvailability(CountdownState state)
    {
        if (state.GetCount() < state.GetTicks())
        {
            return GameModeAvailabilityState.PlayerLevelTooLow;
        }
        if (this.CpuLimits.RemainingCapacity() > this.CpuLimits.BaseCapacity())
        {
            return GameModeAvailabilityState.CPUTooHighLocked;
        }
        return GameModeAvailabilityState.Enabled;
    }

    /// <summary>
    /// Same test as the first check of GetAvailability, so a count equal to the ticks passes.
    /// </summary>
    public bool IsPlayerLevelSufficient(CountdownState state)
    {
        return state.GetCount() >= state.GetTicks();
    }
}
