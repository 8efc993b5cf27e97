/// <summary>
/// Dispatches a TestConnection network event with the injected message's weapon index and the
/// message itself. Inject stores the argument as a PlayerSpawnMessage, or null for any other type,
/// and returns this for chaining. Execute reads the message, so with a null message it throws.
/// </summary>
internal sealed class TestConnectionCommand : Svelto.Command.Dispatcher.IDispatchableCommandWithDependency {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    INetworkEventDispatcher dispatcher;

    PlayerSpawnMessage message;

    [Svelto.IoC.InjectAttribute]
    public INetworkEventDispatcher Dispatcher {
        private get {
            return this.dispatcher;
        }

        set {
            this.dispatcher = value;
        }
    }

    public void Execute() {
        this.dispatcher.DispatchIntEvent(RCNetwork.Events.NetworkEvent.TestConnection, this.message.WeaponIndex, this.message);
    }

    public Svelto.Command.Dispatcher.IDispatchableCommand Inject(object a) {
        this.message = a as PlayerSpawnMessage;
        return this;
    }
}
