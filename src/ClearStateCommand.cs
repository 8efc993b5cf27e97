/*
 * When dispatched, tells the injected connection watchdog about a connection retry; the watchdog
 * must be injected before Execute runs.
 */
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class ClearStateCommand : IDispatchableCommand
{
    [Inject] internal ConnectionWatchdog ProgressService { private get; set; }

    public void Execute()
    {
        ProgressService.OnConnectionRetry();
    }
}
