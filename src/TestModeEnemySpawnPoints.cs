/// <summary>
/// Spawn point source for test-mode enemies that reports its spawn points as not randomized.
/// </summary>
internal sealed class TestModeEnemySpawnPoints : SpawnPointsSource
{
	public override bool GetIsRandomized()
	{
		return false;
	}

	public override SpawnPoints.SpawnPointsType GetSpawnPointsType()
	{
		return SpawnPoints.SpawnPointsType.TestModeEnemy;
	}
}
