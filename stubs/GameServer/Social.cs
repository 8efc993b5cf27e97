// The game's servers' stand-in: the social server's operations (friends, parties, clans, settings, seasons) by the client's SocialOperationCode numbers, and the events that they send to the other players concerned.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ExitGames.Client.Photon;

namespace GameServer
{
	public sealed partial class Server
	{
		// The client's SocialReason numbers of the refusals given here.
		const short UserDoesNotExist = 2, AlreadyFriends = 3, NotFriend = 6, InviteAlreadySent = 7, UserIsSelf = 8,
			NotInPlatoon = 14, NotPlatoonLeader = 15, NoInvite = 16, NotInClan = 21, AlreadyInClan = 22, ClanRankTooLow = 23,
			ClanNotFound = 25, ClanClosed = 26, TargetAlreadyInClan = 30, ClanAlreadyExists = 31, InvalidClanName = 32, InviteeInPlatoon = 35;

		// The custom types that the client registers on the social connection: a friend and a party member.
		const byte FriendType = 0, PartyMemberType = 1;

		// The client's ClanRole number of a clan's leader.
		const int ClanLeader = 2;

		readonly Dictionary<string, Clan> clans = new Dictionary<string, Clan>(StringComparer.OrdinalIgnoreCase);

		void RegisterSocial()
		{
			Service social = Service.Social;

			// Friends.
			On(social, 0, InviteFriend);
			On(social, 1, call =>
			{
				Account inviter = Other(call, 1);
				if (!call.Account.Friends.ContainsKey(inviter.Name) || call.Account.Friends[inviter.Name] != FriendState.InvitePending)
					throw new Refusal(NoInvite, "No friend invite from " + inviter.Name);
				call.Account.Friends[inviter.Name] = inviter.Friends[call.Account.Name] = FriendState.Accepted;
				Send(inviter, social, 2, Params(1, call.Account.Name));
				return None;
			});
			On(social, 2, call => Unfriend(call, 3));
			On(social, 3, call => Unfriend(call, 0));
			On(social, 5, call => Unfriend(call, 0));
			On(social, 4, call =>
			{
				List<byte[]> friends = new List<byte[]>();
				List<Hashtable> avatars = new List<Hashtable>();
				foreach (KeyValuePair<string, FriendState> friend in call.Account.Friends)
				{
					Account other = GetAccount(friend.Key);
					friends.Add(FriendWireForm(other.Name, friend.Value, IsOnline(other), other.Clan));
					Hashtable avatar = Avatar(other);
					avatar["#1458747110"] = other.Name;
					avatars.Add(avatar);
				}
				return Params(5, CustomArray(FriendType, friends.ToArray()), 9, avatars.ToArray());
			});

			On(social, 6, call =>
			{
				foreach (string friend in call.Account.Friends.Keys)
					Send(GetAccount(friend), social, 7, Params(1, call.Account.Name, 9, Avatar(call.Account)));
				return None;
			});

			// Parties.
			On(social, 10, InviteToParty);
			On(social, 11, JoinParty);
			On(social, 12, call =>
			{
				// The parties that invited the player hear that the invitee is gone.
				foreach (Party party in call.Account.PartyInvites)
				{
					party.Status.Remove(call.Account.Name);
					foreach (Account member in Members(party, call.Account))
						Send(member, social, 11, Params(1, call.Account.Name));
				}
				call.Account.PartyInvites.Clear();
				return None;
			});
			// Leaving with no party leaves nothing (as after a custom game invitation accepted).
			On(social, 13, call =>
			{
				if (call.Account.Party != null)
					LeaveParty(call.Account);
				return None;
			});
			On(social, 14, call =>
			{
				Party party = OwnParty(call.Account);
				if (!party.Leader.Equals(call.Account.Name, StringComparison.OrdinalIgnoreCase))
					throw new Refusal(NotPlatoonLeader, "Only the party's leader kicks");
				Account kicked = Other(call, 1);
				if (kicked.Party != party)
					throw new Refusal(NotInPlatoon, kicked.Name + " isn't in the party");
				Send(kicked, social, 16, None);
				LeaveParty(kicked);
				return None;
			});
			On(social, 17, call =>
			{
				Party party = OwnParty(call.Account);
				party.Status[call.Account.Name] = call.Get<int>(3);
				foreach (Account member in Members(party, call.Account))
					Send(member, social, 12, Params(1, call.Account.Name, 3, call.Get<int>(3)));
				return None;
			});
			On(social, 18, call => call.Account.Party == null ? None : PartyParams(call.Account.Party));
			On(social, 19, call =>
			{
				if (call.Account.PartyInvites.Count == 0)
					return None;
				Account inviter = GetAccount(call.Account.PartyInvites[call.Account.PartyInvites.Count - 1].Leader);
				return Params(19, inviter.Name, 13, inviter.CustomAvatar, 14, inviter.AvatarId);
			});
			On(social, 59, call =>
			{
				Account other = FindAccount(call.Name(65));
				int result = other == null || !IsOnline(other) ? 4 : other.Party != null ? 3 : 0;
				return Params(66, result);
			});
			On(social, 58, call =>
			{
				Account other = FindAccount(call.Name(65));
				return Params(66, other != null && IsOnline(other) && other.CustomGame == null);
			});

			// Settings.
			On(social, 24, call => Params(30, new Dictionary<string, object>(call.Account.Settings)));
			On(social, 25, call =>
			{
				foreach (KeyValuePair<string, object> setting in call.Get<Dictionary<string, object>>(30, new Dictionary<string, object>()))
					call.Account.Settings[setting.Key] = setting.Value;
				return None;
			});

			// Clans.
			On(social, 31, CreateClan);
			On(social, 32, call =>
			{
				string search = call.Name(39);
				List<Hashtable> found = new List<Hashtable>();
				foreach (Clan clan in clans.Values)
					if (clan.Name.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
						found.Add(Table((byte)31, clan.Name, (byte)32, clan.Description, (byte)34, clan.Type, (byte)35, clan.Ranks.Count));
				return Params(42, found.ToArray());
			});
			On(social, 33, call =>
			{
				if (!call.Parameters.ContainsKey(31))
					return call.Account.Clan == null ? None : ClanParams(clans[call.Account.Clan]);
				return ClanParams(FindClan(call.Name(31)));
			});
			On(social, 43, call =>
			{
				if (call.Account.Clan == null)
					return None;
				Clan clan = clans[call.Account.Clan];
				return Params(31, clan.Name, 32, clan.Description, 34, clan.Type);
			});
			On(social, 34, call => JoinClan(call.Account, FindClan(call.Name(31)), false));
			On(social, 36, call => JoinClan(call.Account, FindClan(call.Name(31)), true));
			On(social, 35, InviteToClan);
			On(social, 37, call =>
			{
				DropClanInvite(call.Account, call.Name(31));
				return None;
			});
			On(social, 44, call =>
			{
				foreach (string clan in call.Account.ClanInvites.ToArray())
					DropClanInvite(call.Account, clan);
				return None;
			});
			On(social, 45, call =>
			{
				Clan clan = OwnClan(call.Account);
				Account invited = Other(call, 1);
				DropClanInvite(invited, clan.Name);
				Send(invited, social, 21, Params(31, clan.Name));
				return None;
			});
			On(social, 39, call =>
			{
				List<Dictionary<byte, object>> invites = new List<Dictionary<byte, object>>();
				foreach (string name in call.Account.ClanInvites)
				{
					Clan clan;
					if (clans.TryGetValue(name, out clan))
						invites.Add(Params(1, clan.Inviters[call.Account.Name], 31, clan.Name, 35, clan.Ranks.Count, 13, false, 14, 0));
				}
				return Params(42, invites.ToArray());
			});
			On(social, 38, call =>
			{
				Clan clan = OwnClan(call.Account);
				if (clan.Ranks[call.Account.Name] != ClanLeader)
					throw new Refusal(ClanRankTooLow, "Only the clan's leader changes ranks");
				Account member = Other(call, 1);
				if (!clan.Ranks.ContainsKey(member.Name))
					throw new Refusal(28, member.Name + " isn't in the clan");
				clan.Ranks[member.Name] = Convert.ToInt32(call.Parameters[38]);
				// A clan has one leader: the one who hands it on becomes an officer, as the members'
				// clients take it.
				if (clan.Ranks[member.Name] == ClanLeader)
					clan.Ranks[call.Account.Name] = ClanLeader - 1;
				SendToClan(clan, 23, Params(1, member.Name, 38, clan.Ranks[member.Name]));
				return None;
			});
			On(social, 40, call =>
			{
				LeaveClan(call.Account);
				return None;
			});
			On(social, 41, call =>
			{
				Clan clan = OwnClan(call.Account);
				if (clan.Ranks[call.Account.Name] == 0)
					throw new Refusal(ClanRankTooLow, "Members don't remove members");
				Account removed = Other(call, 1);
				if (removed.Clan == null || !removed.Clan.Equals(clan.Name, StringComparison.OrdinalIgnoreCase))
					throw new Refusal(28, removed.Name + " isn't in the clan");
				Send(removed, social, 27, None);
				LeaveClan(removed);
				return None;
			});
			On(social, 42, call =>
			{
				Clan clan = OwnClan(call.Account);
				if (call.Parameters.ContainsKey(32))
					clan.Description = call.Name(32);
				if (call.Parameters.ContainsKey(34))
					clan.Type = call.Get<int>(34);
				if (call.Parameters.ContainsKey(33))
					clan.Avatar = call.Get<byte[]>(33);
				if (call.Parameters.ContainsKey(44))
					RenameClan(call.Account, clan, call.Name(44));
				SendToClan(clan, 22, Params(32, clan.Description, 34, clan.Type));
				return None;
			});
			On(social, 46, call =>
			{
				RenameClan(call.Account, OwnClan(call.Account), call.Name(44));
				return None;
			});
			On(social, 57, call =>
			{
				Dictionary<string, int> experience = new Dictionary<string, int>();
				foreach (string member in FindClan(call.Name(31)).Ranks.Keys)
					experience[member] = 0;
				return Params(48, experience);
			});

			// Seasons and battle results: no season played. A battle that has ended is new until its
			// results are marked seen; a match gives no season experience, so its figures are the
			// account's: the season's experience (none) before and after, no part of an award, the
			// robits total, the clans' experience (none) and no brawl multiplier.
			On(social, 50, call => Params(49, DateTime.UtcNow.Month, 63, DateTime.UtcNow.Year, 47, 0, 46, true, 54, 0, 55, 0, 31, call.Account.Clan ?? string.Empty, 57, 0));
			On(social, 51, call => Params(50, call.Account.Currency, 47, 0, 49, DateTime.UtcNow.Month));
			On(social, 52, call => None);
			On(social, 53, call => Params(56, 0, 57, 0, 58, 0, 59, 0, 61, 0, 52, 0, 67, 0, 50, (int)call.Account.Currency, 54, 0, 55, 0, 64, 1f));
			On(social, 54, call => Params(60, call.Account.NewBattleResult));
			On(social, 55, call =>
			{
				call.Account.NewBattleResult = false;
				return Params(60, false);
			});
			On(social, 56, call => None);
		}

		/// <summary>
		/// The friends hear that the account came online or went offline, with their invite state.
		/// </summary>
		void SendFriendStatus(Account account, bool online)
		{
			foreach (string name in account.Friends.Keys)
			{
				Account friend = GetAccount(name);
				Send(friend, Service.Social, 4, Params(1, account.Name, 2, online, 3, (byte)friend.Friends[account.Name]));
			}
		}

		bool IsOnline(Account account)
		{
			lock (sessions)
				return sessions.Exists(s => s.Account == account && s.Service == Service.Social);
		}

		/// <summary>
		/// The other player that the request names under key, who must have signed in.
		/// </summary>
		Account Other(Call call, byte key)
		{
			Account other = FindAccount(call.Name(key));
			if (other == null)
				throw new Refusal(UserDoesNotExist, "No player " + call.Name(key));
			if (other == call.Account)
				throw new Refusal(UserIsSelf, "That is the player's own name");
			return other;
		}

		static Hashtable Avatar(Account account)
		{
			return Table("#1458747091", account.CustomAvatar, "#1458746918", account.AvatarId);
		}

		/// <summary>
		/// A friend in the client's wire form: name, invite state, online and clan.
		/// </summary>
		static byte[] FriendWireForm(string name, FriendState state, bool online, string clan)
		{
			MemoryStream stream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				writer.Write(name);
				writer.Write((int)state);
				writer.Write(online);
				writer.Write(clan ?? string.Empty);
			}
			return stream.ToArray();
		}

		Dictionary<byte, object> InviteFriend(Call call)
		{
			Account friend = Other(call, 1);
			FriendState state;
			if (call.Account.Friends.TryGetValue(friend.Name, out state))
				throw state == FriendState.Accepted ? new Refusal(AlreadyFriends, "Already friends") : new Refusal(InviteAlreadySent, "Invite already sent");
			call.Account.Friends[friend.Name] = FriendState.InviteSent;
			friend.Friends[call.Account.Name] = FriendState.InvitePending;
			Send(friend, Service.Social, 1, Params(1, call.Account.Name, 31, call.Account.Clan ?? string.Empty, 2, IsOnline(call.Account), 9, Avatar(call.Account)));
			Dictionary<byte, object> answer = Params(1, friend.Name, 9, Avatar(friend));
			if (friend.Clan != null)
				answer[31] = friend.Clan;
			return answer;
		}

		/// <summary>
		/// Declining, removing or cancelling: the two are no longer on each other's lists; the other
		/// hears of a declined invite (event 3).
		/// </summary>
		Dictionary<byte, object> Unfriend(Call call, byte eventCode)
		{
			Account friend = Other(call, 1);
			if (!call.Account.Friends.Remove(friend.Name))
				throw new Refusal(NotFriend, friend.Name + " isn't on the friend list");
			friend.Friends.Remove(call.Account.Name);
			if (eventCode != 0)
				Send(friend, Service.Social, eventCode, Params(1, call.Account.Name));
			return None;
		}

		/// <summary>
		/// A party member in the client's wire form (its protobuf contract): name (1), status (2),
		/// avatar (3: custom, id) and the time it joined (4).
		/// </summary>
		byte[] PartyMemberWireForm(Party party, string name)
		{
			Account member = GetAccount(name);
			int status;
			party.Status.TryGetValue(name, out status);
			MemoryStream avatar = new MemoryStream();
			Field(avatar, 1, member.CustomAvatar ? 1 : 0);
			Field(avatar, 2, member.AvatarId);
			MemoryStream entry = new MemoryStream();
			byte[] nameBytes = Encoding.UTF8.GetBytes(name);
			Field(entry, 1, nameBytes);
			Field(entry, 2, status);
			Field(entry, 3, avatar.ToArray());
			Field(entry, 4, 0);
			return entry.ToArray();
		}

		static void Field(MemoryStream stream, int field, long value)
		{
			Varint(stream, (ulong)(field << 3));
			Varint(stream, (ulong)value);
		}

		static void Field(MemoryStream stream, int field, byte[] value)
		{
			Varint(stream, (ulong)(field << 3 | 2));
			Varint(stream, (ulong)value.Length);
			stream.Write(value, 0, value.Length);
		}

		static void Varint(MemoryStream stream, ulong value)
		{
			do
			{
				byte next = (byte)(value & 0x7f);
				value >>= 7;
				stream.WriteByte(value != 0 ? (byte)(next | 0x80) : next);
			}
			while (value != 0);
		}

		object PartyMember(Party party, string name)
		{
			return CustomArray(PartyMemberType, PartyMemberWireForm(party, name)).GetValue(0);
		}

		Dictionary<byte, object> PartyParams(Party party)
		{
			List<byte[]> members = new List<byte[]>();
			foreach (string member in party.Members)
				members.Add(PartyMemberWireForm(party, member));
			return Params(16, party.Id, 17, party.Leader, 7, CustomArray(PartyMemberType, members.ToArray()));
		}

		static Party OwnParty(Account account)
		{
			if (account.Party == null)
				throw new Refusal(NotInPlatoon, "Not in a party");
			return account.Party;
		}

		IEnumerable<Account> Members(Party party, Account except)
		{
			foreach (string name in party.Members.ToArray())
				if (!name.Equals(except.Name, StringComparison.OrdinalIgnoreCase))
					yield return GetAccount(name);
		}

		/// <summary>
		/// Invites a player to the inviter's party, which starts with the inviter as its leader.
		/// </summary>
		Dictionary<byte, object> InviteToParty(Call call)
		{
			Account invitee = Other(call, 1);
			if (invitee.Party != null)
				throw new Refusal(InviteeInPlatoon, invitee.Name + " is in a party already");
			Party party = call.Account.Party;
			if (party == null)
			{
				party = call.Account.Party = new Party { Id = Guid.NewGuid().ToString(), Leader = call.Account.Name };
				party.Members.Add(call.Account.Name);
				party.Status[call.Account.Name] = 1;
			}
			if (!invitee.PartyInvites.Contains(party))
				invitee.PartyInvites.Add(party);
			party.Status[invitee.Name] = 0;
			Send(invitee, Service.Social, 9, Params(19, call.Account.Name, 13, call.Account.CustomAvatar, 14, call.Account.AvatarId));
			return Params(16, party.Id, 15, PartyMember(party, invitee.Name));
		}

		/// <summary>
		/// Joins the party of the latest invite; its members hear of the new member, and that it is ready.
		/// </summary>
		Dictionary<byte, object> JoinParty(Call call)
		{
			Account account = call.Account;
			if (account.PartyInvites.Count == 0)
				throw new Refusal(NoInvite, "No party invite");
			Party party = account.PartyInvites[account.PartyInvites.Count - 1];
			account.PartyInvites.Clear();
			if (account.Party != null)
				LeaveParty(account);
			party.Members.Add(account.Name);
			party.Status[account.Name] = 1;
			account.Party = party;
			foreach (Account member in Members(party, account))
			{
				Send(member, Service.Social, 10, Params(15, PartyMember(party, account.Name)));
				// The inviter, who holds the invitee since the invite, hears that it is ready.
				Send(member, Service.Social, 12, Params(1, account.Name, 3, 1));
			}
			return PartyParams(party);
		}

		/// <summary>
		/// The others hear that the member left (11), of a new leader (13), or that the party is
		/// gone when one member would be left (14); a party that is gone cancels the invites to it
		/// (15, with the leader who invited).
		/// </summary>
		void LeaveParty(Account account)
		{
			Party party = OwnParty(account);
			party.Members.RemoveAll(m => m.Equals(account.Name, StringComparison.OrdinalIgnoreCase));
			party.Status.Remove(account.Name);
			account.Party = null;
			if (party.Members.Count <= 1)
				foreach (Account invited in accounts.Values)
					if (invited.PartyInvites.Remove(party))
						Send(invited, Service.Social, 15, Params(19, party.Leader));
			if (party.Members.Count == 1)
			{
				Account last = GetAccount(party.Members[0]);
				last.Party = null;
				party.Members.Clear();
				Send(last, Service.Social, 14, Params(16, party.Id));
				return;
			}
			bool newLeader = party.Leader.Equals(account.Name, StringComparison.OrdinalIgnoreCase) && party.Members.Count > 0;
			if (newLeader)
				party.Leader = party.Members[0];
			foreach (Account member in Members(party, account))
			{
				Send(member, Service.Social, 11, Params(1, account.Name));
				if (newLeader)
					Send(member, Service.Social, 13, Params(17, party.Leader));
			}
		}

		Clan FindClan(string name)
		{
			Clan clan;
			if (!clans.TryGetValue(name ?? string.Empty, out clan))
				throw new Refusal(ClanNotFound, "No clan " + name);
			return clan;
		}

		Clan OwnClan(Account account)
		{
			if (account.Clan == null)
				throw new Refusal(NotInClan, "Not in a clan");
			return clans[account.Clan];
		}

		/// <summary>
		/// A clan member in the form that the client reads: name, state, avatar, rank, online and
		/// season experience.
		/// </summary>
		Hashtable ClanMemberTable(Clan clan, string name)
		{
			Account member = GetAccount(name);
			return Table("#1458828877", member.Name, "#1458829754", 1, "#1458747091", member.CustomAvatar, "#1458746918", member.AvatarId,
				"#1458829740", clan.Ranks[name], "#1458829721", IsOnline(member), "#1458829718", 0);
		}

		Dictionary<byte, object> ClanParams(Clan clan)
		{
			List<Hashtable> members = new List<Hashtable>();
			foreach (string member in clan.Ranks.Keys)
				members.Add(ClanMemberTable(clan, member));
			return Params(36, members.ToArray(), 51, 0f, 31, clan.Name, 32, clan.Description, 34, clan.Type);
		}

		/// <summary>
		/// The friends hear of the account's clan, or of none (8).
		/// </summary>
		void SendClanToFriends(Account account)
		{
			foreach (string friend in account.Friends.Keys)
				Send(GetAccount(friend), Service.Social, 8, Params(1, account.Name, 31, account.Clan ?? string.Empty));
		}

		void SendToClan(Clan clan, byte code, Dictionary<byte, object> parameters, Account except = null)
		{
			foreach (string member in clan.Ranks.Keys)
				if (GetAccount(member) != except)
					Send(GetAccount(member), Service.Social, code, parameters);
		}

		Dictionary<byte, object> CreateClan(Call call)
		{
			string name = call.Name(31).Trim();
			if (name.Length == 0)
				throw new Refusal(InvalidClanName, "A clan needs a name");
			if (clans.ContainsKey(name))
				throw new Refusal(ClanAlreadyExists, "The clan name " + name + " is taken");
			if (call.Account.Clan != null)
				throw new Refusal(AlreadyInClan, "Already in a clan");
			Clan clan = new Clan { Name = name, Description = call.Name(32), Type = call.Get<int>(34), Avatar = call.Get<byte[]>(33) };
			clan.Ranks[call.Account.Name] = ClanLeader;
			clans.Add(name, clan);
			call.Account.Clan = name;
			SendClanToFriends(call.Account);
			return None;
		}

		/// <summary>
		/// Joins a clan: an open one, or by accepting an invite. The members hear of the new member.
		/// </summary>
		Dictionary<byte, object> JoinClan(Account account, Clan clan, bool byInvite)
		{
			if (account.Clan != null)
				throw new Refusal(AlreadyInClan, "Already in a clan");
			if (byInvite ? !account.ClanInvites.Contains(clan.Name) : clan.Type != 0)
				throw new Refusal(byInvite ? NoInvite : ClanClosed, "The clan " + clan.Name + " takes members by invite");
			DropClanInvite(account, clan.Name);
			clan.Ranks[account.Name] = 0;
			account.Clan = clan.Name;
			SendClanToFriends(account);
			SendToClan(clan, 28, Params(1, ClanMemberTable(clan, account.Name)), account);
			return ClanParams(clan);
		}

		Dictionary<byte, object> InviteToClan(Call call)
		{
			Clan clan = OwnClan(call.Account);
			Account invitee = Other(call, 1);
			if (invitee.Clan != null)
				throw new Refusal(TargetAlreadyInClan, invitee.Name + " is in a clan already");
			if (!invitee.ClanInvites.Contains(clan.Name))
				invitee.ClanInvites.Add(clan.Name);
			clan.Inviters[invitee.Name] = call.Account.Name;
			Send(invitee, Service.Social, 20, Params(1, call.Account.Name, 31, clan.Name, 35, clan.Ranks.Count, 13, call.Account.CustomAvatar, 14, call.Account.AvatarId));
			return Params(1, invitee.Name, 13, invitee.CustomAvatar, 14, invitee.AvatarId, 48, 0);
		}

		void DropClanInvite(Account account, string clanName)
		{
			account.ClanInvites.RemoveAll(c => c.Equals(clanName, StringComparison.OrdinalIgnoreCase));
			Clan clan;
			if (clans.TryGetValue(clanName, out clan))
				clan.Inviters.Remove(account.Name);
		}

		/// <summary>
		/// The members hear that one left (24), with the new leader when it was the leader; the last
		/// member's leaving ends the clan.
		/// </summary>
		void LeaveClan(Account account)
		{
			Clan clan = OwnClan(account);
			bool wasLeader = clan.Ranks[account.Name] == ClanLeader;
			clan.Ranks.Remove(account.Name);
			account.Clan = null;
			SendClanToFriends(account);
			if (clan.Ranks.Count == 0)
			{
				clans.Remove(clan.Name);
				return;
			}
			Dictionary<byte, object> left = Params(1, account.Name);
			if (wasLeader)
			{
				string leader = new List<string>(clan.Ranks.Keys)[0];
				clan.Ranks[leader] = ClanLeader;
				left[45] = leader;
			}
			SendToClan(clan, 24, left);
		}

		void RenameClan(Account account, Clan clan, string newName)
		{
			newName = (newName ?? string.Empty).Trim();
			if (clan.Ranks[account.Name] != ClanLeader)
				throw new Refusal(ClanRankTooLow, "Only the clan's leader renames it");
			if (newName.Length == 0)
				throw new Refusal(InvalidClanName, "A clan needs a name");
			if (clans.ContainsKey(newName) && !newName.Equals(clan.Name, StringComparison.OrdinalIgnoreCase))
				throw new Refusal(ClanAlreadyExists, "The clan name " + newName + " is taken");
			string oldName = clan.Name;
			clans.Remove(oldName);
			clan.Name = newName;
			clans[newName] = clan;
			foreach (string member in clan.Ranks.Keys)
			{
				GetAccount(member).Clan = newName;
				SendClanToFriends(GetAccount(member));
			}
			foreach (string invited in clan.Inviters.Keys)
			{
				List<string> invites = GetAccount(invited).ClanInvites;
				invites[invites.IndexOf(oldName)] = newName;
			}
			SendToClan(clan, 26, Params(31, oldName, 44, newName, 1, account.Name));
		}
	}
}
