internal interface SpawnPointProvider
{
    /// <summary>
    /// Both calls take a SpawnPointsType, so points are set and read by type.
    /// </summary>
    void SetSpawnPoints(SpawnPoints.SpawnPointsType type, SpawningPoint[] points);
    SpawningPoint GetSpawnPoint(SpawnPoints.SpawnPointsType type);
}
