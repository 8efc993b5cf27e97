/*
 * Command that takes a MessageBase through Inject and, when executed, raises progress-changed on
 * the injected PlayerEventHub with the message's WeaponIndex and the fixed value 8.
 */
using Svelto.Command.Dispatcher;
using Svelto.IoC;

sealed class ForwardedCommand : IDispatchableCommandWithDependency
{
    PlayerEventHub _playerEventHub;
    MessageBase    _message;

    public ForwardedCommand()
    {
    }

    [Inject]
    internal PlayerEventHub Dependency
    {
        private get { return _playerEventHub; }
        set { _playerEventHub = value; }
    }

    public IDispatchableCommand Inject(object data)
    {
        // Data of any other type leaves _message null.
        _message = data as MessageBase;

        return this;
    }

    public void Execute()
    {
        Dependency.RaiseProgressChanged(_message.WeaponIndex, 8);
    }
}
