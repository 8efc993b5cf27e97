// The game's servers' stand-in: the chat server's operations (channels, messages, ignores, sanctions) by the client's ChatOperationCode numbers, and the single-player server's.
using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;

namespace GameServer
{
	public sealed partial class Server
	{
		// The client's ChatReturnCode numbers of the refusals given here.
		const short ChatUserDoesNotExist = 5, ChannelExists = 13, IncorrectPassword = 14, ChannelNotExists = 15;

		// The chat channels by name, each with its type and members.
		readonly Dictionary<string, ChatChannel> channels = new Dictionary<string, ChatChannel>(StringComparer.OrdinalIgnoreCase);

		sealed class ChatChannel
		{
			public string Name;
			public int Type;
			public string Password;
			public readonly List<string> Members = new List<string>();
		}

		void RegisterChat()
		{
			Service chat = Service.Chat;
			On(chat, 1, call => Params(17, JoinChannel(call.Account, call.Name(3), call.Get<int>(1), call.Name(16))));
			On(chat, 4, call =>
			{
				if (channels.ContainsKey(call.Name(3)))
					throw new Refusal(ChannelExists, "The channel " + call.Name(3) + " exists");
				JoinChannel(call.Account, call.Name(3), 2, call.Name(16));
				return None;
			});
			On(chat, 5, call =>
			{
				ChatChannel channel;
				if (channels.TryGetValue(call.Name(3), out channel) && channel.Members.Remove(call.Account.Name))
					foreach (string member in channel.Members)
						Send(GetAccount(member), chat, 5, Params(3, channel.Name, 22, call.Account.Name));
				return None;
			});
			On(chat, 2, call =>
			{
				ChatChannel channel;
				if (!channels.TryGetValue(call.Name(3), out channel) || !channel.Members.Contains(call.Account.Name))
					throw new Refusal(ChannelNotExists, "Not in the channel " + call.Name(3));
				foreach (string member in channel.Members)
				{
					Account other = GetAccount(member);
					if (other != call.Account && !other.BlockedNames.Contains(call.Account.Name))
						Send(other, chat, 1, Params(3, channel.Name, 1, channel.Type, 5, call.Account.Name, 2, call.Name(2)));
				}
				return None;
			});
			On(chat, 3, call =>
			{
				Account receiver = FindAccount(call.Name(7));
				if (receiver == null)
					throw new Refusal(ChatUserDoesNotExist, "No player " + call.Name(7));
				if (!receiver.BlockedNames.Contains(call.Account.Name))
					Send(receiver, chat, 2, Params(5, call.Account.Name, 7, receiver.Name, 2, call.Name(2)));
				return None;
			});
			On(chat, 6, call => None);
			On(chat, 7, call => None);
			On(chat, 8, call => Params(15, new List<string>(call.Account.BlockedNames).ToArray()));
			On(chat, 9, call =>
			{
				call.Account.BlockedNames.Add(call.Name(7));
				return None;
			});
			On(chat, 10, call =>
			{
				call.Account.BlockedNames.Remove(call.Name(7));
				return None;
			});
			On(chat, 11, call => Params(18, Subscribed(call.Account)));
			On(chat, 12, call => Params(18, Subscribed(call.Account)));
			On(chat, 13, call =>
			{
				List<string> names = new List<string>();
				foreach (ChatChannel channel in channels.Values)
					if (channel.Type == 1)
						names.Add(channel.Name);
				return Params(20, names.ToArray());
			});
			On(chat, 14, call =>
			{
				Account other = FindAccount(call.Name(22));
				int status = other == null ? 1 : other.BlockedNames.Contains(call.Account.Name) ? 2 : 0;
				return Params(27, status, 22, other == null ? call.Name(22) : other.Name);
			});
			On(chat, 15, call => Params(28, false));

			// The single-player server: the robots of a practice battle, its awards and season
			// experience.
			Service single = Service.SinglePlayer;
			On(single, 14, call => Params(10, PracticePlayers(call.Account)));
			On(single, 15, call => None);
			On(single, 17, call => Params(14, 0));
		}

		/// <summary>
		/// Joins (or opens) a channel; its members hear of the new one. Answers the channel in the
		/// form that the client reads: name, members, type.
		/// </summary>
		Hashtable JoinChannel(Account account, string name, int type, string password)
		{
			ChatChannel channel;
			if (!channels.TryGetValue(name, out channel))
			{
				channel = new ChatChannel { Name = name, Type = type, Password = password ?? string.Empty };
				channels.Add(name, channel);
			}
			else if (channel.Password.Length > 0 && channel.Password != password)
			{
				throw new Refusal(IncorrectPassword, "Wrong password for the channel " + name);
			}
			if (!channel.Members.Contains(account.Name))
			{
				foreach (string member in channel.Members)
					Send(GetAccount(member), Service.Chat, 4, Params(3, channel.Name, 22, account.Name, 23, 0, 24, false, 25, account.AvatarId));
				channel.Members.Add(account.Name);
			}
			return ChannelTable(channel);
		}

		Hashtable ChannelTable(ChatChannel channel)
		{
			List<Hashtable> members = new List<Hashtable>();
			foreach (string name in channel.Members)
			{
				Account member = GetAccount(name);
				members.Add(Table("#1458747110", member.Name, "#1458747091", false, "#1458746937", 0, "#1458746918", member.AvatarId));
			}
			return Table("#1458747028", channel.Name, "#1458747014", members.ToArray(), "#1458747124", channel.Type);
		}

		Hashtable[] Subscribed(Account account)
		{
			List<Hashtable> joined = new List<Hashtable>();
			foreach (ChatChannel channel in channels.Values)
				if (channel.Members.Contains(account.Name))
					joined.Add(ChannelTable(channel));
			return joined.ToArray();
		}

		/// <summary>
		/// The players of a practice battle: the player (team 0) and two opponents (team 1), each
		/// with the player's selected robot, in the form that the client reads.
		/// </summary>
		static byte[] PracticePlayers(Account account)
		{
			MemoryStream stream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				string[] names = { account.Name, "Bot 1", "Bot 2" };
				writer.Write(names.Length);
				foreach (string name in names)
				{
					Robot robot = account.Robot(account.SelectedRobot);
					writer.Write(name);
					writer.Write(1);
					writer.Write(robot.Id.ToString());
					writer.Write(robot.Cubes.Length);
					writer.Write(robot.Cubes);
					writer.Write(0);
					writer.Write(name == account.Name ? 0 : 1);
					writer.Write(name != account.Name);
					writer.Write(robot.Name);
					writer.Write(1);
					writer.Write(robot.WeaponOrder.Length);
					foreach (int weapon in robot.WeaponOrder)
						writer.Write(weapon);
					writer.Write(robot.Colours.Length);
					writer.Write(robot.Colours);
					writer.Write(false);
				}
			}
			return stream.ToArray();
		}
	}
}
