/*
 * Opens a network connection when dispatched. The dispatcher passes a payload to `Inject`, which
 * keeps it as connection info and returns the command itself. `Execute` then connects the
 * `ConnectionWatchdog` with that address, port and configuration.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class UpdateDataCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ConnectionWatchdog commandService;
    private NetworkConnectionInfo connectionInfo;

    public UpdateDataCommand()
    {
    }

    [Inject]
    internal ConnectionWatchdog CommandService { private get { return this.commandService; } set { this.commandService = value; } }

    public void Execute()
    {
        // Needs `Inject` to have run first with a `NetworkConnectionInfo`; otherwise
        // `connectionInfo` is null and this throws.
        this.CommandService.Connect(this.connectionInfo.Address, this.connectionInfo.Port, this.connectionInfo.Config);
    }

    public IDispatchableCommand Inject(object payload)
    {
        // `as` gives null for a payload of any other type instead of throwing here.
        this.connectionInfo = payload as NetworkConnectionInfo;
        return this;
    }
}
