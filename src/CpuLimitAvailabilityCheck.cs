/*
 * Locks the game mode when the brawl service's remaining capacity is greater than its base
 * capacity, and enables it otherwise.
 */
using Simulation;
using Simulation.BR;
using Simulation.Matchmaking;
using Svelto.IoC;

internal sealed class CpuLimitAvailabilityCheck
{
	[Inject]
	internal BrawlService PerformanceStats { private get; set; }

	public GameModeAvailabilityState GetGameModeAvailability(CountdownState state)
	{
		if (this.PerformanceStats.RemainingCapacity() > this.PerformanceStats.BaseCapacity())
		{
			return GameModeAvailabilityState.CPUTooHighLocked;
		}
		return GameModeAvailabilityState.Enabled;
	}
}
