/*
 * Handles the lobby's BattleFound event by invoking every registered listener; the event's data is
 * ignored.
 */
using ExitGames.Client.Photon;
using LobbyServiceLayer.Photon;

internal sealed class BattleFoundEventHandler : LobbyEventBase, IBattleFoundHandler, IEventCodeProvider, IEventSource
{
	public BattleFoundEventHandler() { }

	protected override void HandleEvent(EventData contentAsObject) { this.InvokeAll(); }

	public override LobbyEventCode GetLobbyEventCode() { return LobbyEventCode.BattleFound; }
}
