/// <summary>
/// A statistic that a player scores in a battle.
/// </summary>
public enum RosterStat
{
	None,
	Kill,
	KillAssist,
	HealCubes,
	HealAssist,
	DestroyedCubes,
	DestroyedCubesInProtection,
	DestroyedCubesDefendingTheBase,
	Score
}
