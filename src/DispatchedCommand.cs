/*
 * A command that plays an effect whose byte value is injected as a dependency before Execute runs.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class DispatchedCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    private ByteValueSerializer payload;

    [Inject]
    public CommandService CommandService
    { private get; set; }

    public IDispatchableCommand Inject(object dependency)
    {
        // A dependency of any other type leaves payload null.
        this.payload = (dependency as ByteValueSerializer);
        return this;
    }

    public void Execute()
    {
        this.CommandService.PlayEffect(this.payload.value);
    }
}
