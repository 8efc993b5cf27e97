internal interface SpawnPointProvider
{
    /// <summary>
    /// Both calls take a SpawnPointsType, so points are set and read by type.
    /// </summary>
    void SetSpawnPoints(SpawnPoints.SpawnPointsType type, SpawningPoint[] points);
    SpawningPoint GetSpawnPoint(SpawnPoints.SpawnPointsType type);

    /// <summary>
    /// A point of the type taken at random: the turn moves on a random number of points first.
    /// </summary>
    SpawningPoint GetRandomSpawnPoint(SpawnPoints.SpawnPointsType type)
    {
        for (int skip = RandomSkips.Next(0, 8); skip > 0; skip--)
        {
            GetSpawnPoint(type);
        }
        return GetSpawnPoint(type);
    }

    private static readonly System.Random RandomSkips = new System.Random();
}
