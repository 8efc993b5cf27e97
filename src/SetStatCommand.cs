/*
 * Applies one in-game stat record to the arena build state. Inject stores the record and returns
 * the command, and Execute then makes two UpdateStat calls for the record's slot.
 */
using Fabric;
using Simulation;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class SetStatCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    [Inject]
    public ArenaBuildStateBase Stats
    {
        get
        {
            return this.stats;
        }
        set
        {
            this.stats = value;
        }
    }

    public IDispatchableCommand Inject(object value)
    {
        // The cast uses as, so any value other than an InGameStatRecord leaves statRecord null for
        // Execute to dereference.
        this.statRecord = (value as InGameStatRecord);
        return this;
    }

    public void Execute()
    {
        this.Stats.UpdateStat(this.statRecord.GetSlot(), this.statRecord.GetStatId(), this.statRecord.GetCurrent(), this.statRecord.GetBonus(), false);
        // Writes the record's maximum under InGameStatId.Score rather than under the record's own
        // stat id, with the same slot and bonus.
        this.Stats.UpdateStat(this.statRecord.GetSlot(), InGameStatId.Score, this.statRecord.GetMaximum(), this.statRecord.GetBonus(), false);
    }

    private ArenaBuildStateBase stats;

    private InGameStatRecord statRecord;
}
