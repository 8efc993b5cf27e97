internal interface SpawnPointProvider
{
    /// <summary>
    /// Both calls take a SpawnPointsType, so points are set and read by type.
    /// </summary>
    void SetSpawnPoints(SpawnPoints.SpawnPointsType type, SpawningPoint[] points);
    SpawningPoint GetSpawnPoint(SpawnPoints.SpawnPointsType type);

    SpawningPoint __n9a2019943e6f03613abed80c(SpawnPoints.SpawnPointsType type) => GetSpawnPoint(type);
}
