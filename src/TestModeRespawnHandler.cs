using RCNetwork.Events;
using Simulation;
using Simulation.Hardware.Weapons;

/// <summary>
/// Spawns test-mode players on enemy points, taken in turn.
/// </summary>
internal sealed class TestModeRespawnHandler : SpawnPointsSource
{
	public override SpawnPoints.SpawnPointsType GetSpawnPointsType()
	{
		return SpawnPoints.SpawnPointsType.TestModeEnemy;
	}

	public override bool GetIsRandomized()
	{
		return false;
	}

	protected override void OnFreeRespawnPoint(int playerId, PositionSyncData position)
	{
		networkEventManager.DispatchIntEvent(NetworkEvent.FreeRespawnPoint, playerId, position);
	}
}
