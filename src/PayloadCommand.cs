/*
 * Command that takes a record payload and, when executed, raises an event on the combat hub with
 * the record's index.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class PayloadCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand

{

    [Inject]

    public CombatEventHub Handler { private get; set; }
    
    public IDispatchableCommand Inject(object payload)
    {
        // The as cast yields null for any other payload type. Inject must run before Execute.
        _payload = payload as CompactRecord;

        return this;
    }

    public void Execute()
    {
        Handler.RaiseC(_payload.index);
    }

    private CompactRecord _payload;
}
