/*
 * A dispatchable command that sends its payload as a DestroyCube network event. It sends only
 * while the injected switch reports a pending state. Inject must run before Execute so the payload
 * is set.
 */
using         Svelto.Command.Dispatcher;
using         Svelto.IoC;

using         RCNetwork.Events;

sealed class DestroyCubeCommand : IDispatchableCommandWithDependency
{
    public DestroyCubeCommand() { }

    [Inject]
    public OneShotWorldSwitch Rules               { private get; set; }
    [Inject]
    public INetworkEventDispatcher EventSender { private get; set; }

    WeaponCubeData _data;

    public IDispatchableCommand Inject(object o)
    {
        // A payload that is not WeaponCubeData is stored as null.
        _data = o as WeaponCubeData;
        return this;
    }

    public void Execute()
    {
        if (Rules.IsPending())
        {
            EventSender.DispatchEvent(NetworkEvent.DestroyCube, _data);
        }
    }
}
