/*
 * Hands out spawn points for two teams in round-robin order, with a separate cursor for each team.
 * Team0Start maps to slot 0, and every other type reads slot 1. A team's points must be set before
 * it is asked for one.
 */
using RC.ECS;
using Simulation;
using Simulation.Hardware.Weapons;
using Svelto.IoC;

internal sealed class SpawnPointSelector : SpawnPointProvider
{
	public void SetSpawnPoints(SpawnPoints.SpawnPointsType type, SpawningPoint[] points)
	{
		if (type == SpawnPoints.SpawnPointsType.Team0Start)
		{
			this._spawnPoints[0] = points;
		}
		if (type == SpawnPoints.SpawnPointsType.Team1Start)
		{
			this._spawnPoints[1] = points;
		}
	}

	public SpawningPoint GetSpawnPoint(SpawnPoints.SpawnPointsType type)
	{
		int team;
		if (type == SpawnPoints.SpawnPointsType.Team0Start)
		{
			team = 0;
		}
		else
		{
			team = 1;
		}
		SpawningPoint result = this._spawnPoints[team][this._nextIndex[team]];
		// The cursor wraps with modulo. With three points, index 2 advances to (2+1)%3 = 0.
		this._nextIndex[team] = (this._nextIndex[team] + 1) % this._spawnPoints[team].Length;
		return result;
	}

	private SpawningPoint[][] _spawnPoints = new SpawningPoint[2][];

	private int[] _nextIndex = new int[2];
}
