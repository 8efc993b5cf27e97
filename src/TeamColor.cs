/// <summary>
/// The colour of a target indicator: the local player's team's or the enemy's.
/// </summary>
public enum TeamColor
{
	Friendly,
	Enemy,
}
