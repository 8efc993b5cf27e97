/*
 * Forwards a machine-destroyed network event: Inject stores the byte payload, and Execute sends it
 * through the injected dispatcher, so Inject must be called first.
 */
using RCNetwork.Events;
using Svelto.Command;
using Svelto.IoC;

internal sealed class MachineDestroyedCommand : IInjectableCommand<ByteValueSerializer>
{
    ByteValueSerializer _payload;

    #region Setup
    [Inject]
    internal INetworkCommandDispatcher dispatcher { private get; set; }

    public ICommand Inject(ByteValueSerializer obj) { _payload = obj; return this; }
    #endregion

    public void Execute()
    {
        dispatcher.DispatchCommandOne(NetworkEvent.MachineDestroyed, _payload);
    }
}
