/*
 * Answers the single-player NoRobotFoundError event by dispatching an empty string to receivers,
 * without reading the event's own data.
 */
using ExitGames.Client.Photon;
using SinglePlayerServiceLayer.Photon;

internal sealed class NoRobotFoundHandler : PhotonEventBase2<string>, MatchService2, IDataReceiver<string>, IEventSource
{
    public NoRobotFoundHandler()
    {
    }

    public override SinglePlayerEventCode GetEventCode()
    {
        return SinglePlayerEventCode.NoRobotFoundError;
    }

    protected override void HandleEvent(EventData eventData)
    {
        string message = string.Empty;
        this.Dispatch(message);
    }
}
