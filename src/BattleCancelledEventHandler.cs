/*
 * Handles the lobby's battle-cancelled event by ignoring the event data and calling InvokeAll.
 * GetLobbyEventCode ties it to LobbyEventCode.BattleCancelled.
 */
using LobbyServiceLayer.Photon;

internal sealed class BattleCancelledEventHandler : LobbyEventBase, IEventListener, IEventCodeProvider, IEventSource
{
    public BattleCancelledEventHandler()
    {
    }

    protected override void HandleEvent(ExitGames.Client.Photon.EventData a)
    {
        InvokeAll();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override LobbyServiceLayer.Photon.LobbyEventCode GetLobbyEventCode() => LobbyEventCode.BattleCancelled;
}
