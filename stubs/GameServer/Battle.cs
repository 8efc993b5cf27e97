// The game's servers' stand-in: the battle server that the engine's NetworkClient reaches in the multiplayer modes, playing a hosted match with the clients that connect to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Networking;

namespace GameServer
{
	/// <summary>
	/// A match that the lobby has hosted: it checks the game's GUID that each client sends, keeps
	/// its players (name, team, loading progress, machine), hands each one a free spawn point of its
	/// team once it has loaded and starts the game for it, tells it of the machines, the cubes that shots damage, the selected
	/// items and the team's pings of the others and of the bots' machines, runs each team's
	/// surrender vote, and ends the game when a team has no player left.
	/// </summary>
	public sealed class Battle : NetworkServer
	{
		// The game's messages, and the network events that they carry, as the client numbers them.
		const short GameMessage = 49;
		const ushort ConnectedToGameServer = 9, RequestRespawnPoint = 14, DamageCube = 31, DestroyCube = 34, FreeSpawnPoint = 15, RequestCapturePoints = 17, RegisterCapturePoints = 20, MapPingEvent = 79, FreeRespawnPoint = 22, RegisterNewMachine = 23, MachineDestroyed = 25, CurrentGameTime = 37,
			GameWon = 39, GameLost = 40, TimeToGameStart = 45, SetRespawnWaitingTime = 46, MachineDestroyedConfirmed = 127, ValidateGameGuid = 93, GameGuidValidated = 94, WeaponSelect = 116,
			BroadcastWeaponSelect = 117, ClientDisconnecting = 124,
			BroadcastLoadingProgress = 129, RequestLoadingProgressAllUsers = 130, LoadingComplete = 131, RegisterPlayerName = 133,
			CapturePointProgress = 137, CapturePointNotification = 138,
			RequestTeamBaseModel = 16, RequestEqualizerModel = 18, TeamBase = 19, RegisterEqualizer = 21, EqualizerNotification = 136,
			GameWonBaseDestroyed = 41, GameLostBaseDestroyed = 42, InitialiseGameStats = 77, UpdateGameStats = 78,
			TeamBaseState = 47,
			SurrenderRequest = 80, SurrenderVoteStarted = 83, SurrenderVoteCast = 84, CurrentSurrenderVotes = 85, SurrenderDeclined = 87, SetSurrenderTimes = 88;
		// A nano beam's heal of an ally's cubes, and what every player hears of it.
		const ushort HealAlly = 119, HealAllyResponse = 120;
		// A player's taunt (its id, name, place and rotation), which the others hear as it is.
		const ushort Taunt = 143;
		// The match's surrender times as the client takes them: the seconds that the player who asked
		// waits after a vote that failed, that the others wait, that a vote lasts, and from the game's
		// start (none here).
		static readonly int[] SurrenderTimes = { 300, 30, 20, 0 };
		// A module's events (and a weapon's lock-on, 98) that the battle server tells the others, each with what they hear.
		static readonly Dictionary<ushort, ushort> ModuleEvents = new Dictionary<ushort, ushort> { { 104, 105 }, { 106, 107 }, { 128, 128 }, { 140, 141 }, { 100, 101 }, { 108, 109 }, { 98, 99 }, { 112, 113 }, { 114, 115 } };
		// The in-game stats that the match keeps for each player, as the client numbers them.
		const byte KillStat = 4, ScoreStat = 11;
		// The capture point events that the capture sends, as the client numbers them.
		const byte CaptureStarted = 5, Captured = 8;

		sealed class Player
		{
			public NetworkServerConnection Connection;
			public int Id, Team = -1;
			public string Name;
			public byte[] Progress, Machine;
			public bool Ended, Dead;
		}

		readonly List<Player> players = new List<Player>();
		readonly Dictionary<uint, List<byte[]>> chunks = new Dictionary<uint, List<byte[]>>();
		readonly List<byte[]> bots = new List<byte[]>();
		// Each team's surrender vote while it runs: who asked and when (the game's time), and the
		// names of those who have voted with their votes.
		readonly Dictionary<int, KeyValuePair<byte[], List<KeyValuePair<string, bool>>>> votes = new Dictionary<int, KeyValuePair<byte[], List<KeyValuePair<string, bool>>>>();
		Dictionary<string, int> teams = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		string gameGuid;
		Action<string> ended;
		int nextId;
		bool over, baseDestroyed;
		// The game's time, from the first player's loading.
		readonly System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch();
		readonly Dictionary<int, uint> kills = new Dictionary<int, uint>();

		/// <summary>
		/// The match that the clients join: its game GUID, each player's team by name, what
		/// hears the name of each player for whom the match has ended, and the bots among them,
		/// which this server runs: each has its id, after those of the players who join, and its
		/// machine at its team's last spawn point.
		/// </summary>
		public void Host(string gameGuid, IDictionary<string, int> teams, Action<string> ended = null, IEnumerable<string> bots = null)
		{
			this.gameGuid = gameGuid;
			this.ended = ended;
			this.teams = new Dictionary<string, int>(teams, StringComparer.OrdinalIgnoreCase);
			over = baseDestroyed = false;
			Array.Clear(baseCharged, 0, 2);
			nextId = 0;
			votes.Clear();
			clock.Reset();
			kills.Clear();
			this.bots.Clear();
			List<string> names = new List<string>(bots ?? new string[0]);
			for (int bot = 0; bot < names.Count; bot++)
				this.bots.Add(BotMachine(teams.Count - names.Count + bot, teams[names[bot]], names[bot]));
		}

		/// <summary>
		/// A bot's machine as the client reads a new machine: its id, team and name, no score, the
		/// position packed as a spawn point's, no rotation and no velocity.
		/// </summary>
		static byte[] BotMachine(int id, int team, string name)
		{
			SpawnPoint(team, 3, out float x, out float y, out float z);
			return Machine(id, team, name, x, y, z);
		}

		/// <summary>
		/// A machine as the client reads a new machine, at the place given.
		/// </summary>
		static byte[] Machine(int id, int team, string name, float x, float y, float z)
		{
			MemoryStream machine = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(machine))
			{
				writer.Write(new[] { (byte)id, (byte)team });
				writer.Write(name.Length);
				writer.Write(System.Text.Encoding.ASCII.GetBytes(name));
				writer.Write(0);
				foreach (float value in new[] { x, y, z })
					writer.Write((short)Math.Round(value / 768.0 * short.MaxValue));
				writer.Write(new byte[12]);
			}
			return machine.ToArray();
		}

		/// <summary>
		/// Where a team's spawn point stands in every map: four in a row across the map, one row a
		/// team, 100 apart.
		/// </summary>
		public static void SpawnPoint(int team, int index, out float x, out float y, out float z)
		{
			x = index * 20f - 30f;
			y = 1f;
			z = team * 100f - 100f;
		}

		public override bool OnConnect(NetworkServerConnection connection)
		{
			Player player = new Player { Connection = connection, Id = nextId++ };
			connection.State = player;
			players.Add(player);
			Send(player, ConnectedToGameServer, new[] { (byte)player.Id });
			return true;
		}

		public override void OnDisconnect(NetworkServerConnection connection)
		{
			Leave((Player)connection.State);
		}

		public override void OnMessage(NetworkServerConnection connection, short msgType, byte[] message, int channelId)
		{
			if (msgType != GameMessage)
				return;
			Player player = (Player)connection.State;
			BinaryReader reader = new BinaryReader(new MemoryStream(message));
			ushort type = reader.ReadUInt16();
			uint id = reader.ReadUInt32();
			ushort index = reader.ReadUInt16(), total = reader.ReadUInt16();
			byte[] data = reader.ReadBytes(reader.ReadInt32());
			if (total > 1 && (data = Join(id, index, total, data)) == null)
				return;
			BinaryReader payload = new BinaryReader(new MemoryStream(data));
			switch (type)
			{
				case ValidateGameGuid:
					// The GUID, the player's name, the seconds since the game started, the address.
					bool valid = payload.ReadString() == gameGuid & Join(player, payload.ReadString());
					Send(player, GameGuidValidated, new[] { (byte)(valid ? 1 : 0) });
					break;
				case RegisterPlayerName:
					Join(player, System.Text.Encoding.ASCII.GetString(payload.ReadBytes(payload.ReadInt32())));
					break;
				case BroadcastLoadingProgress:
					player.Progress = data;
					foreach (Player other in players)
						Send(other, BroadcastLoadingProgress, data);
					break;
				case RequestLoadingProgressAllUsers:
					foreach (Player other in players)
						if (other.Progress != null)
							Send(player, BroadcastLoadingProgress, other.Progress);
					break;
				case LoadingComplete:
					if (!clock.IsRunning)
						clock.Start();
					Spawn(player);
					MemoryStream times = new MemoryStream();
					using (BinaryWriter writer = new BinaryWriter(times))
						foreach (int seconds in SurrenderTimes)
							writer.Write(seconds);
					Send(player, SetSurrenderTimes, times.ToArray());
					// The game starts for a player who has loaded: no time to wait, the game's clock at 0.
					Send(player, TimeToGameStart, BitConverter.GetBytes(0f));
					Send(player, CurrentGameTime, BitConverter.GetBytes(0f));
					Send(player, InitialiseGameStats, Stats());
					break;
				case RequestCapturePoints:
					Send(player, RegisterCapturePoints, CapturePoints());
					break;
				case RequestTeamBaseModel:
					Send(player, TeamBase, Bases());
					break;
				case RequestEqualizerModel:
					Send(player, RegisterEqualizer, Crystal());
					break;
				case RegisterNewMachine:
					player.Machine = data;
					foreach (Player other in players)
						if (other != player)
							Send(other, RegisterNewMachine, data);
					break;
				case MachineDestroyed:
					// The player's machine destroyed, with the id of the player who destroyed it (its
					// own for a self-destruct): every player hears it confirmed, unless the kill came
					// from here, and the player waits five seconds to respawn.
					if (!player.Dead)
						foreach (Player other in players)
							Send(other, MachineDestroyedConfirmed, new[] { (byte)player.Id, data[0] });
					player.Dead = true;
					Send(player, SetRespawnWaitingTime, new byte[] { (byte)player.Id, 5, 0 });
					break;
				case RequestRespawnPoint:
					player.Dead = false;
					Send(player, FreeRespawnPoint, Point(player));
					break;
				case DamageCube:
					// The cubes that the player's shot damaged (the target, each cube's damage), which
					// every player destroys or damages as told, the shooter's own client too.
					foreach (Player other in players)
						Send(other, DestroyCube, data);
					Console.WriteLine("> battle server hears event " + DamageCube + " of player " + player.Id + ", tells " + players.Count + " player(s) event " + DestroyCube);
					// The cubes damaged, a run a machine after the shot's item, place and direction: each
					// cube's cell, then its damage unless the shot destroyed it.
					for (int run = 0, at = 20; run < data[19]; run++)
					{
						int machine = data[at], count = BitConverter.ToUInt16(data, at + 1);
						at += 3;
						for (int cube = 0; cube < count; cube++, at += data[at + 3] != 0 ? 4 : 8)
							Console.WriteLine("> battle server hears player " + player.Id + " damage the cube (" + data[at] + ", " + data[at + 1] + ", " + data[at + 2] + ") of machine " + machine + (data[at + 3] != 0 ? ", destroyed" : " by " + BitConverter.ToInt32(data, at + 4)));
					}
					break;
				case HealAlly:
					// The cubes that the player's nano beam heals on an ally's machine (its id first,
					// each cube's cell and heal after the shot's place and time), which every player
					// heals as told, the healer's own client too.
					foreach (Player other in players)
						Send(other, HealAllyResponse, data);
					for (int cube = 25; cube + 6 <= data.Length; cube += 6)
						Console.WriteLine("> battle server hears player " + player.Id + " heal the cube (" + data[cube] + ", " + data[cube + 1] + ", " + data[cube + 2] + ") of machine " + data[0] + " by " + BitConverter.ToUInt16(data, cube + 3));
					break;
				case WeaponSelect:
					// The player's selected item (its id, category and size), told to the others.
					foreach (Player other in players)
						if (other != player)
							Send(other, BroadcastWeaponSelect, data);
					break;
				case MapPingEvent:
					// A ping on the map, told to the player's team.
					Tell(player, MapPingEvent, MapPingEvent, data, true);
					break;
				case ClientDisconnecting:
					Leave(player);
					break;
				case SurrenderRequest:
					// The player's id and the game's time.
					Surrender(player.Team, player.Name, data);
					break;
				case SurrenderVoteCast:
					Vote(player.Team, player.Name, data[0] != 0, CurrentSurrenderVotes);
					break;
				case Taunt:
					// Its place follows the player's id and name.
					payload.ReadInt32();
					payload.ReadString();
					Console.WriteLine("> battle server hears player " + player.Id + " taunt at (" + string.Join(", ", new[] { payload.ReadSingle(), payload.ReadSingle(), payload.ReadSingle() }.Select(value => value.ToString("F1", System.Globalization.CultureInfo.InvariantCulture))) + ")");
					Tell(player, Taunt, Taunt, data, false);
					break;
				case ushort module when ModuleEvents.ContainsKey(module):
					Tell(player, module, ModuleEvents[module], data, false);
					break;
			}
		}

		/// <summary>
		/// A free spawn point of the player's team, which the client spawns its machine at, with
		/// the player's id; then the machines of those already in the match, and of the bots.
		/// </summary>
		void Spawn(Player player)
		{
			Send(player, FreeSpawnPoint, Point(player));
			foreach (Player other in players)
				if (other != player && other.Machine != null)
					Send(player, RegisterNewMachine, other.Machine);
			foreach (byte[] bot in bots)
				Send(player, RegisterNewMachine, bot);
		}

		/// <summary>
		/// A free spawn point of the player's team: the position packed with a range of 768 each
		/// side, no rotation, the player's id.
		/// </summary>
		byte[] Point(Player player)
		{
			int taken = players.FindAll(other => other.Team == player.Team && other.Machine != null && other != player).Count;
			SpawnPoint(Math.Max(player.Team, 0), taken % 4, out float x, out float y, out float z);
			MemoryStream point = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(point))
			{
				foreach (float value in new[] { x, y, z })
					writer.Write((short)Math.Round(value / 768.0 * short.MaxValue));
				writer.Write(new byte[6]);
				writer.Write((byte)player.Id);
			}
			return point.ToArray();
		}

		/// <summary>
		/// The machine of a player of the match who has no client here (a custom game's member who
		/// never joined), with the id given, at the place given on the ground, as every player hears
		/// of a new machine.
		/// </summary>
		public void Spawn(string name, int id, float x, float z)
		{
			foreach (Player other in players)
				Send(other, RegisterNewMachine, Machine(id, teams[name], name, x, 1f, z));
		}

		/// <summary>
		/// A taunt of the player of the name and id given at the place given, unturned, as every
		/// player hears it from the others.
		/// </summary>
		public void TauntOf(string name, int id, float x, float y, float z)
		{
			MemoryStream taunt = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(taunt))
			{
				writer.Write(id);
				writer.Write(name);
				foreach (float value in new[] { x, y, z, 0f, 0f, 0f, 1f })
					writer.Write(value);
			}
			foreach (Player other in players)
				Send(other, Taunt, taunt.ToArray());
		}

		/// <summary>
		/// A laser's shot of the player of the id given that deals the amount given to the cube of
		/// the cell given on the machine given, as every player hears it.
		/// </summary>
		public void Damage(int shooter, int machine, byte x, byte y, byte z, int amount)
		{
			MemoryStream shot = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(shot))
			{
				// The shooter, the laser's category and size, no level, a player's machine as the
				// target, no place or direction; one run of one cube on the machine, its amount, no
				// charge.
				writer.Write((byte)shooter);
				writer.Write((short)100);
				writer.Write((short)200);
				writer.Write(new byte[14]);
				writer.Write(new byte[] { 1, (byte)machine });
				writer.Write((ushort)1);
				writer.Write(new byte[] { x, y, z, 0 });
				writer.Write(amount);
				writer.Write(0f);
			}
			foreach (Player other in players)
				Send(other, DestroyCube, shot.ToArray());
		}

		/// <summary>
		/// The capture of a capture point by a team, as when that team's players have held it: each
		/// player hears the capture start, its progress full, and the point captured by the team
		/// from no one (-1).
		/// </summary>
		public void Capture(int index, int team)
		{
			foreach (Player other in players)
			{
				Send(other, CapturePointNotification, new byte[] { CaptureStarted, (byte)index, 0xFF, (byte)team });
				// The progress and its scale, each 4 packed in a byte over -4 to 4.
				Send(other, CapturePointProgress, new byte[] { (byte)index, 255, 255 });
				Send(other, CapturePointNotification, new byte[] { Captured, (byte)index, 0xFF, (byte)team });
			}
		}

		/// <summary>
		/// What happens to the equalizer crystal, as every player hears it: the event's kind (as
		/// the client numbers them: 6 a team leads and the crystal rises for it, 23 its countdown
		/// starts, 18 it is captured, 8 the match ends and it sinks), the team and a figure (the
		/// countdown's seconds).
		/// </summary>
		public void Equalizer(byte kind, short team, short figure)
		{
			MemoryStream state = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(state))
			{
				writer.Write(kind);
				writer.Write(team);
				writer.Write(figure);
			}
			foreach (Player other in players)
				Send(other, EqualizerNotification, state.ToArray());
		}

		/// <summary>
		/// The player of the id given killed by the one of the other id, as when the killer's shots
		/// have destroyed the machine: every player hears it confirmed, the machine's player first.
		/// </summary>
		public void Kill(int victim, int killer)
		{
			foreach (Player other in players)
			{
				if (other.Id == victim)
					other.Dead = true;
				Send(other, MachineDestroyedConfirmed, new[] { (byte)victim, (byte)killer });
			}
			kills.TryGetValue(killer, out uint count);
			kills[killer] = ++count;
			// The killer's kills, and its score (a point a kill), with no bonus.
			MemoryStream stat = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stat))
			{
				writer.Write(new[] { (byte)killer, KillStat });
				writer.Write(count);
				writer.Write(count);
				writer.Write(0u);
			}
			foreach (Player other in players)
				Send(other, UpdateGameStats, stat.ToArray());
		}

		/// <summary>
		/// Every participant's stats (the players' and the bots', by id): a group each, with its
		/// kills and its score.
		/// </summary>
		byte[] Stats()
		{
			MemoryStream stats = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stats))
			{
				writer.Write((byte)teams.Count);
				for (int id = 0; id < teams.Count; id++)
				{
					kills.TryGetValue(id, out uint count);
					writer.Write(new byte[] { (byte)id, 2, KillStat });
					writer.Write(count);
					writer.Write(ScoreStat);
					writer.Write(count);
				}
			}
			return stats.ToArray();
		}

		/// <summary>
		/// The team's surrender vote, asked by the member of that name (with their id and the game's
		/// time), starts with their yes, unless one runs.
		/// </summary>
		void Surrender(int team, string name, byte[] request)
		{
			if (team < 0 || votes.ContainsKey(team))
				return;
			votes[team] = new KeyValuePair<byte[], List<KeyValuePair<string, bool>>>(request, new List<KeyValuePair<string, bool>>());
			Vote(team, name, true, SurrenderVoteStarted);
		}

		/// <summary>
		/// The surrender asked by the team's member of that name, as one whom this server doesn't hear
		/// from asks it: no player's id, the time since the first player loaded.
		/// </summary>
		public void Surrender(string name)
		{
			if (teams.TryGetValue(name, out int team))
				Surrender(team, name, new[] { (byte)0xFF }.Concat(BitConverter.GetBytes((float)clock.Elapsed.TotalSeconds)).ToArray());
		}

		/// <summary>
		/// The vote of the team's member of that name, as one whom this server doesn't hear from (a
		/// bot, or a player who isn't connected) casts it.
		/// </summary>
		public void Vote(string name, bool yes)
		{
			if (teams.TryGetValue(name, out int team))
				Vote(team, name, yes, CurrentSurrenderVotes);
		}

		/// <summary>
		/// A vote in the team's surrender vote, once a member: the team's players hear the votes so
		/// far, with the team's size (all its members, bots too). Once all have voted, a vote of more
		/// than half of the team ends the match with the other team the winner; else the team hears
		/// that it failed, with who asked and when.
		/// </summary>
		void Vote(int team, string name, bool yes, ushort type)
		{
			if (!votes.TryGetValue(team, out KeyValuePair<byte[], List<KeyValuePair<string, bool>>> vote) || vote.Value.Exists(cast => cast.Key == name))
				return;
			vote.Value.Add(new KeyValuePair<string, bool>(name, yes));
			int size = 0;
			foreach (int member in teams.Values)
				if (member == team)
					size++;
			MemoryStream flags = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(flags))
			{
				writer.Write(size);
				writer.Write(vote.Value.Count);
				foreach (KeyValuePair<string, bool> cast in vote.Value)
					writer.Write(cast.Value);
			}
			List<Player> members = players.FindAll(other => other.Team == team);
			foreach (Player other in members)
				Send(other, type, flags.ToArray());
			if (vote.Value.Count < size)
				return;
			votes.Remove(team);
			if (vote.Value.FindAll(cast => cast.Value).Count * 2 > size)
				End(1 - team);
			else
			{
				// Who asked (a byte widened to the record's int) and the game's time of the request.
				byte[] declined = new byte[8];
				declined[0] = vote.Key[0];
				Array.Copy(vote.Key, 1, declined, 4, 4);
				foreach (Player other in members)
					Send(other, SurrenderDeclined, declined);
			}
		}

		/// <summary>
		/// The map's three capture points, in a row across its middle between the teams' spawn
		/// points, 40 apart, each packed as the spawn point's position with no rotation, and held by
		/// no team (-1).
		/// </summary>
		static byte[] CapturePoints()
		{
			MemoryStream points = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(points))
			{
				writer.Write((byte)3);
				for (int index = 0; index < 3; index++)
				{
					foreach (float value in new[] { index * 40f - 40f, 1f, -50f })
						writer.Write((short)Math.Round(value / 768.0 * short.MaxValue));
					writer.Write(new byte[6]);
					writer.Write(-1);
				}
			}
			return points.ToArray();
		}

		/// <summary>
		/// The teams' bases, each 30 behind its row of spawn points and facing the other, and what
		/// each of their cubes counts for in a base's charge (1000): that figure, the team count, each
		/// team's position and rotation.
		/// </summary>
		static byte[] Bases()
		{
			MemoryStream bases = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(bases))
			{
				writer.Write(BaseChargeCube);
				writer.Write((byte)2);
				foreach (float value in new[] { 0f, 0f, -130f, 0f, 0f, 0f, 1f, 0f, 0f, 30f, 0f, 1f, 0f, 0f })
					writer.Write(value);
			}
			return bases.ToArray();
		}

		/// <summary>
		/// The equalizer crystal, between the middle capture point and team 1's spawn points, packed
		/// as a spawn point's position with no rotation, and its cubes' health (1000).
		/// </summary>
		static byte[] Crystal()
		{
			MemoryStream crystal = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(crystal))
			{
				foreach (float value in new[] { 0f, 1f, -25f })
					writer.Write((short)Math.Round(value / 768.0 * short.MaxValue));
				writer.Write(new byte[6]);
				writer.Write(1000);
			}
			return crystal.ToArray();
		}

		/// <summary>
		/// A player who leaves is gone from the match, which has ended for them; when their team has
		/// no one left, the teams still in it have won and the others lost. (EndGame, which the
		/// client reads as a draw, is not sent.)
		/// </summary>
		void Leave(Player player)
		{
			if (!players.Remove(player))
				return;
			End(player);
			if (!players.Exists(other => other.Team == player.Team))
				foreach (Player other in players)
					if (other.Team != player.Team)
						End(other.Team);
		}

		/// <summary>
		/// The game's end with the team given as its winner, as when its time runs out with that team
		/// ahead: that team's players have won and the others lost, and the match has ended for all.
		/// </summary>
		public void End(int winner)
		{
			if (over)
				return;
			over = true;
			foreach (Player other in players)
			{
				Send(other, other.Team == winner ? (baseDestroyed ? GameWonBaseDestroyed : GameWon) : (baseDestroyed ? GameLostBaseDestroyed : GameLost), new[] { (byte)Math.Max(winner, 0) });
				End(other);
			}
		}

		/// <summary>
		/// The charge of the team's base (0 to 4), as every player hears it: the team, and the charge
		/// and a second figure (none) each packed in a byte over -4 to 4.
		/// </summary>
		public void BaseState(int team, float charge)
		{
			foreach (Player other in players)
				Send(other, TeamBaseState, new[] { (byte)team, (byte)Math.Round((charge / 4.0 + 1.0) * 127.5), (byte)128 });
		}

		// A team base's heal (the client's HealSelfResponse), what each of its four charge cubes
		// counts for in its charge, and how many of each base's are charged.
		const ushort HealSelfResponse = 82;
		const int BaseChargeCube = 1000;
		readonly int[] baseCharged = new int[2];

		/// <summary>
		/// The team's base charged by one more of its cubes, from the ground up, as every player hears
		/// it: the heal of that cube on the base's machine (the team's id); nothing once all four are.
		/// </summary>
		public void ChargeBase(int team)
		{
			if (baseCharged[team] == 4)
				return;
			MemoryStream heal = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(heal))
			{
				// The machine, the healer's and the healed one's target type (a team base's, 2), one
				// cube: its cell and its heal.
				writer.Write(new byte[] { (byte)team, 2, 2 });
				writer.Write((ushort)1);
				writer.Write(new byte[] { 0, (byte)baseCharged[team]++, 0 });
				writer.Write(BaseChargeCube);
			}
			foreach (Player other in players)
				Send(other, HealSelfResponse, heal.ToArray());
		}

		/// <summary>
		/// The base of the team given destroyed, as when the other team has charged theirs and
		/// broken it: the game ends with the other team the winner.
		/// </summary>
		public void DestroyBase(int team)
		{
			baseDestroyed = true;
			End(1 - team);
		}

		void End(Player player)
		{
			if (player.Team >= 0 && !player.Ended && ended != null)
				ended(player.Name);
			player.Ended = true;
		}

		/// <summary>
		/// The player of that name takes their place in the match, with the team that the lobby gave
		/// them; false for a name that it did not.
		/// </summary>
		bool Join(Player player, string name)
		{
			player.Name = name;
			player.Team = teams.TryGetValue(name, out int team) ? team : -1;
			return player.Team >= 0;
		}

		byte[] Join(uint id, ushort index, ushort total, byte[] data)
		{
			if (!chunks.TryGetValue(id, out List<byte[]> parts))
				chunks[id] = parts = new List<byte[]>(new byte[total][]);
			parts[index] = data;
			if (parts.Exists(part => part == null))
				return null;
			chunks.Remove(id);
			MemoryStream joined = new MemoryStream();
			foreach (byte[] part in parts)
				joined.Write(part, 0, part.Length);
			return joined.ToArray();
		}

		/// <summary>
		/// A game message with the event and its data, unsplit: the event, message id 0, chunk 0 of
		/// 1, and the data with its count first.
		/// </summary>
		// An event of a player told to the others (of its team only, if asked), as the output shows.
		void Tell(Player player, ushort heard, ushort type, byte[] data, bool team)
		{
			int told = 0;
			foreach (Player other in players)
				if (other != player && (!team || other.Team == player.Team))
				{
					Send(other, type, data);
					told++;
				}
			Console.WriteLine("> battle server hears event " + heard + " of player " + player.Id + ", tells " + told + " player(s) event " + type);
		}

		static void Send(Player player, ushort type, byte[] data)
		{
			MemoryStream message = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(message))
			{
				writer.Write(type);
				writer.Write(0u);
				writer.Write((ushort)0);
				writer.Write((ushort)1);
				writer.Write(data.Length);
				writer.Write(data);
			}
			player.Connection.Send(GameMessage, message.ToArray());
		}
	}
}
