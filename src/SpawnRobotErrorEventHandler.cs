/*
 * Handles the single-player SpawnRobotError event by dispatching an empty string, whatever the
 * event data holds.
 */
using ExitGames.Client.Photon;
using SinglePlayerServiceLayer.Photon;

internal sealed class SpawnRobotErrorEventHandler : PhotonEventBase2<string>, IPhotonEventHandler, IDataReceiver<string>, IEventSource
{
    public SpawnRobotErrorEventHandler()
    {
        return;
    }

    protected override void HandleEvent(EventData eventData)
    {
        string empty = string.Empty;
        this.Dispatch(empty);
        return;
    }

    public override SinglePlayerEventCode GetEventCode()
    {
        return SinglePlayerEventCode.SpawnRobotError;
    }
}
