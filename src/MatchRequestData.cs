/// <summary>
/// What a queue request for a battle sends: the party, the garage slot, the game mode, the
/// player's level, whether the player owns the party, and the brawl's version.
/// </summary>
internal sealed class MatchRequestData
{
	public readonly RosterList hhj;
	public readonly int hhk;
	public readonly GameModeKey hhl;
	public readonly int hhm;
	public readonly bool hhn;
	public readonly int hho;

	public MatchRequestData(RosterList roster, int slot, GameModeKey modeKey, int level, bool ownsParty, int brawlVersion)
	{
		hhj = roster;
		hhk = slot;
		hhl = modeKey;
		hhm = level;
		hhn = ownsParty;
		hho = brawlVersion;
	}
}
