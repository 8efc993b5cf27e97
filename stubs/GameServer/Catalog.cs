// The game's servers' stand-in: the game's data that its answers carry (the cube list, what a new player starts with, prices), in the forms that the client reads.
using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;

namespace GameServer
{
	public static class Catalog
	{
		// The return codes that the client tells apart: not enough currency, no free garage slot.
		public const short NotEnoughCurrency = 17, TooManySlots = 18;

		// The verdict of a robot's save that has more of a cube than the inventory holds.
		public const int InsufficientCubes = 1;

		public const int MaxGarageSlots = 10;
		public const long GarageSlotPrice = 1000;

		public const uint Block = 0x1, Wheel = 0x2, Laser = 0x3, Cloak = 0x4, Energy = 0x8, Radar = 0x9;

		// The cubes of the Normal mode's structures, which no player holds: a team base's core and
		// the equalizer crystal.
		public const uint TeamBase = 0x5, Equalizer = 0x6;

		// The movement parts other than wheels.
		public const uint Hover = 0x7, Track = 0x17, Ski = 0x19;
		public const uint Thruster = 0xC, Wing = 0xD;

		// The shield and teleport modules.
		public const uint Shield = 0x14, Teleport = 0x15;

		// The weapons other than the laser.
		public const uint Chaingun = 0x24;

		// Rotor blades and propellers.
		public const uint Rotor = 0x10, Propeller = 0x11;

		// The weapons other than the laser: plasma, rail, mortar and the multi-ray (ion).
		public const uint Plasma = 0x20, Rail = 0x21, Mortar = 0x22, MultiRay = 0x23;

		// The rocket launcher.
		public const uint Rocket = 0x26;
		// The nano beam, which heals an ally's cubes.
		public const uint Nano = 0x2A;
		// The EMP module, which drops a locator that stuns the machines around it.
		public const uint Emp = 0x16;

		// The legs: insect legs, mech legs and sprinter legs.
		public const uint InsectLeg = 0x1A, MechLeg = 0x1B, SprinterLeg = 0x1C;

		/// <summary>
		/// A cube type: its category and size as the client numbers them, its item type, CPU, health
		/// and price.
		/// </summary>
		sealed class CubeType
		{
			public uint Category, Size, Cpu, Price;
			public int Health;
			public string ItemType;
		}

		static readonly Dictionary<uint, CubeType> CubeTypes = new Dictionary<uint, CubeType>
		{
			{ Block, new CubeType { Cpu = 1, Health = 100, Price = 10, ItemType = "NotAFunctionalItem" } },
			{ Wheel, new CubeType { Category = 1, Cpu = 5, Health = 300, Price = 100, ItemType = "Movement" } },
			{ Laser, new CubeType { Category = 100, Size = 200, Cpu = 10, Health = 200, Price = 500, ItemType = "Weapon" } },
			{ Cloak, new CubeType { Category = 801, Size = 300, Cpu = 10, Health = 200, Price = 500, ItemType = "Module" } },
			{ Energy, new CubeType { Category = 900, Size = 300, Cpu = 10, Health = 200, Price = 500, ItemType = "Module" } },
			{ Radar, new CubeType { Category = 804, Size = 300, Cpu = 10, Health = 200, Price = 500, ItemType = "Module" } },
			{ TeamBase, new CubeType { Cpu = 1, Health = 1000, ItemType = "NotAFunctionalItem" } },
			{ Equalizer, new CubeType { Cpu = 1, Health = 1000, ItemType = "NotAFunctionalItem" } },
			{ Hover, new CubeType { Category = 2, Cpu = 5, Health = 300, Price = 100, ItemType = "Movement" } },
			{ Thruster, new CubeType { Category = 5, Cpu = 5, Health = 300, Price = 100, ItemType = "Movement" } },
			{ Wing, new CubeType { Category = 3, Cpu = 5, Health = 300, Price = 100, ItemType = "Movement" } },
			{ Shield, new CubeType { Category = 800, Size = 300, Cpu = 10, Health = 200, Price = 500, ItemType = "Module" } },
			{ Teleport, new CubeType { Category = 802, Size = 300, Cpu = 10, Health = 200, Price = 500, ItemType = "Module" } },
			{ Chaingun, new CubeType { Category = 750, Size = 200, Cpu = 10, Health = 200, Price = 500, ItemType = "Weapon" } },
			{ Rotor, new CubeType { Category = 10, Cpu = 5, Health = 300, Price = 100, ItemType = "Movement" } },
			{ Propeller, new CubeType { Category = 12, Cpu = 5, Health = 300, Price = 100, ItemType = "Movement" } },
			{ Track, new CubeType { Category = 9, Cpu = 5, Health = 300, Price = 100, ItemType = "Movement" } },
			{ Ski, new CubeType { Category = 8, Cpu = 5, Health = 300, Price = 100, ItemType = "Movement" } },
			{ Plasma, new CubeType { Category = 200, Size = 200, Cpu = 10, Health = 200, Price = 500, ItemType = "Weapon" } },
			{ Rail, new CubeType { Category = 300, Size = 200, Cpu = 10, Health = 200, Price = 500, ItemType = "Weapon" } },
			{ Mortar, new CubeType { Category = 250, Size = 200, Cpu = 10, Health = 200, Price = 500, ItemType = "Weapon" } },
			{ MultiRay, new CubeType { Category = 650, Size = 200, Cpu = 10, Health = 200, Price = 500, ItemType = "Weapon" } },
			{ Rocket, new CubeType { Category = 700, Size = 200, Cpu = 10, Health = 200, Price = 500, ItemType = "Weapon" } },
			{ Nano, new CubeType { Category = 400, Size = 200, Cpu = 10, Health = 200, Price = 500, ItemType = "Weapon" } },
			{ Emp, new CubeType { Category = 803, Size = 300, Cpu = 10, Health = 200, Price = 500, ItemType = "Module" } },
			{ InsectLeg, new CubeType { Category = 6, Cpu = 5, Health = 300, Price = 100, ItemType = "Movement" } },
			{ MechLeg, new CubeType { Category = 7, Cpu = 5, Health = 300, Price = 100, ItemType = "Movement" } },
			{ SprinterLeg, new CubeType { Category = 11, Cpu = 5, Health = 300, Price = 100, ItemType = "Movement" } },
		};

		public static readonly Dictionary<uint, uint> StartingCubes = new Dictionary<uint, uint>
		{
			{ Block, 100 },
			{ Wheel, 8 },
			{ Laser, 2 },
			{ Cloak, 1 },
			{ Hover, 8 },
			{ Rotor, 8 },
			{ Propeller, 8 },
			{ Track, 8 },
			{ Ski, 8 },
			{ Energy, 1 },
			{ Radar, 1 },
			{ Thruster, 8 },
			{ Wing, 8 },
			{ Shield, 1 },
			{ Teleport, 1 },
			{ Chaingun, 1 },
			{ Plasma, 1 },
			{ Rail, 1 },
			{ Mortar, 1 },
			{ MultiRay, 1 },
			{ Rocket, 1 },
			{ Nano, 1 },
			{ Emp, 1 },
			{ InsectLeg, 4 },
			{ MechLeg, 4 },
			{ SprinterLeg, 4 },
		};

		/// <summary>
		/// A plate of 3 by 4 blocks on four wheels, with a laser on top, at the middle of the 49-cell
		/// build level; the laser in the first weapon slot (its item key, category and size).
		/// </summary>
		public static Robot StartingRobot(uint id)
		{
			List<uint> cubes = new List<uint>();
			for (uint x = 0; x < 3; x++)
				for (uint z = 0; z < 4; z++)
					cubes.AddRange(new uint[] { Block, 23 + x, 1, 23 + z });
			cubes.AddRange(new uint[] { Wheel, 22, 1, 23, Wheel, 26, 1, 23, Wheel, 22, 1, 26, Wheel, 26, 1, 26, Laser, 24, 2, 24 });
			Robot robot = Robot.Build(id, "Robot", cubes.ToArray());
			robot.WeaponOrder[0] = (int)(CubeTypes[Laser].Category * 100000 + CubeTypes[Laser].Size);
			return robot;
		}

		/// <summary>
		/// The prebuilt robots' parts, by id: one class of three categories, a body of blocks, its
		/// wheels and a laser, each with its cubes and their colours.
		/// </summary>
		public static Dictionary<string, Hashtable> PrebuiltRobots()
		{
			Dictionary<string, Hashtable> parts = new Dictionary<string, Hashtable>();
			Robot[] robots =
			{
				Robot.Build(0, "Body", Block, 24, 1, 24, Block, 25, 1, 24, Block, 24, 1, 25, Block, 25, 1, 25),
				Robot.Build(1, "Wheels", Wheel, 23, 1, 24, Wheel, 26, 1, 24, Wheel, 23, 1, 25, Wheel, 26, 1, 25),
				Robot.Build(2, "Laser", Laser, 24, 2, 24)
			};
			foreach (Robot part in robots)
				parts["Rover" + part.Name] = Server.Table("robotClass", "Rover", "robotName", "Rover" + part.Name, "robotDescStrKey", part.Name, "robotData1", part.Cubes, "robotData2", part.Colours);
			return parts;
		}

		public static bool IsCubeType(uint type)
		{
			return CubeTypes.ContainsKey(type);
		}

		public static uint Price(uint type)
		{
			return CubeTypes[type].Price;
		}

		/// <summary>
		/// The cube list: each type by its id in hexadecimal, with its CPU, health, category, size,
		/// item type, sprite and order, built everywhere.
		/// </summary>
		public static Dictionary<string, Hashtable> CubeList()
		{
			Dictionary<string, Hashtable> list = new Dictionary<string, Hashtable>();
			foreach (KeyValuePair<uint, CubeType> cube in CubeTypes)
				list[cube.Key.ToString("x")] = Server.Table(
					"#1458805962", (int)cube.Value.Cpu,
					"#1458805818", cube.Value.Health,
					"#1458806690", (int)cube.Value.Category,
					"#1458806649", (int)cube.Value.Size,
					"#1458806646", cube.Value.ItemType,
					"#1458806551", "cube" + cube.Key.ToString("x"),
					"#1458806586", (int)cube.Key,
					"#1458805873", "#1458805846");
			return list;
		}

		/// <summary>
		/// The rarity of each cube type: all common, in batches of one, recycled for half the price
		/// and forged at the price; blocks come in crates too.
		/// </summary>
		public static Dictionary<string, Hashtable> CubeRarities()
		{
			Dictionary<string, Hashtable> rarities = new Dictionary<string, Hashtable>();
			foreach (uint type in CubeTypes.Keys)
				rarities[type.ToString("x")] = Server.Table(
					"#1458809045", "#1458809024",
					"#1458808917", 1,
					"#1458808897", (int)Price(type) / 2,
					"#1458809761", (int)Price(type),
					"#1458809743", true,
					"#1458809843", true,
					"#1458809829", type == Block,
					"#1458731675", "cube" + type.ToString("x"));
			return rarities;
		}

		/// <summary>
		/// The colour palette: a count, then per colour its primary, secondary and tertiary RGB and
		/// whether it is for premium players only (none is).
		/// </summary>
		public static byte[] Palette()
		{
			byte[][] colours =
			{
				new byte[] { 200, 200, 200, 120, 120, 120, 60, 60, 60 },
				new byte[] { 200, 40, 40, 120, 20, 20, 60, 10, 10 },
				new byte[] { 40, 80, 200, 20, 40, 120, 10, 20, 60 },
			};
			MemoryStream stream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				writer.Write(colours.Length);
				foreach (byte[] colour in colours)
				{
					writer.Write(colour);
					writer.Write(false);
				}
			}
			return stream.ToArray();
		}

		/// <summary>
		/// The experience needed for each level.
		/// </summary>
		public static Hashtable LevelThresholds()
		{
			Hashtable levels = new Hashtable();
			for (int level = 1; level <= 20; level++)
				levels[level] = (level - 1) * 1000;
			return levels;
		}

		/// <summary>
		/// Two floats: the seconds before healing starts and the seconds to heal fully.
		/// </summary>
		public static byte[] AutoRegenHealth()
		{
			MemoryStream stream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				writer.Write(5f);
				writer.Write(10f);
			}
			return stream.ToArray();
		}

		/// <summary>
		/// The items that battles allow, by item key (category × 100000 + size), as the client
		/// matches a robot's weapons and modules against them: all of the catalog's.
		/// </summary>
		public static int[] ActiveItems()
		{
			List<int> keys = new List<int>();
			foreach (CubeType type in CubeTypes.Values)
				if (type.ItemType == "Weapon" || type.ItemType == "Module")
					keys.Add((int)(type.Category * 100000 + type.Size));
			return keys.ToArray();
		}

		/// <summary>
		/// The practice mode's score multipliers: a damage amplifier, no stats of their own, then the
		/// enemies' radius, height, speed, life time, id and personal space.
		/// </summary>
		public static byte[] ScoreMultipliers()
		{
			MemoryStream stream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				writer.Write(1f);
				writer.Write(0);
				writer.Write(1f);
				writer.Write(2f);
				writer.Write(5f);
				writer.Write(60u);
				writer.Write(0u);
				writer.Write(3f);
			}
			return stream.ToArray();
		}
	}
}
