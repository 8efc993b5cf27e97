// The game's servers' stand-in: the web services' operations (garage, inventory, wallet, shop, crates, settings, tutorial, brawl, custom games), by the client's WebServicesOperationCode numbers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ExitGames.Client.Photon;

namespace GameServer
{
	public sealed partial class Server
	{
		void RegisterWebServices()
		{
			Service ws = Service.WebServices;
			Dictionary<byte, object> none = None;

			// The start: version, maintenance, quality levels, the user's standing.
			On(ws, 103, call => Params(112, ClientVersion(call.Session)));
			On(ws, 20, call => Params(20, false, 19, string.Empty));
			On(ws, 104, call => Params(1, new Dictionary<string, Hashtable> { { "0", Table("#1458732137", 0L, "#1458732133", 1f) } }));
			On(ws, 105, call => Params(113, false, 114, false, 115, string.Empty, 116, string.Empty, 117, false, 118, false, 119, call.Account.TutorialStage == 0));
			foreach (byte command in new byte[] { 9, 30, 45, 56, 71, 94, 96, 97, 99, 100, 101, 109, 124, 125, 129, 131, 132, 152 })
				On(ws, command, call => none);

			// The game's data.
			On(ws, 2, call => Params(1, Catalog.CubeList()));
			On(ws, 136, call => Params(157, Catalog.CubeList()));
			On(ws, 79, call => Params(1, Catalog.CubeRarities()));
			On(ws, 3, call => Params(3, Catalog.LevelThresholds()));
			On(ws, 4, call => Params(1, Catalog.PrebuiltRobots()));
			On(ws, 5, call => Params(1, new Dictionary<string, Hashtable>()));
			On(ws, 6, call => Params(1, new Dictionary<string, Hashtable>()));
			On(ws, 8, call => Params(2, string.Empty));
			On(ws, 14, call => Params(10, false, 11, false, 12, false));
			On(ws, 31, call => Params(31, Catalog.Palette()));
			// The balance settings (first, the share of its rating that a damaged robot may fall to
			// before it counts as destroyed).
			On(ws, 34, call => Params(36, new Dictionary<string, Hashtable>
			{
				{ "#1458807563", Table("#1458807664", 0.25f, "#1458807644", 10, "#1458807618", 10, "#1458807464", 1f, "#1458807445", 1f, "#1458807541", 100, "#1458807518", "2015-01-01") }
			}));
			On(ws, 35, call => Params(37, Catalog.AutoRegenHealth()));
			On(ws, 139, call => Params(37, Catalog.AutoRegenHealth()));
			// The colour batches that prebuilt robots are painted with: the palette's colours, in two
			// orders, so that new colours pick the batch not picked last.
			On(ws, 37, call => Params(1, "[[0,1,2],[1,2,0]]"));
			// The weapon stats (of the game data, and again of the brawl's): the starting robot's laser
			// and the cloak module, whose stats every battle reads, each with the stats' defaults.
			On(ws, 47, call => Params(57, WeaponStats()));
			On(ws, 137, call => Params(158, WeaponStats()));
			On(ws, 51, call => Params(61, Table("rechargeRate", 1f, "chargePerRating", 0.1f)));
			On(ws, 138, call => Params(159, Table("rechargeRate", 1f, "chargePerRating", 0.1f)));
			On(ws, 52, call => Params(63, new string[0], 121, "{}", 128, "{}"));
			On(ws, 53, call => Params(1, new Dictionary<string, Hashtable> { { "#1458809262", ArenaSettings() } }));
			On(ws, 57, call => Params(1, new Dictionary<string, object> { { "#1458809966", 0 }, { "#1458809928", 0 } }));
			On(ws, 58, call => Params(66, Table("#1458753850", 0, "#1458753833", 0, "#1458809700", false)));
			On(ws, 59, call => Params(67, Table("#1458809993", 0, "#1458810104", 0, "#1458810088", 0, "#1458810072", 0, "#1458810057", false, "#1458809906", 0.0, "#1458809892", 0.0)));
			On(ws, 60, call => Params(68, Catalog.MaxGarageSlots));
			// The hover blades' tuning, the one category that the client reads it for: each of its
			// values one, the identity of the scales, heights and divisors it sets.
			Dictionary<string, object> hover = new Dictionary<string, object>();
			foreach (int key in new[] { 1458757316, 1458757163, 1458757137, 1458757122, 1458757226, 1458757213, 1458757198, 1458758061, 1458758034, 1458758023, 1458758120, 1458758099, 1458758086 })
				hover["#" + key] = 1f;
			// But the spring's divisor (the value over 11.4): one, a damping that a physics step holds.
			hover["#1458758061"] = 11.4f;
			// Their speed limits, and the mass that one carries (their one size's least reward).
			hover["CreditReward"] = hover["XpReward"] = 100.0;
			hover["NotAWeapon"] = new Dictionary<string, object> { { "MinXpReward", 100.0 } };
			// The wheels' speed limits (horizontal and vertical, in the units the speed engine
			// scales by), for their one size; the skis', tracks' and legs' the same.
			Dictionary<string, object> wheel = new Dictionary<string, object> { { "CreditReward", 100.0 }, { "XpReward", 100.0 }, { "NotAWeapon", new Dictionary<string, object>() } };
			// The thrusters' speed limits, and the wings': with the mass that one wing carries.
			Dictionary<string, object> thruster = new Dictionary<string, object>(wheel), wing = new Dictionary<string, object>(wheel);
			wing["NotAWeapon"] = new Dictionary<string, object> { { "MinXpReward", 100.0 } };
			// The rotor blades' and propellers' speed limits, and the mass that one carries.
			Dictionary<string, object> rotor = new Dictionary<string, object> { { "CreditReward", 100.0 }, { "XpReward", 100.0 }, { "NotAWeapon", new Dictionary<string, object> { { "MinXpReward", 100.0 } } } };
			On(ws, 62, call => Params(1, new Dictionary<string, Hashtable> { { "SeasonRewardTableComponent", new Hashtable() }, { "SeasonRewardForTierTable", Table("HoverBlade", hover, "Wheel", wheel, "Thruster", thruster, "Wing", wing, "RotorBlade", rotor, "Propeller", rotor, "Ski", wheel, "TankTrack", wheel, "InsectLeg", wheel, "MechLeg", wheel, "SprinterLeg", wheel) } }));
			On(ws, 72, call => Params(196, Table("#1458751116", 100, "#1458751201", 100, "#1458751182", 100, "#1458751011", 100)));
			On(ws, 73, call => Params(193, Table("#1458802999", 0)));
			On(ws, 75, call => Params(75, Table("#1458743817", 2000, "#1458743933", 2000, "#1458743905", 2000, "#1458743873", 2000, "#1458744744", 2000)));
			On(ws, 92, call => Params(110, Table("#1458811229", new[] { 0, 1000, 10000 }, "#1458811206", 1f, "#1458811043", 1f)));
			On(ws, 113, call => Params(1, GameModeSettings()));
			On(ws, 117, call => Params(137, Catalog.ScoreMultipliers()));
			On(ws, 118, call => Params(138, Catalog.ActiveItems()));
			On(ws, 133, call => Params(133, 1f));
			// This season's brawl, open to all: a team deathmatch with no cube excluded.
			On(ws, 134, call => Params(152, Table("v216", false, "v217", 1, "v218", 1), 153, Table("va", string.Empty, "v9", string.Empty, "vb", string.Empty, "v165", string.Empty,
				"v152", "TeamDeathmatch", "v138", new string[0], "v156", new string[0], "vi", 0, "v6", 10000, "v160", 1f, "v150", 0,
				"v147", "Brawl 1", "v139", string.Empty, "v131", new string[0], "v127", new string[0][])));
			// The brawl takes the selected robot when it passes validation (CanPlayBrawl), else its cubes
			// aren't allowed (CubeIDNotAllowed).
			On(ws, 135, call => Params(154, IsSelectedRobotValid(call.Account) ? 0 : 4));
			On(ws, 140, call => Params(162, new Dictionary<string, string>()));
			On(ws, 141, call => Params(163, false));
			// The ranked and casual ratings of the players named, or of the player asking when none is.
			On(ws, 142, call =>
			{
				string[] names = call.Get<string[]>(142, new string[0]);
				if (names.Length == 0)
					names = new[] { call.Account.Name };
				return Params(142, Elo(names), 143, Elo(names));
			});
			On(ws, 162, call => Params(168, TeamSizes()));
			On(ws, 164, call => Params(195, new Dictionary<string, object> { { "#1458808359", new Dictionary<string, object>() } }));
			// The review status: the server asks no player to review the game.
			On(ws, 165, call => None);

			// The account: standing, premium, avatar, chat settings, tutorial, sign-up date.
			On(ws, 15, call => Params(8, 0, 13, 0, 14, 0, 15, 0, 150, false));
			// The premium offer's factors: bonus amount, multiplier and duration, in that order.
			On(ws, 11, call => Params(15, new[] { 0, 1, 0 }));
			On(ws, 18, call => Params(17, Table("#1458806894", call.Account.ChatEnabled, "#1458806866", call.Account.ChatVisible)));
			On(ws, 19, SaveChatSettings);
			On(ws, 54, call => Params(135, false));
			On(ws, 67, call => Params(124, 5, 128, string.Empty));
			On(ws, 80, call => Params(85, false));
			On(ws, 81, call => Params(88, new Dictionary<string, Hashtable>()));
			On(ws, 83, call => Params(8, 0));
			On(ws, 106, call => Params(120, string.Empty));
			On(ws, 110, call => Params(130, call.Account.CustomAvatar, 129, call.Account.AvatarId));
			On(ws, 111, call =>
			{
				call.Account.AvatarId = call.Get<int>(129);
				call.Account.CustomAvatar = call.Get<bool>(130);
				return none;
			});
			On(ws, 112, call =>
			{
				call.Account.CustomAvatar = true;
				return none;
			});
			On(ws, 63, call => Params(71, call.Account.Created.ToFileTimeUtc()));
			On(ws, 120, call =>
			{
				call.Account.TutorialStage = call.Get<int>(120);
				return none;
			});
			On(ws, 121, call =>
			{
				call.Account.TutorialFlags = new[] { call.Get<bool>(140), call.Get<bool>(141), call.Get<bool>(142) };
				return none;
			});
			On(ws, 122, call => Params(140, call.Account.TutorialFlags[0], 141, call.Account.TutorialFlags[1], 142, call.Account.TutorialFlags[2]));
			On(ws, 123, call => Params(143, call.Account.TutorialStage));
			On(ws, 130, call =>
			{
				Robot enemy = Catalog.StartingRobot(0);
				return Params(49, enemy.Cubes, 33, enemy.Colours, 42, string.Empty);
			});

			// The garage.
			On(ws, 40, GarageSlots);
			On(ws, 38, AddGarageSlot);
			On(ws, 39, call =>
			{
				Account account = call.Account;
				Robot robot = account.Robot((uint)call.Get<int>(45));
				if (account.Garage.Count == 1)
					throw new Refusal(-1, "The last garage slot can't be deleted");
				account.Garage.Remove(robot);
				if (account.SelectedRobot == robot.Id)
					account.SelectedRobot = account.Garage[0].Id;
				return none;
			});
			On(ws, 41, SaveRobot);
			// A robot built from prebuilt parts, in a new slot that is then the selected one, while
			// the garage has room and the inventory holds its cubes beside the other robots'.
			On(ws, 10, call =>
			{
				Account account = call.Account;
				byte[] cubes = call.Get<byte[]>(46);
				if (account.Garage.Count >= Catalog.MaxGarageSlots)
					throw new Refusal(Catalog.TooManySlots, "No free garage slot");
				string invalid = Validate(account, cubes);
				if (invalid != null)
					throw new Refusal(-1, invalid);
				uint id = FreeSlotId(account);
				account.Garage.Add(new Robot { Id = id, Name = "Robot " + (id + 1), Cubes = cubes, Colours = call.Get<byte[]>(33) });
				account.SelectedRobot = id;
				return none;
			});
			// A copy of the robot in the slot given, in a new slot, while the garage has room and the
			// inventory holds its cubes beside the other robots'.
			On(ws, 69, call =>
			{
				Account account = call.Account;
				Robot original = account.Robot((uint)call.Get<int>(43));
				if (account.Garage.Count >= Catalog.MaxGarageSlots)
					throw new Refusal(Catalog.TooManySlots, "No free garage slot");
				string invalid = Validate(account, original.Cubes);
				if (invalid != null)
					throw new Refusal(-1, invalid);
				account.Garage.Add(new Robot { Id = FreeSlotId(account), Name = original.Name, Cubes = original.Cubes, Colours = original.Colours, WeaponOrder = (int[])original.WeaponOrder.Clone(), ControlType = original.ControlType, ControlOptions = (bool[])original.ControlOptions.Clone() });
				return none;
			});
			On(ws, 42, call =>
			{
				Robot robot = call.Account.Robot((uint)call.Get<int>(45));
				robot.Cubes = Robot.Build(robot.Id, robot.Name).Cubes;
				robot.Colours = Robot.Build(robot.Id, robot.Name).Colours;
				robot.ShopId = 0;
				return none;
			});
			On(ws, 43, call =>
			{
				Robot robot = call.Account.Robot(call.Parameters.ContainsKey(45) ? (uint)call.Get<int>(45) : call.Account.SelectedRobot);
				return Params(45, (int)robot.Id, 46, robot.Cubes, 52, robot.WeaponOrder, 59, robot.ControlType, 60, robot.ControlOptions, 54, robot.Name);
			});
			On(ws, 44, call =>
			{
				call.Account.SelectedRobot = call.Account.Robot((uint)call.Get<int>(48)).Id;
				return none;
			});
			On(ws, 46, call =>
			{
				call.Account.Robot((uint)call.Get<int>(45)).Name = call.Name(42);
				return none;
			});
			On(ws, 32, call =>
			{
				call.Account.Robot((uint)call.Get<int>(31)).Colours = call.Get<byte[]>(33);
				return none;
			});
			On(ws, 33, call =>
			{
				Account owner = FindAccount(call.Name(30));
				if (owner == null)
					throw new Refusal(-1, "No such player: " + call.Name(30));
				return Params(33, owner.Robot((uint)call.Get<int>(31)).Colours);
			});
			On(ws, 114, call =>
			{
				Account account = call.Account;
				List<Robot> ordered = new List<Robot>();
				foreach (int id in call.Get<int[]>(58, new int[0]))
					ordered.Add(account.Robot((uint)id));
				if (ordered.Count == account.Garage.Count)
				{
					account.Garage.Clear();
					account.Garage.AddRange(ordered);
				}
				return none;
			});
			On(ws, 115, call =>
			{
				Robot robot = call.Account.Robot((uint)call.Get<int>(45));
				robot.ControlType = call.Get<int>(59);
				robot.ControlOptions = call.Get<bool[]>(60, robot.ControlOptions);
				return none;
			});
			On(ws, 102, call => Params(111, IsSelectedRobotValid(call.Account)));

			// Cubes and currency: the inventory, the wallet, forging (buying cubes) and recycling.
			On(ws, 16, call =>
			{
				Dictionary<int, int> inventory = new Dictionary<int, int>();
				foreach (KeyValuePair<uint, uint> cubes in call.Account.Cubes)
					inventory[(int)cubes.Key] = (int)cubes.Value;
				return Params(16, inventory);
			});
			On(ws, 108, call => Params(1, CubeCounts(call.Account)));
			On(ws, 126, call => Params(1, CubeCounts(call.Account)));
			On(ws, 127, call => Params(147, true, 73, new Dictionary<string, int>()));
			On(ws, 66, call => Params(74, call.Account.Currency));
			On(ws, 64, call => ChangeCubes(call, +1));
			On(ws, 17, call => ChangeCubes(call, -1));

			// Crates: how many of each the account holds, awarding one, listing and opening them.
			On(ws, 7, call =>
			{
				Dictionary<string, object> counts = new Dictionary<string, object>();
				for (int category = 0; category < Crates.Length; category++)
					counts[Crates[category]] = call.Account.Crates[category];
				return Params(75, counts);
			});
			On(ws, 74, call =>
			{
				call.Account.Crates[Array.IndexOf(CrateNames, call.Name(86))]++;
				return none;
			});
			On(ws, 78, call =>
			{
				string[] opened = call.Get<string[]>(68, new string[0]);
				if (opened.Length == 0)
					return Params(68, CrateList(call.Account));
				foreach (string crate in opened)
					OpenCrate(call.Account, crate);
				return none;
			});

			// The robot shop's earnings: nothing earned.
			On(ws, 88, call => Params(96, Table("#1458806129", 0, "#1458806126", 0)));
			On(ws, 89, call => Params(96, Table("#1458806129", 0, "#1458806126", 0)));

			// Custom games: one session per leader, which those invited join; the members hear of each
			// change.
			// A pending invitation to a custom game (its leader named), or none (1).
			On(ws, 0, call => call.Account.CustomGameInvite == null ? Params(168, 1) : Params(168, 0, 189, Invitation(call.Account.CustomGameInvite)));
			On(ws, 143, call =>
			{
				if (call.Account.CustomGame != null)
					return Params(168, 1);
				call.Account.CustomGame = new CustomGame { Leader = call.Account.Name };
				call.Account.CustomGame.Members.Add(call.Account.Name);
				// A new session's mode, which its leader may change: the normal one.
				call.Account.CustomGame.Properties["#1458756347"] = "Normal";
				return Params(168, 0);
			});
			On(ws, 144, call => call.Account.CustomGame == null ? Params(168, 0) : Params(168, 1, 169, call.Account.CustomGame.ToTable(FindAccount)));
			On(ws, 145, call =>
			{
				LeaveCustomGame(call.Account);
				return Params(168, 0);
			});
			On(ws, 146, call => Params(170, new Dictionary<string, object[]>(), 178, new Dictionary<string, string>()));
			On(ws, 147, InviteToCustomGame);
			On(ws, 148, call =>
			{
				CustomGame game = call.Account.CustomGameInvite;
				call.Account.CustomGameInvite = null;
				if (game == null)
					return Params(168, 3);
				game.Invited.Remove(call.Account.Name);
				if (call.Get<bool>(173))
				{
					game.Members.Add(call.Account.Name);
					call.Account.CustomGame = game;
					RefreshCustomGame(game);
				}
				else
				{
					Send(GetAccount(game.Leader), ws, 14, Params(190, Table("#1458803344", call.Account.Name)));
				}
				return Params(168, 0);
			});
			On(ws, 149, call =>
			{
				if (call.Account.CustomGame == null)
					throw new Refusal(-1, "Not in a custom game");
				string field = Convert.ToString(call.Parameters[176]), value = Convert.ToString(call.Parameters[177]);
				call.Account.CustomGame.Properties[field] = value;
				foreach (string member in call.Account.CustomGame.Members)
					Send(GetAccount(member), ws, 11, Params(181, Table("#1458803368", field, "#1458803364", value)));
				return Params(168, 0);
			});
			On(ws, 150, call =>
			{
				CustomGame game = call.Account.CustomGame;
				if (game == null)
					return Params(168, 0);
				if (game.Leader != call.Account.Name)
					return Params(168, 2);
				Account kicked = FindAccount(call.Name(183));
				if (kicked == null || !game.Members.Contains(kicked.Name))
					return Params(168, 1);
				LeaveCustomGame(kicked);
				Send(kicked, ws, 13, Params(184, Table("#1458803257", string.Empty, "#1458803255", false)));
				return Params(168, 3);
			});
			On(ws, 151, call => Params(168, call.Account.CustomGame == null ? 2 : 0));
			// Where a member now is (ready, queuing, in a battle) is taken; nothing reads it back.
			On(ws, 152, call => None);
			On(ws, 153, call => Params(168, 0));
		}

		/// <summary>
		/// The version that the client gave when it authenticated, when it is a number; else 0,
		/// which no client is older than.
		/// </summary>
		static int ClientVersion(Session session)
		{
			int version;
			return int.TryParse(session.Version, out version) ? version : 0;
		}

		Dictionary<byte, object> SaveChatSettings(Call call)
		{
			Dictionary<string, bool> settings = call.Get<Dictionary<string, bool>>(17, new Dictionary<string, bool>());
			bool value;
			if (settings.TryGetValue("#1458806894", out value))
				call.Account.ChatEnabled = value;
			if (settings.TryGetValue("#1458806866", out value))
				call.Account.ChatVisible = value;
			return None;
		}

		/// <summary>
		/// The garage: each slot by id with its name, levels, slot identifiers, controls and
		/// flags; then the selected slot and the order of the slots.
		/// </summary>
		static Dictionary<byte, object> GarageSlots(Call call)
		{
			Account account = call.Account;
			Dictionary<int, Hashtable> slots = new Dictionary<int, Hashtable>();
			object[] order = new object[account.Garage.Count];
			for (int i = 0; i < account.Garage.Count; i++)
			{
				Robot robot = account.Garage[i];
				order[i] = (int)robot.Id;
				slots[(int)robot.Id] = Table(
					"#1458747110", robot.Name,
					"#1458808214", (int)robot.CubeCount(),
					"#1458808312", robot.ShopId,
					"#1458808308", false,
					"#1458808293", new Dictionary<string, int>(),
					"#1458808277", new int[0],
					"#1458808103", (long)robot.Id,
					"#1458808087", 0L,
					"#1458808071", 0,
					"#1458808172", 1,
					"#1458808144", 1,
					"#1458753348", robot.ControlType,
					"#1458807981", robot.ControlOptions,
					"#1458761403", 0,
					"#1458807952", false);
			}
			return Params(44, slots, 43, (int)account.SelectedRobot, 58, order);
		}

		static Dictionary<byte, object> AddGarageSlot(Call call)
		{
			Account account = call.Account;
			if (account.Garage.Count >= Catalog.MaxGarageSlots)
				throw new Refusal(Catalog.TooManySlots, "No free garage slot");
			account.Pay(Catalog.GarageSlotPrice);
			uint id = FreeSlotId(account);
			Robot robot = Robot.Build(id, "Robot " + (id + 1));
			account.Garage.Add(robot);
			return Params(45, (int)id, 42, robot.Name, 40, id.ToString(), 41, "0", 18, 0);
		}

		static uint FreeSlotId(Account account)
		{
			uint id = 0;
			while (account.Garage.Exists(r => r.Id == id))
				id++;
			return id;
		}

		/// <summary>
		/// Saves a robot that passes validation: only known cube types, no more of each than the
		/// inventory holds beside the other robots. The verdict comes back: success, or not enough
		/// cubes, when nothing is saved.
		/// </summary>
		static Dictionary<byte, object> SaveRobot(Call call)
		{
			Account account = call.Account;
			Robot robot = account.Robot((uint)call.Get<int>(45));
			byte[] cubes = call.Get<byte[]>(46);
			string invalid = Validate(account, cubes, robot);
			if (invalid != null && invalid.StartsWith(NotEnoughCubes))
				return Params(47, Catalog.InsufficientCubes);
			if (invalid != null)
				throw new Refusal(-1, invalid);
			robot.Cubes = cubes;
			robot.Colours = call.Get<byte[]>(33, robot.Colours);
			robot.WeaponOrder = call.Get<int[]>(52, robot.WeaponOrder);
			if (call.Parameters.ContainsKey(54))
				robot.Name = call.Name(54);
			return Params(47, 0);
		}

		const string NotEnoughCubes = "Not enough cubes of type ";

		// The weapons' stats (the laser's, then the other projectile weapons'): their damage, damage scale, projectile speed and range, their cooldown and the
		// cooldown's scale for one barrel firing; the modules' cooldown and power cost (the cloak's
		// drained each second while it is on), the cloak's fade times, how long the radar lasts, the
		// shield's and teleport's range, how long a shield stands and the teleport's and its camera's times;
		// the plasma's and the mortar's damage radius (their shots damage every cube within it); the
		// rocket launcher's rockets' turn rates (degrees a second: the greatest, its growth a second, the first).
		public static Dictionary<string, Hashtable> WeaponStats()
		{
			return new Dictionary<string, Hashtable> { { "LaserCannon", Table("Small", Table("#1458811712", 60, "#1458811574", 1, "#1458811539", 500, "#1458811641", 300, "#1458811957", 0.5, "#1458812620", new float[] { 1f })) }, { "CloakModule", Table("Medium", Table("#1458811957", 5f, "#1458811925", 0.5f, "#1458812451", 0.5f, "#1458812432", 0.5f)) },
				{ "EnergyModule", Table("Medium", Table("#1458811957", 5f, "#1458811925", 3f)) },
				{ "RadarModule", Table("Medium", Table("#1458811957", 5f, "#1458811925", 1f, "#1458813221", 10f)) },
				{ "ShieldModule", Table("Medium", Table("#1458811957", 5f, "#1458811925", 1f, "#1458811907", 40f, "#1458812558", 10f)) },
				{ "TeleportModule", Table("Medium", Table("#1458811957", 5f, "#1458811925", 1f, "#1458811907", 40f, "#1458812657", 0.5f, "#1458812642", 0.3f, "#1458812466", 0.2f)) } ,
				{ "Chaingun", Table("Small", Table("#1458811712", 20, "#1458811574", 1, "#1458811539", 500, "#1458811641", 300, "#1458811957", 0.1, "#1458812620", new float[] { 1f }, "#1458813416", 1f, "#1458813407", 1f, "#1458813376", 3f)) } ,
				{ "PlasmaCannon", Table("Small", Table("#1458811712", 80, "#1458811574", 1, "#1458811539", 200, "#1458811641", 300, "#1458811957", 0.5, "#1458812620", new float[] { 1f }, "#1458812157", 2.0)) },
				{ "RailGun", Table("Small", Table("#1458811712", 70, "#1458811574", 1, "#1458811539", 200, "#1458811641", 300, "#1458811957", 0.5, "#1458812620", new float[] { 1f })) },
				{ "Mortar", Table("Small", Table("#1458811712", 90, "#1458811574", 1, "#1458811539", 150, "#1458811641", 300, "#1458811957", 0.5, "#1458812620", new float[] { 1f }, "#1458812157", 2.0)) },
				{ "NanoBeam", Table("Small", Table("#1458811712", 40, "#1458811574", 1, "#1458811539", 500, "#1458811641", 300, "#1458811957", 0.5, "#1458812620", new float[] { 1f }, "#1458813235", 2f)) },
				{ "Ion", Table("Small", Table("#1458811712", 50, "#1458811574", 1, "#1458811539", 200, "#1458811641", 300, "#1458811957", 0.5, "#1458812620", new float[] { 1f })) },
				{ "RocketLauncher", Table("Small", Table("#1458811712", 100, "#1458811574", 1, "#1458811539", 150, "#1458811641", 300, "#1458811957", 0.5, "#1458812620", new float[] { 1f }, "#1458812422", 120f, "#1458812525", 360f, "#1458812498", 60f)) },
				// The EMP's range, the seconds that its locator counts down, the seconds that it stuns and its radius.
				{ "EmpModule", Table("Medium", Table("#1458811957", 5f, "#1458811925", 1f, "#1458811907", 40f, "#1458812748", 2f, "#1458812017", 3f, "#1458812003", 10f)) } };
		}

		/// <summary>
		/// Whether the account's selected robot passes validation, its own cubes counted as its.
		/// </summary>
		static bool IsSelectedRobotValid(Account account)
		{
			return account.Garage.Exists(r => r.Id == account.SelectedRobot && Validate(account, r.Cubes, r) == null);
		}

		/// <summary>
		/// Why a robot made of these cubes can't be saved in the slot given, or null.
		/// </summary>
		static string Validate(Account account, byte[] cubes, Robot slot = null)
		{
			if (cubes == null)
				return "No robot data";
			Robot candidate = new Robot { Cubes = cubes };
			Dictionary<uint, uint> counts;
			try
			{
				counts = candidate.CubeCounts();
			}
			catch (EndOfStreamException)
			{
				return "The robot data ends early";
			}
			foreach (KeyValuePair<uint, uint> cube in counts)
			{
				if (!Catalog.IsCubeType(cube.Key))
					return "Cube type " + cube.Key.ToString("x") + " isn't in the cube list";
				uint inSlot;
				if (slot == null || !slot.CubeCounts().TryGetValue(cube.Key, out inSlot))
					inSlot = 0;
				if (cube.Value > account.Unused(cube.Key) + inSlot)
					return NotEnoughCubes + cube.Key.ToString("x");
			}
			return null;
		}

		/// <summary>
		/// The inventory by type in hexadecimal: how many are owned and how many the robots use.
		/// </summary>
		static Dictionary<string, Hashtable> CubeCounts(Account account)
		{
			Dictionary<string, Hashtable> counts = new Dictionary<string, Hashtable>();
			foreach (KeyValuePair<uint, uint> cubes in account.Cubes)
				counts[cubes.Key.ToString("x")] = Table("#1458759676", (int)cubes.Value, "#1458810117", (int)(cubes.Value - account.Unused(cubes.Key)));
			return counts;
		}

		/// <summary>
		/// Forging (+1) buys the cubes asked for at their price; recycling (-1) sells unused ones for
		/// half of it. Either answers the new totals of those types and the new balance.
		/// </summary>
		static Dictionary<byte, object> ChangeCubes(Call call, int direction)
		{
			Account account = call.Account;
			Dictionary<uint, uint> change;
			using (MemoryStream stream = new MemoryStream(call.Get<byte[]>(72)))
#pragma warning disable SYSLIB0011
				change = (Dictionary<uint, uint>)new BinaryFormatter().Deserialize(stream);
#pragma warning restore SYSLIB0011
			long total = 0;
			foreach (KeyValuePair<uint, uint> cubes in change)
			{
				if (!Catalog.IsCubeType(cubes.Key))
					throw new Refusal(-1, "Cube type " + cubes.Key.ToString("x") + " isn't in the cube list");
				if (direction < 0 && cubes.Value > account.Unused(cubes.Key))
					throw new Refusal(-1, "Not enough unused cubes of type " + cubes.Key.ToString("x"));
				total += Catalog.Price(cubes.Key) * (long)cubes.Value;
			}
			if (direction > 0)
				account.Pay(total);
			else
				account.Currency += total / 2;
			Dictionary<string, int> totals = new Dictionary<string, int>();
			foreach (KeyValuePair<uint, uint> cubes in change)
			{
				uint owned;
				account.Cubes.TryGetValue(cubes.Key, out owned);
				account.Cubes[cubes.Key] = direction > 0 ? owned + cubes.Value : owned - cubes.Value;
				totals[cubes.Key.ToString("x")] = (int)account.Cubes[cubes.Key];
			}
			return Params(73, totals, 74, account.Currency);
		}

		// The crate categories as the client numbers them, the names the crate counts go under and
		// the names the crate requests give.
		static readonly string[] Crates = { "#1458810985", "#1458810980", "#1458810963", "#1458810958", "#1458811835", "#1458811817" };
		static readonly string[] CrateNames = { "Rusty", "Bronze", "Silver", "Gold", "Diamond", "Protonium" };

		/// <summary>
		/// The crates that the account holds: a count, then per crate its name, category, source,
		/// flag, no entries, and the cubes it gives (type, amount, rarity) with none extra.
		/// </summary>
		static byte[] CrateList(Account account)
		{
			MemoryStream stream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				short count = 0;
				foreach (int held in account.Crates)
					count += (short)Math.Min(held, 1);
				writer.Write(count);
				for (int category = 0; category < CrateNames.Length; category++)
				{
					if (account.Crates[category] == 0)
						continue;
					writer.Write(CrateNames[category]);
					writer.Write((byte)category);
					writer.Write((byte)0);
					writer.Write(false);
					writer.Write((byte)0);
					writer.Write((byte)1);
					writer.Write(Catalog.Block);
					writer.Write((ushort)(10 * (category + 1)));
					writer.Write((byte)0);
					writer.Write((byte)0);
				}
			}
			return stream.ToArray();
		}

		/// <summary>
		/// Opening a crate gives its blocks: ten for each step up from the rusty one.
		/// </summary>
		static void OpenCrate(Account account, string crate)
		{
			int category = Array.IndexOf(CrateNames, crate);
			if (category < 0 || account.Crates[category] == 0)
				throw new Refusal(-1, "No crate " + crate + " to open");
			account.Crates[category]--;
			uint owned;
			account.Cubes.TryGetValue(Catalog.Block, out owned);
			account.Cubes[Catalog.Block] = owned + (uint)(10 * (category + 1));
		}

		Dictionary<byte, object> InviteToCustomGame(Call call)
		{
			CustomGame game = call.Account.CustomGame;
			Account invitee = FindAccount(call.Name(171));
			if (game == null)
				return Params(168, 0);
			if (game.Leader != call.Account.Name)
				return Params(168, 1);
			if (invitee == null)
				return Params(168, 8);
			if (game.Invited.Contains(invitee.Name) || game.Members.Contains(invitee.Name))
				return Params(168, 2);
			game.Invited.Add(invitee.Name);
			invitee.CustomGameInvite = game;
			Send(invitee, Service.WebServices, 9, Params(189, Invitation(game)));
			RefreshCustomGame(game);
			return Params(168, 4);
		}

		static Hashtable Invitation(CustomGame game)
		{
			return Table("#1458806156", 0, "#1458803455", false, "#1458806269", game.Leader, "#1458806255", game.Leader, "#1458806238", false);
		}

		void LeaveCustomGame(Account account)
		{
			CustomGame game = account.CustomGame;
			account.CustomGame = null;
			if (game == null)
				return;
			game.Members.Remove(account.Name);
			if (game.Leader == account.Name && game.Members.Count > 0)
				game.Leader = game.Members[0];
			RefreshCustomGame(game);
		}

		/// <summary>
		/// The members hear that the session changed, and fetch it again.
		/// </summary>
		void RefreshCustomGame(CustomGame game)
		{
			foreach (string member in game.Members)
				Send(GetAccount(member), Service.WebServices, 10, Params(172, game.Leader));
		}

		/// <summary>
		/// The battle arena's settings, with the number types that the client unboxes: the team base's
		/// and the crystal's models are a block each.
		/// </summary>
		static Hashtable ArenaSettings()
		{
			// A team base: a tower of four blocks on its base cube, whose first cube (the top block) the
			// client keeps whole as the core and whose others it empties for the charge to fill, from
			// the ground up; its last cube (the base cube) is the one that its spawn dresses. And the
			// equalizer crystal's cube.
			string block = Convert.ToBase64String(Robot.Build(0, string.Empty, Catalog.Block, 0, 4, 0, Catalog.Block, 0, 1, 0, Catalog.Block, 0, 2, 0, Catalog.Block, 0, 3, 0, Catalog.TeamBase, 0, 0, 0).Cubes);
			string crystal = Convert.ToBase64String(Robot.Build(0, string.Empty, Catalog.Equalizer, 0, 0, 0).Cubes);
			return Table(
				"#1458743444", 0L,
				"#1458743546", 0L,
				"#1458743525", new object[0],
				"#1458743502", block,
				"#1458743349", crystal,
				"#1458743320", 0L,
				"#1458743310", new object[0],
				"#1458743392", 0L,
				"#1458743374", new object[0],
				"#1458744239", new object[0],
				"#1458744193", 0,
				"#1458744307", 0L);
		}

		static Dictionary<string, Hashtable> GameModeSettings()
		{
			Dictionary<string, Hashtable> settings = new Dictionary<string, Hashtable>();
			foreach (string mode in new[] { "#1458758816", "#1458807354", "#1458807340", "#1458807323" })
				settings[mode] = Table("#1458807310", 1f, "#1458807400", 1f, "#1458807382", 0, "#1458807366", 5);
			return settings;
		}

		static Dictionary<string, int> TeamSizes()
		{
			Dictionary<string, int> sizes = new Dictionary<string, int>();
			foreach (string mode in new[] { "Normal", "SuddenDeath", "Pit", "TestMode", "PraticeMode", "TeamDeathmatch", "EditMode" })
				sizes[mode] = 5;
			return sizes;
		}

		static Dictionary<string, double> Elo(string[] names)
		{
			Dictionary<string, double> elo = new Dictionary<string, double>();
			foreach (string name in names)
				elo[name] = 1000.0;
			return elo;
		}
	}
}
