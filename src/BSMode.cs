/// <summary>
/// Whether battle stats are shown or hidden, with an undefined third state.
/// </summary>
public enum BSMode
{
	ShowBattleStats = 0,
	HideBattleStats = 1,
	undefined = 2,
}
