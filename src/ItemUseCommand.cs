/*
 * Command that, when executed, forwards the flags of a FlagPairData payload to the injected
 * IDamageIndicatorEvents handler.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class ItemUseCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IDamageIndicatorEvents handler;
    private FlagPairData data;

    public ItemUseCommand()
    {
    }

    [Inject]
    internal IDamageIndicatorEvents Handler
    {
        private get
        {
            return this.handler;
        }
        set
        {
            this.handler = value;
        }
    }

    public IDispatchableCommand Inject(object data)
    {
        // The as-cast turns any other argument into null, which Execute then dereferences, so
        // Inject must receive a FlagPairData before Execute runs.
        this.data = (data as FlagPairData);
        return this;
    }

    public void Execute()
    {
        this.Handler.Raise(this.data.flags);
    }
}
