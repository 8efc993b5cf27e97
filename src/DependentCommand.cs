/*
 * Dispatchable command that takes a record as its dependency and, when executed, raises an event
 * on the injected hub with the record's index.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class DependentCommand : IDispatchableCommandWithDependency
{
    [Inject]
    public CombatEventHub Dependency
    {
        private get;
        set;
    }

    CompactRecord record;

    public IDispatchableCommand Inject(object dependency)
    {
        record = dependency as CompactRecord;

        return this;
	}

    public void Execute()
    {
        Dependency.RaiseA(record.index);
    }
}
