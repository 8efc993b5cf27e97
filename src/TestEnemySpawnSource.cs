/// <summary>
/// A spawn source of the test-enemy type whose points are taken in turn.
/// </summary>
internal sealed class TestEnemySpawnSource : SpawnPointsSource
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
