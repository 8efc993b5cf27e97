/// <summary>
/// A spawn source of the test-enemy type that always reports itself as disabled.
/// </summary>
internal sealed class TestEnemySpawnSource : SpawnPointsSource
{
    public override bool IsEnabled()
    {
        return false;
    }

    public override SpawnPoints.SpawnPointsType SpawnType()
    {
        return SpawnPoints.SpawnPointsType.TestModeEnemy;
    }
}
