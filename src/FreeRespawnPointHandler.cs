/*
 * Re-dispatches each free respawn point callback, player id and data included, as a
 * FreeRespawnPoint network event.
 */
using RCNetwork.Events;

sealed class FreeRespawnPointHandler : SpawnPointsSource
{
	protected override void OnFreeRespawnPoint(int playerId, PositionSyncData data)
	{
		networkEventManager.DispatchIntEvent(NetworkEvent.FreeRespawnPoint, playerId, data);
	}
}
