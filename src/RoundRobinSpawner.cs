using Simulation.Hardware.Weapons;
/// <summary>
/// Hands out test-mode enemy spawn points in turn and wraps after the last one. Points of any other
/// type are ignored.
/// </summary>
internal sealed class RoundRobinSpawner:SpawnPointProvider
{
	public RoundRobinSpawner()
	{
	}
	public void SetSpawnPoints(SpawnPoints.SpawnPointsType type,SpawningPoint[] points)
	{
		if(type==SpawnPoints.SpawnPointsType.TestModeEnemy)
		{
			this.spawnPoints=points;
		}
	}
	/// <summary>
	/// The type argument is ignored. Before SetSpawnPoints the array is null, and an empty array gives a
	/// modulo by zero.
	/// </summary>
	public SpawningPoint GetSpawnPoint(SpawnPoints.SpawnPointsType type)
	{
		var result=this.spawnPoints[this.nextIndex];
		this.nextIndex=(this.nextIndex+1)%this.spawnPoints.Length;
		return result;
	}
	private SpawningPoint[] spawnPoints;
	private int nextIndex;
}
