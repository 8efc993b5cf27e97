using System;
using System.Collections.Generic;
using SocialServiceLayer;
using Svelto.DataStructures;

/// <summary>
/// What is known of the session that the player is in: the server, the map and game mode, the
/// players with their flags and clans, and the teams. The room list handler fills it as a game
/// starts, and the requests that answer with session data read it from here.
/// </summary>
internal static class CubeDataStore
{
	public static string ServerAddress;
	public static int? ServerPort;
	public static string MapName;
	public static GameModeKey? GameMode;
	public static bool IsRanked;
	public static bool IsCustomGame;
	public static DateTime SessionStartTime;
	public static NetworkConfig CurrentNetworkConfig;

	public static ReadOnlyDictionary<string, PlayerRecord> Players;
	public static ReadOnlyDictionary<string, FlagCountMessage> FlagCounts;

	/// <summary>
	/// Every team in the session, and the local player's among them.
	/// </summary>
	public static HashSet<int> Teams;
	public static int? LocalTeam;

	private static ReadOnlyDictionary<string, ClanInfo> _clans;

	/// <summary>
	/// The clan of each player that has one, keyed by player name.
	/// </summary>
	public static void SetClans(ReadOnlyDictionary<string, ClanInfo> clans)
	{
		_clans = clans;
	}

	public static ReadOnlyDictionary<string, ClanInfo> GetClans()
	{
		return _clans;
	}
}
