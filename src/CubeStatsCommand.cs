/*
 * Totals, for each player, the CPU rating of every cube type times its count, and records that sum
 * under the stat id a subclass sets. Inject must store the CounterTableBlob before Execute reads
 * it. Configure runs from the base constructor, so it runs before any subclass constructor body.
 */
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal abstract class CubeStatsCommand : IDispatchableCommandWithDependency
{
    [Inject]
    public InGameStatTracker StatsService { private get; set; }

    [Inject]
    public CubeCatalog CubeTypes { private get; set; }

    public IDispatchableCommand Inject(object data)
    {
        // Data of any other type leaves counters null.
        counters = data as CounterTableBlob;
        return this;
    }

    public void Execute()
    {
        foreach (var entry in counters.nfv())
        {
            var playerId = entry.Key;
            var total = 0;
            foreach (var cubeCount in entry.Value)
            {
                var cubeValue = CubeTypes.GetCpuRating(new CubeTypeID(cubeCount.Key));
                // Each product is cast to int on its own, so any fraction is dropped per cube type
                // and not on the player's total.
                total += (int)(cubeValue * cubeCount.Value);
            }

            StatsService.RecordStat(playerId, GetStatId(), total);
        }
    }

    protected abstract void Configure();

    public CubeStatsCommand()
    {
        Configure();
    }

    protected InGameStatId GetStatId()
    {
        return statId;
    }

    protected void SetStatId(InGameStatId id)
    {
        statId = id;
    }

    InGameStatId statId;

    CounterTableBlob counters;
}
