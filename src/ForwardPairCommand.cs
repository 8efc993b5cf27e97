/*
 * A dispatchable command whose hub arrives by property injection. Inject keeps the payload as a
 * CompactRecord, and a later Execute call reads it, so Inject must run first on each command
 * instance.
 */
using System.Diagnostics;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

/// <summary>
/// Forwards the injected record's index and its offset value to the hub's RaiseFloat.
/// </summary>
internal sealed class ForwardPairCommand : IDispatchableCommandWithDependency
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
        // A payload of any other type leaves record null, and Execute then throws when it reads
        // record.index.
        this.record = injectCommand as CompactRecord;
        return this;
    }

    public void Execute()
    {
        this.Dispatcher.RaiseFloat(this.record.index, this.record.offset);
    }

    private CompactRecord record;
}
