/*
 * Sends a target payload to the network dispatcher as a HealSelf event: Inject stores the payload
 * and returns the command itself, and Execute dispatches it.
 */
using System.Diagnostics;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class HealSelfCommand : IDispatchableCommandWithDependency
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private INetworkCommandDispatcher eventDispatcher;

    private TargetPayload payload;

    public HealSelfCommand()
    {
    }

    [Inject]
    public INetworkCommandDispatcher EventDispatcher
    {
        private get
        {
            return eventDispatcher;
        }
        set
        {
            eventDispatcher = value;
        }
    }

    public IDispatchableCommand Inject(object dependency)
    {
        // The as-cast yields null for any other type, and Execute then dispatches that null
        // payload.
        payload = (dependency as TargetPayload);
        return this;
    }

    public void Execute()
    {
        EventDispatcher.DispatchCommandOne(RCNetwork.Events.NetworkEvent.HealSelf, payload);
    }
}
