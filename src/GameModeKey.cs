/// <summary>
/// What kind of game a session is: its game mode type and whether it is ranked, a brawl or a
/// custom game.
/// </summary>
internal struct GameModeKey
{
	public readonly GameModeType type;

	public readonly bool IsRanked;

	public readonly bool IsBrawl;

	public readonly bool IsCustomGame;

	public GameModeKey(GameModeType type, bool isRanked, bool isBrawl, bool isCustomGame)
	{
		this.type = type;
		IsRanked = isRanked;
		IsBrawl = isBrawl;
		IsCustomGame = isCustomGame;
	}
}
