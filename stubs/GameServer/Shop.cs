// The game's servers' stand-in: the robot shop (the robots that players submit, listed, shown, taken down and copied into a garage) and the promotion codes that award cubes.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
	/// <summary>
	/// A robot submitted to the robot shop: its number, maker, name, description and build, when
	/// it was submitted and how many players copied it.
	/// </summary>
	public sealed class ShopRobot
	{
		public int Id;
		public string Maker, Name, Description;
		public Robot Robot;
		public DateTime Submitted;
		public int Copies;
	}

	public sealed partial class Server
	{
		// How many robots a player may have in the shop, and for how long a robot stays there.
		public const int UploadLimit = 3;
		static readonly TimeSpan ShopTime = TimeSpan.FromDays(30);

		// The promotion codes that the server knows: the cubes that each awards, once to a player,
		// and those that award a crate (by category), which the client fetches after the claim.
		static readonly Dictionary<string, Dictionary<uint, uint>> Promotions = new Dictionary<string, Dictionary<uint, uint>>(StringComparer.OrdinalIgnoreCase)
		{
			{ "CUBES", new Dictionary<uint, uint> { { Catalog.Block, 50 }, { Catalog.Wheel, 4 } } },
			{ "CRATE", new Dictionary<uint, uint>() },
		};
		static readonly Dictionary<string, int> CratePromotions = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase) { { "CRATE", 1 } };

		readonly List<ShopRobot> shop = new List<ShopRobot>();
		// The codes that each player has claimed, as "name code".
		readonly HashSet<string> claimed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		void RegisterShop()
		{
			Service ws = Service.WebServices;

			// How many robots the player has in the shop, and how many it may have.
			On(ws, 95, call => Params(100, Table("#1458811018", Submitted(call.Account).Count, "#1458811120", UploadLimit)));
			// A garage slot's robot goes into the shop under the name and description given.
			On(ws, 96, call =>
			{
				Account account = call.Account;
				if (Submitted(account).Count >= UploadLimit)
					throw new Refusal(-1, "No more than " + UploadLimit + " robots in the shop");
				Robot robot = account.Robot((uint)call.Get<int>(45));
				shop.Add(new ShopRobot { Id = shop.Count + 1, Maker = account.Name, Name = call.Name(54), Description = call.Name(55), Robot = new Robot { Name = robot.Name, Cubes = robot.Cubes, Colours = robot.Colours }, Submitted = DateTime.UtcNow });
				return None;
			});
			// The robots in the shop, all on the first page, the newest first; no second list.
			On(ws, 86, call =>
			{
				uint page = BitConverter.ToUInt32(call.Get<byte[]>(92), 0);
				MemoryStream listed = new MemoryStream();
				using (BinaryWriter writer = new BinaryWriter(listed))
				{
					List<ShopRobot> robots = page == 1 ? shop.FindAll(r => DateTime.UtcNow - r.Submitted < ShopTime) : new List<ShopRobot>();
					robots.Reverse();
					writer.Write(robots.Count);
					foreach (ShopRobot robot in robots)
						WriteShopRobot(writer, robot);
				}
				return Params(76, listed.ToArray(), 93, BitConverter.GetBytes(0));
			});
			// One robot's cubes and colours.
			On(ws, 87, call =>
			{
				ShopRobot robot = ShopItem(call.Get<int>(94));
				return Params(95, Table("#1458809125", robot.Id, "#1458809109", robot.Robot.Cubes, "#1458809090", robot.Robot.Colours));
			});
			// A copy of a robot in a new garage slot, for a player who owns its cubes.
			On(ws, 55, call =>
			{
				ShopRobot item = ShopItem(call.Get<int>(94));
				Account account = call.Account;
				if (account.Garage.Count >= Catalog.MaxGarageSlots)
					throw new Refusal(Catalog.TooManySlots, "No free garage slot");
				foreach (KeyValuePair<uint, uint> cubes in item.Robot.CubeCounts())
				{
					uint owned;
					account.Cubes.TryGetValue(cubes.Key, out owned);
					if (owned < cubes.Value)
						throw new Refusal(-1, "Not enough cubes of type " + cubes.Key.ToString("x"));
				}
				uint id = 0;
				while (account.Garage.Exists(r => r.Id == id))
					id++;
				account.Garage.Add(new Robot { Id = id, ShopId = item.Id, Name = item.Name, Cubes = item.Robot.Cubes, Colours = item.Robot.Colours });
				item.Copies++;
				return None;
			});
			// The maker takes its robot out of the shop.
			On(ws, 91, call =>
			{
				ShopRobot robot = ShopItem(call.Get<int>(94));
				if (robot.Maker != call.Account.Name)
					throw new Refusal(-1, "Robot shop item " + robot.Id + " isn't " + call.Account.Name + "'s");
				shop.Remove(robot);
				return Params(96, Table("#1458806129", 0, "#1458806126", 0));
			});

			// A promotion code awards its cubes once to each player; the cubes go back in the message.
			On(ws, 107, call =>
			{
				string code = call.Name(122);
				Dictionary<uint, uint> award;
				if (!Promotions.TryGetValue(code, out award))
					return Promotion(PromotionResult.InvalidPromotionId, string.Empty);
				if (!claimed.Add(call.Account.Name + " " + code))
					return Promotion(PromotionResult.AlreadyAwarded, string.Empty);
				int crate;
				if (CratePromotions.TryGetValue(code, out crate))
					call.Account.Crates[crate]++;
				List<string> cubes = new List<string>();
				foreach (KeyValuePair<uint, uint> cube in award)
				{
					uint owned;
					call.Account.Cubes.TryGetValue(cube.Key, out owned);
					call.Account.Cubes[cube.Key] = owned + cube.Value;
					cubes.Add("\"" + cube.Key.ToString("x") + "\":" + cube.Value);
				}
				return Promotion(PromotionResult.Success, "{" + string.Join(",", cubes) + "}");
			});
		}

		// The results of a code as the client numbers them.
		enum PromotionResult
		{
			Success,
			InvalidPromotionId = 2,
			AlreadyAwarded = 5,
		}

		static Dictionary<byte, object> Promotion(PromotionResult result, string message)
		{
			return Params(123, result == PromotionResult.Success, 124, (int)result, 125, true, 126, 0f, 127, string.Empty, 128, message, 133, string.Empty, 155, string.Empty);
		}

		List<ShopRobot> Submitted(Account account)
		{
			return shop.FindAll(r => r.Maker == account.Name);
		}

		ShopRobot ShopItem(int id)
		{
			ShopRobot robot = shop.Find(r => r.Id == id);
			if (robot == null)
				throw new Refusal(-1, "No robot shop item " + id);
			return robot;
		}

		/// <summary>
		/// A robot as the shop's list gives it: number, name, maker, platform, two ratings, the order
		/// it came in, the time left in the shop, no highlight or token, the time since it came in,
		/// no flags, no price, the copies made, no verification, its description, and the count of
		/// each cube type that it is made of.
		/// </summary>
		static void WriteShopRobot(BinaryWriter writer, ShopRobot robot)
		{
			writer.Write(robot.Id);
			writer.Write(robot.Name);
			writer.Write(robot.Maker);
			writer.Write(string.Empty);
			writer.Write(0.0);
			writer.Write(0.0);
			writer.Write(robot.Id);
			writer.Write((robot.Submitted + ShopTime - DateTime.UtcNow).Ticks);
			writer.Write(false);
			writer.Write(string.Empty);
			writer.Write((robot.Submitted - DateTime.UtcNow).Ticks);
			writer.Write(0);
			writer.Write(0);
			writer.Write(robot.Copies);
			writer.Write(false);
			writer.Write(robot.Description);
			Dictionary<uint, uint> counts = robot.Robot.CubeCounts();
			writer.Write(counts.Count);
			foreach (KeyValuePair<uint, uint> cubes in counts)
			{
				writer.Write(cubes.Key);
				writer.Write(cubes.Value);
			}
		}
	}
}
