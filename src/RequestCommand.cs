/*
 * Command that sends a serialized payload through the injected message pump. Inject must supply
 * the payload before Execute; a dependency that is not a SerializedPayload leaves the payload
 * null.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class RequestCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    SerializedPayload _payload;

    [Inject]
    public NetworkMessagePump RequestExecutor { private get; set; }

    public IDispatchableCommand Inject(object dependency)
    {
        _payload = dependency as SerializedPayload;

        return this;
    }

    public void Execute()
    {
        RequestExecutor.SendNetworkMessage(_payload);
    }
}
