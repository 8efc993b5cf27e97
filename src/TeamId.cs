/// <summary>
/// Whose side an object stands on, seen from the local player.
/// </summary>
public enum TeamId
{
	None,
	Neutral,
	MyTeam,
	EnemyTeam,

	Enemy = EnemyTeam,
	// In the test mode the subscriber's bots defend with the player, the others invade.
	Defender = MyTeam,
	Invader = EnemyTeam,
}
