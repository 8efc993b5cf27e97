/*
 * Command that reports an analytics error and then tells the injected lobby that its connection
 * failed.
 */
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class LaunchGameCommand : IDispatchableCommand, Svelto.Command.ICommand
{
    private PhotonLobby _session;

    [Inject]
    internal PhotonLobby Session
    {
        private get
        {
            return _session;
        }
        set
        {
            _session = value;
        }
    }

    public void Execute()
    {
        AnalyticsEvents.SendError(StringLookup.Lookup(1458710423));
        Session.OnConnectionFailed();
    }
}
