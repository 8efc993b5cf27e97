/*
 * Dispatchable command that takes a PingMessage as its dependency and, when executed, passes that
 * message's position, ping type and player id to PingEventRelay.RaisePing.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

sealed class ApplyDamageCommand : IDispatchableCommandWithDependency
{
    PingMessage _message;

    [Inject]
    PingEventRelay pingEventRelay { get; set; }

    [Inject]
    StringTable2 stringTable { get; set; }

    public IDispatchableCommand Inject(object dependency)
    {
        // A dependency that is not a PingMessage leaves _message null, so Inject with a
        // PingMessage must come before Execute.
        _message = dependency as PingMessage;
        return this;
    }

    public void Execute()
    {
        pingEventRelay.RaisePing(_message.position, _message.pingType, _message.playerId);
    }
}
