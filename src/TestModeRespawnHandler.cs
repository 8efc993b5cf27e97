using RCNetwork.Events;
using Simulation;
using Simulation.Hardware.Weapons;

/// <summary>
/// Spawns test-mode players on enemy points with free respawn disabled.
/// </summary>
internal sealed class TestModeRespawnHandler : SpawnPointsSource
{
	public override SpawnPoints.SpawnPointsType SpawnTeam()
	{
		return SpawnPoints.SpawnPointsType.TestModeEnemy;
	}

	public override bool AllowsFreeRespawn()
	{
		return false;
	}

	protected override void RaiseFreeRespawnPoint(int playerId, PositionSyncData position)
	{
		networkEventManager.SendEventToPlayer(NetworkEvent.FreeRespawnPoint, playerId, position);
	}
}
