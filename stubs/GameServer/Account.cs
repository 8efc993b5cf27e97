// The game's servers' stand-in: what it holds for each account that signs in, from what a new player starts with to what the account's requests change.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
	/// <summary>
	/// A robot in a garage slot, in the forms that the client reads: its cubes (a count, then per
	/// cube its type, x, y, z and orientation) and their colours (a count, then per cube its colour,
	/// x, y, z).
	/// </summary>
	public sealed class Robot
	{
		public uint Id;
		public string Name;
		public byte[] Cubes;
		public byte[] Colours;
		// The item keys of its weapons in the order of its five weapon slots, 0 an empty one.
		public int[] WeaponOrder = new int[5];
		public int ControlType;
		public bool[] ControlOptions = new bool[3];
		// The robot shop's robot that this one is a copy of, or 0 for one that the player built.
		public int ShopId;

		/// <summary>
		/// The number of cubes of each type that the robot is made of.
		/// </summary>
		public Dictionary<uint, uint> CubeCounts()
		{
			Dictionary<uint, uint> counts = new Dictionary<uint, uint>();
			using (BinaryReader reader = new BinaryReader(new MemoryStream(Cubes)))
			{
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					uint type = reader.ReadUInt32();
					reader.ReadBytes(4);
					uint had;
					counts.TryGetValue(type, out had);
					counts[type] = had + 1;
				}
			}
			return counts;
		}

		public uint CubeCount()
		{
			return BitConverter.ToUInt32(Cubes, 0);
		}

		/// <summary>
		/// Cubes placed at (x, y, z) with their type, and colour 0 for each.
		/// </summary>
		public static Robot Build(uint id, string name, params uint[] typeAndPosition)
		{
			MemoryStream cubes = new MemoryStream(), colours = new MemoryStream();
			BinaryWriter cubeWriter = new BinaryWriter(cubes), colourWriter = new BinaryWriter(colours);
			int count = typeAndPosition.Length / 4;
			cubeWriter.Write(count);
			colourWriter.Write(count);
			for (int i = 0; i < typeAndPosition.Length; i += 4)
			{
				cubeWriter.Write(typeAndPosition[i]);
				colourWriter.Write((byte)0);
				for (int axis = 1; axis <= 3; axis++)
				{
					cubeWriter.Write((byte)typeAndPosition[i + axis]);
					colourWriter.Write((byte)typeAndPosition[i + axis]);
				}
				cubeWriter.Write((byte)0);
			}
			return new Robot { Id = id, Name = name, Cubes = cubes.ToArray(), Colours = colours.ToArray() };
		}
	}

	public sealed class Account
	{
		public const long StartingCurrency = 10000;

		public readonly string Name;
		public readonly List<Robot> Garage = new List<Robot>();
		public uint SelectedRobot;
		public long Currency = StartingCurrency;
		// The cubes in the inventory, by type; those the robots are made of are counted too.
		public readonly Dictionary<uint, uint> Cubes = new Dictionary<uint, uint>();
		// The friend list: each name with the state of the invite between the two.
		public readonly Dictionary<string, FriendState> Friends = new Dictionary<string, FriendState>(StringComparer.OrdinalIgnoreCase);
		public string Clan;
		public readonly List<string> ClanInvites = new List<string>();
		public Party Party;
		public readonly List<Party> PartyInvites = new List<Party>();
		public readonly Dictionary<string, object> Settings = new Dictionary<string, object>();
		public bool ChatEnabled = true, ChatVisible = true;
		public int AvatarId;
		public bool CustomAvatar;
		public int TutorialStage;
		public bool[] TutorialFlags = new bool[3];
		// The crates held, by category: rusty, bronze, silver, gold, diamond, protonium.
		public readonly int[] Crates = new int[6];
		public CustomGame CustomGame, CustomGameInvite;
		// A battle has ended for the player whose results they have not yet seen.
		public bool NewBattleResult;
		public readonly HashSet<string> BlockedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		public readonly DateTime Created = DateTime.UtcNow;

		public Account(string name)
		{
			Name = name;
			foreach (KeyValuePair<uint, uint> cube in Catalog.StartingCubes)
				Cubes[cube.Key] = cube.Value;
			Garage.Add(Catalog.StartingRobot(0));
		}

		public Robot Robot(uint id)
		{
			Robot robot = Garage.Find(r => r.Id == id);
			if (robot == null)
				throw new Refusal(-1, "No robot in garage slot " + id);
			return robot;
		}

		/// <summary>
		/// The cubes of each type that no robot uses.
		/// </summary>
		public uint Unused(uint type)
		{
			uint owned, used = 0;
			Cubes.TryGetValue(type, out owned);
			foreach (Robot robot in Garage)
			{
				uint inRobot;
				if (robot.CubeCounts().TryGetValue(type, out inRobot))
					used += inRobot;
			}
			return owned > used ? owned - used : 0;
		}

		/// <summary>
		/// Takes a price from the balance, or refuses when the balance is short of it.
		/// </summary>
		public void Pay(long price)
		{
			if (price > Currency)
				throw new Refusal(Catalog.NotEnoughCurrency, "Not enough currency: " + Currency + " < " + price);
			Currency -= price;
		}
	}

	/// <summary>
	/// The state of a friend invite, as the client's FriendInviteStatus numbers it.
	/// </summary>
	public enum FriendState : byte
	{
		InviteSent,
		InvitePending,
		Accepted,
	}

	/// <summary>
	/// A party: its leader, its members and those invited.
	/// </summary>
	public sealed class Party
	{
		public string Id;
		public string Leader;
		public readonly List<string> Members = new List<string>();
		public readonly Dictionary<string, int> Status = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
	}

	/// <summary>
	/// A clan and its members with their ranks.
	/// </summary>
	public sealed class Clan
	{
		public string Name;
		public string Description;
		public int Type;
		public byte[] Avatar;
		public readonly Dictionary<string, int> Ranks = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		// Those invited, each with who invited them.
		public readonly Dictionary<string, string> Inviters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	}

	/// <summary>
	/// A custom game's session: its leader, members, those invited, their avatars and its settings,
	/// in the room form that the client reads.
	/// </summary>
	public sealed class CustomGame
	{
		public string Leader;
		public readonly List<string> Members = new List<string>();
		public readonly List<string> Invited = new List<string>();
		public readonly Dictionary<string, string> Properties = new Dictionary<string, string>();

		public ExitGames.Client.Photon.Hashtable ToTable(Func<string, Account> find)
		{
			ExitGames.Client.Photon.Hashtable members = new ExitGames.Client.Photon.Hashtable(), invited = new ExitGames.Client.Photon.Hashtable(),
				properties = new ExitGames.Client.Photon.Hashtable(), states = new ExitGames.Client.Photon.Hashtable(), avatars = new ExitGames.Client.Photon.Hashtable();
			// Those invited stand among the members, and the invited table tells them apart.
			List<string> all = new List<string>(Members);
			all.AddRange(Invited);
			for (int i = 0; i < all.Count; i++)
			{
				members[i] = all[i];
				states[all[i]] = 0;
				// Each one's avatar: a custom one or the number of a preset.
				avatars[all[i]] = Server.Table("#1458747091", find(all[i]).CustomAvatar, "#1458752202", find(all[i]).AvatarId);
			}
			for (int i = 0; i < Invited.Count; i++)
				invited[i] = Invited[i];
			foreach (KeyValuePair<string, string> property in Properties)
				properties[property.Key] = property.Value;
			return Server.Table("#1458752185", Leader, "#1458752450", Leader, "#1458752180", members, "#1458752162", invited,
				"#1458752144", new ExitGames.Client.Photon.Hashtable(), "#1458752133", properties, "#1458752240", avatars, "#1458752227", states);
		}
	}
}
