using System.Collections.Generic;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

/// <summary>
/// Sets every player's game stats to the values that the server sends when a game starts: one
/// group a player slot, each stat with its value and no bonus.
/// </summary>
internal sealed class InitialiseGameStatsCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    [Inject]
    public ArenaBuildStateBase Stats { private get; set; }

    private StatGroupsSnapshot snapshot;

    public IDispatchableCommand Inject(object value)
    {
        this.snapshot = value as StatGroupsSnapshot;
        return this;
    }

    public void Execute()
    {
        List<ItemGroup> groups = this.snapshot.GetGroups();
        for (int i = 0; i < groups.Count; i++)
        {
            List<InGameStatValue> stats = groups[i].Items();
            for (int j = 0; j < stats.Count; j++)
            {
                this.Stats.UpdateStat(groups[i].GroupId(), stats[j].GetStatId(), stats[j].GetValue(), 0u);
            }
        }
    }
}
