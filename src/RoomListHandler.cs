/*
 * Decodes the EnterBattle lobby event into session data. That covers the server endpoint, the map,
 * the game mode key, the network config and one record per player, plus flag counts, clan names,
 * the set of teams and platoon groups. The results are written into the static CubeDataStore and
 * then sent to subscribers as a SessionEvent. Parameters are read by fixed byte keys and
 * per-player hashtable keys with hard casts, so a missing key or a value of another type throws.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using LobbyServiceLayer.Photon;
using SocialServiceLayer;
using Svelto.DataStructures;

internal sealed class RoomListHandler : LobbyEventHandlerBase<SessionEvent>, IRoomListHandler, IDataReceiver<SessionEvent>, IEventSource
{
	public override LobbyEventCode GetEventCode()
	{
		return LobbyEventCode.EnterBattle;
	}

	protected override void HandleEvent(ExitGames.Client.Photon.EventData a)
	{
		Dictionary<byte, object> parameters = a.Parameters;
		string serverAddress = (string)parameters[6];
		int serverPort = (int)parameters[7];
		string mapName = (string)parameters[8];
		GameModeType gameModeType = (GameModeType)parameters[1];
		bool firstModeOption = (bool)parameters[25];
		bool secondModeOption = (bool)parameters[26];
		bool thirdModeOption = (bool)parameters[27];
		Hashtable[] players = (Hashtable[])parameters[5];
		Dictionary<string, PlayerRecord> playerRecords = new Dictionary<string, PlayerRecord>(players.Length);
		// The team set is replaced on each event, so teams from an earlier session do not carry
		// over.
		CubeDataStore.Teams = new HashSet<int>();
		Dictionary<string, FlagCountMessage> flagCounts = new Dictionary<string, FlagCountMessage>();
		Dictionary<string, ClanInfo> clans = new Dictionary<string, ClanInfo>();
		Dictionary<string, List<string>> platoons = new Dictionary<string, List<string>>();
		for (int i = 0; i < players.Length; i++)
		{
			Hashtable player = players[i];
			string userName = player[StringLookup.Lookup(1458747110)].ToString();
			string displayName = player[StringLookup.Lookup(1458761700)].ToString();
			byte[] machineData = (byte[])player[StringLookup.Lookup(1458761684)];
			byte[] extraData = (byte[])player[StringLookup.Lookup(1458761666)];
			string platoonId = player[StringLookup.Lookup(1458761522)].ToString();
			int team = Convert.ToInt32(player[StringLookup.Lookup(1458761504)]);
			bool isFlagged = Convert.ToBoolean(player[StringLookup.Lookup(1458761501)]);
			int[] orderKeys = (int[])player[StringLookup.Lookup(1458761484)];
			string robotName = player[StringLookup.Lookup(1458761598)].ToString();
			int rank = Convert.ToInt32(player[StringLookup.Lookup(1458753295)]);
			bool usesDefault = (bool)player[StringLookup.Lookup(1458747091)];
			// The count is read only when the default is not used; otherwise it is 0.
			int count = ((!usesDefault) ? ((int)player[StringLookup.Lookup(1458746918)]) : 0);
			double firstRating = (double)player[StringLookup.Lookup(1458761580)];
			double secondRating = (double)player[StringLookup.Lookup(1458761555)];
			int tierIndex = (int)player[StringLookup.Lookup(1458761403)];
			FlagCountMessage flagCount = new FlagCountMessage(usesDefault, count);
			// Dictionary.Add throws on a repeated user name, so each player name can appear only
			// once in the event.
			flagCounts.Add(userName, flagCount);
			string clanName = null;
			if (player.ContainsKey(StringLookup.Lookup(1458752673)))
			{
				clanName = (string)player[StringLookup.Lookup(1458752673)];
				if (!clans.ContainsKey(userName))
				{
					// Only the clan name comes from the event; the other fields are fixed values.
					clans.Add(userName, new ClanInfo(clanName, string.Empty, ClanType.Closed, 1));
				}
			}
			// A player joins the group for their platoon id only if the id is non-empty and
			// differs from their own name, ignoring case. A player whose id is their own name
			// joins no group and gets no platoon index here.
			if (!string.IsNullOrEmpty(platoonId) && string.Compare(userName, platoonId, StringComparison.OrdinalIgnoreCase) != 0)
			{
				if (!platoons.ContainsKey(platoonId))
				{
					platoons.Add(platoonId, new List<string>());
				}
				platoons[platoonId].Add(userName);
			}
			playerRecords.Add(userName, new PlayerRecord(userName, displayName, machineData, (uint)team, isFlagged, robotName, rank, tierIndex, flagCount, clanName, false, secondRating, firstRating, orderKeys, extraData));
			if (!CubeDataStore.Teams.Contains(team))
			{
				CubeDataStore.Teams.Add(team);
			}
			// The match ignores case by upper-casing both names. If no player matches, LocalTeam
			// keeps its previous value.
			if (userName.ToUpper() == Authentication.User.Instance().Username.ToUpper())
			{
				CubeDataStore.LocalTeam = team;
			}
		}
		// Groups are keyed by their alphabetically first member so the indices are stable. For
		// example, groups {bob, amy} and {cat} get keys amy and cat, so amy and bob get index 0
		// and cat gets 1.
		SortedList<string, List<string>> sortedList = new SortedList<string, List<string>>();
		foreach (KeyValuePair<string, List<string>> item in platoons)
		{
			List<string> value = item.Value;
			value.Sort();
			sortedList.Add(value[0], value);
		}
		int platoonIndex = 0;
		foreach (KeyValuePair<string, List<string>> item2 in sortedList)
		{
			List<string> value2 = item2.Value;
			foreach (string item3 in value2)
			{
				playerRecords[item3].SetState(platoonIndex);
			}
			platoonIndex++;
		}
		// The timestamp is stored first, so the store and the SessionInfo carry the same value.
		CubeDataStore.SessionStartTime = DateTime.UtcNow;
		Hashtable configTable = (Hashtable)parameters[23];
		NetworkConfig networkConfig = new NetworkConfig(configTable);
		CubeDataStore.CurrentNetworkConfig = networkConfig;
		GameModeKey gameModeKey = new GameModeKey(gameModeType, firstModeOption, secondModeOption, thirdModeOption);
		SessionInfo sessionInfo = new SessionInfo(serverAddress, serverPort, mapName, gameModeKey, CubeDataStore.SessionStartTime, networkConfig, null);
		CubeDataStore.ServerAddress = serverAddress;
		CubeDataStore.ServerPort = serverPort;
		CubeDataStore.MapName = mapName;
		CubeDataStore.GameMode = gameModeKey;
		CubeDataStore.Players = new ReadOnlyDictionary<string, PlayerRecord>(playerRecords);
		CubeDataStore.FlagCounts = new ReadOnlyDictionary<string, FlagCountMessage>(flagCounts);
		CubeDataStore.SetClans(new ReadOnlyDictionary<string, ClanInfo>(clans));
		// Clans are passed as read back from the store after SetClans.
		SessionEvent sessionEvent = new SessionEvent(new ReadOnlyDictionary<string, PlayerRecord>(playerRecords), sessionInfo, CubeDataStore.FlagCounts, CubeDataStore.GetClans());
		Dispatch(sessionEvent);
	}
}
