namespace SpawnPoints
{
	/// <summary>
	/// The sets of spawn points in a map: each team's start, and the enemies' of the test mode.
	/// </summary>
	public enum SpawnPointsType
	{
		Team0Start,
		Team1Start,
		TestModeEnemy,
	}
}
