/*
 * Dispatchable command that takes a CompactRecord payload and, when executed, raises the hub's
 * RaiseD with only the record's index.
 */
using System.Diagnostics;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class ProcessPayloadCommand : IDispatchableCommandWithDependency
{
    [Inject]
	public CombatEventHub Dispatcher
    {
        private get
        {
            return this.dispatcher;
        }
        set
        {
            this.dispatcher = value;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CombatEventHub dispatcher;

    public IDispatchableCommand Inject(object injectCommand)
    {
        // A payload of another type leaves record null, so Execute would throw on record.index.
        this.record = injectCommand as CompactRecord;
        return this;
    }

    public void Execute()
    {
        this.Dispatcher.RaiseD(this.record.index);
    }

    private CompactRecord record;
}
