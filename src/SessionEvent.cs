using SocialServiceLayer;
using Svelto.DataStructures;

/// <summary>
/// A battle that the matchmaking found: the server and the mode to join, and the players, their
/// flags and their clans.
/// </summary>
internal sealed class SessionEvent
{
	public readonly ReadOnlyDictionary<string, PlayerRecord> Catalog;
	public readonly SessionInfo BattleParameters;
	public readonly ReadOnlyDictionary<string, FlagCountMessage> FlagCounts;
	public readonly ReadOnlyDictionary<string, ClanInfo> Clans;

	public SessionEvent(ReadOnlyDictionary<string, PlayerRecord> players, SessionInfo battleParameters, ReadOnlyDictionary<string, FlagCountMessage> flagCounts, ReadOnlyDictionary<string, ClanInfo> clans)
	{
		Catalog = players;
		BattleParameters = battleParameters;
		FlagCounts = flagCounts;
		Clans = clans;
	}
}
