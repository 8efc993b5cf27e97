// The game's servers' stand-in: the lobby's operations (the battle queue, the quitter check) and the battles that it finds: those queued for a mode go together once the wait that it answered has passed, with bots on a team that no one queued for; the battle server hosts the match, and each player hears where it is.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using ExitGames.Client.Photon;
using UnityEngine.Networking;

namespace GameServer
{
	public sealed partial class Server
	{
		// The seconds that the queue waits for others, answered as the queue time, and the port of
		// the battle server.
		const int QueueSeconds = 1, BattlePort = 9000;

		// The client's LobbyEventCode numbers of the events sent here.
		const byte BattleFound = 3, EnterBattle = 5;

		// The maps of the client's list (WorldSwitchController's), which the battles take in turn.
		static readonly string[] Maps = { "#1458828058", "#1458771827", "#1458771807", "#1458771640", "#1458771621", "#1458771587" };

		// Those queued, by the mode that they queued for or, in a custom game, by its leader; each
		// with the name of the party that they queued with.
		readonly Dictionary<string, List<KeyValuePair<Account, string>>> queues = new Dictionary<string, List<KeyValuePair<Account, string>>>();
		int battles;

		void RegisterLobby()
		{
			// The lobby's answers carry key 0, which its requests check. Joining the queue answers
			// the wait in seconds; the quitter check answers that the player quit no battle.
			Service lobby = Service.Lobby;
			On(lobby, 0, call =>
			{
				bool ranked = call.Get<bool>(25), brawl = call.Get<bool>(26), custom = call.Get<bool>(27) && call.Account.CustomGame != null;
				// A custom game's battle is of its session's mode (GameModeType's names, in its order).
				int type = custom ? Array.IndexOf(new[] { "Normal", "SuddenDeath", "Pit", "TestMode", "PraticeMode", "TeamDeathmatch", "EditMode" }, call.Account.CustomGame.Properties["#1458756347"]) : call.Get<int>(1);
				string key = custom ? "custom " + call.Account.CustomGame.Leader : type + " " + ranked + " " + brawl;
				List<KeyValuePair<Account, string>> queue;
				if (!queues.TryGetValue(key, out queue))
				{
					queues[key] = queue = new List<KeyValuePair<Account, string>>();
					Task.Delay(QueueSeconds * 1000).ContinueWith(delay =>
					{
						lock (accounts)
							FindBattle(key, type, ranked, brawl, custom);
					});
				}
				// A custom game's battle takes every member of its session.
				foreach (Account player in custom ? call.Account.CustomGame.Members.ConvertAll(FindAccount) : new List<Account> { call.Account })
				{
					queue.RemoveAll(queued => queued.Key == player);
					queue.Add(new KeyValuePair<Account, string>(player, call.Name(2).Length > 0 ? call.Name(2) : player.Name));
				}
				return Params(0, 0, 13, QueueSeconds);
			});
			On(lobby, 2, call => None);
			On(lobby, 3, call => Params(0, 0, 19, false, 15, 0));
			On(lobby, 4, call => None);
		}

		/// <summary>
		/// The battle of those queued: each party on a team, the two teams in turn (a custom game's
		/// members all on its team A, the one team that its session holds here), and a bot on a team
		/// that no one is on. The battle server hosts it; each player hears that a battle is found,
		/// then the battle's server, map, mode and players.
		/// </summary>
		void FindBattle(string key, int type, bool ranked, bool brawl, bool custom)
		{
			List<KeyValuePair<Account, string>> queue = queues[key];
			queues.Remove(key);
			Dictionary<string, int> teams = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase), parties = new Dictionary<string, int>();
			List<Hashtable> players = new List<Hashtable>();
			List<string> bots = new List<string>();
			foreach (KeyValuePair<Account, string> queued in queue)
			{
				int team;
				if (!parties.TryGetValue(queued.Value, out team))
					parties[queued.Value] = team = custom ? 0 : parties.Count % 2;
				teams[queued.Key.Name] = team;
				players.Add(BattlePlayer(queued.Key.Name, queued.Key.Robot(queued.Key.SelectedRobot), team, false, queued.Key));
			}
			for (int team = 0; team < 2; team++)
				if (!teams.ContainsValue(team))
				{
					teams["Bot " + (team + 1)] = team;
					bots.Add("Bot " + (team + 1));
					players.Add(BattlePlayer("Bot " + (team + 1), Catalog.StartingRobot(0), team, true, null));
				}
			string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "localhost", map = Maps[battles++ % Maps.Length];
			Battle battle = NetworkServer.Current as Battle;
			if (battle != null)
				battle.Host(GameGuid(host, BattlePort, map), teams, EndBattle, bots);
			Dictionary<byte, object> enter = Params(6, host, 7, BattlePort, 8, map, 1, type, 25, ranked, 26, brawl, 27, custom, 5, players.ToArray(), 23, new Hashtable());
			foreach (KeyValuePair<Account, string> queued in queue)
			{
				Send(queued.Key, Service.Lobby, BattleFound, None);
				Send(queued.Key, Service.Lobby, EnterBattle, enter);
			}
		}

		/// <summary>
		/// The battle has ended for a player: its results wait on the account until they are seen.
		/// </summary>
		void EndBattle(string name)
		{
			Account account = FindAccount(name);
			if (account != null)
				account.NewBattleResult = true;
		}

		/// <summary>
		/// A player of the battle in the form that the client reads: name, robot, colours, party,
		/// team, whether a bot, weapon order, robot's name, rank, avatar, ratings, tier and clan.
		/// </summary>
		static Hashtable BattlePlayer(string name, Robot robot, int team, bool bot, Account account)
		{
			Hashtable player = Table("#1458747110", name, "#1458761700", name, "#1458761684", robot.Cubes, "#1458761666", robot.Colours,
				"#1458761522", account != null && account.Party != null ? account.Party.Leader : string.Empty, "#1458761504", team,
				"#1458761501", bot, "#1458761484", robot.WeaponOrder, "#1458761598", robot.Name, "#1458753295", 0,
				"#1458747091", account != null && account.CustomAvatar, "#1458746918", account != null ? account.AvatarId : 0,
				"#1458761580", 0.0, "#1458761555", 0.0, "#1458761403", 0);
			if (account != null && account.Clan != null)
				player["#1458752673"] = account.Clan;
			return player;
		}

		/// <summary>
		/// The game's GUID as the client makes it from the session (NetworkSessionInfo): the MD5 in
		/// hex of the server, port and map in the client's format, a hidden string that stands here
		/// as the client's lookup gives it.
		/// </summary>
		static string GameGuid(string host, int port, string map)
		{
			return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(string.Format("#1458743021", host, port, map)))).ToLowerInvariant();
		}
	}
}
