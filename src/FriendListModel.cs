using System;
using System.Collections;
using System.Collections.Generic;
using Robocraft.GUI;
using Svelto.ServiceLayer;

/// <summary>
/// The friend list as the friend screen shows it: friends with an open invite first, then those
/// online, then those offline, each group under a header. A friend can be invited to a party
/// while online, accepted, not already in the party, and while the player is neither
/// matchmaking nor in the battle countdown.
/// </summary>
internal class FriendListModel : ObservableDataSource
{
	protected List<Friend> friends;

	protected readonly List<ExpandeableListHeaderData> headerData = new List<ExpandeableListHeaderData>();

	private readonly IServiceRequestFactory requestFactory;

	private RosterList party;

	private bool matchmaking;

	private bool inBattleCountdown;

	public FriendListModel(ServiceContext context, IServiceRequestFactory requestFactory, ImageLoader imageLoader, AvatarObserverHub observerHub)
	{
		// The friend list is the social server's, whose requests the service context builds.
		this.requestFactory = context;
	}

	public override int GetCount(int section)
	{
		if (section == 0 && friends != null)
		{
			return friends.Count;
		}
		return 0;
	}

	public override T GetData<T>(int index, int section)
	{
		if (typeof(T) == typeof(ExpandeableListHeaderData))
		{
			return (T)(object)headerData[index];
		}
		if (typeof(T) == typeof(FriendEntry))
		{
			Friend friend = friends[index];
			return (T)(object)new FriendEntry(friend, CanInvite(friend));
		}
		return default(T);
	}

	public void SetInviteRules(RosterList roster)
	{
		party = roster;
	}

	public void SetMatchmakingFlag(bool isMatchmaking)
	{
		matchmaking = isMatchmaking;
	}

	public void SetBattleFlag(bool isInBattleCountdown)
	{
		inBattleCountdown = isInBattleCountdown;
	}

	private bool CanInvite(Friend friend)
	{
		bool inParty = party != null && party.ContainsMember(friend.Name);
		return friend.IsOnline && friend.InviteStatus == FriendInviteStatus.Accepted && !inParty && !matchmaking && !inBattleCountdown;
	}

	public override void WaitForService(Action onLoaded, Action<ServiceBehaviour> onFailed)
	{
		requestFactory.Create<FriendListRequest2>().SetAnswer(new ServiceAnswer<FriendListHolder>(delegate(FriendListHolder holder)
		{
			SetFriends(holder.Friends);
			onLoaded();
			RaiseChanged();
		}, onFailed)).Execute();
	}

	/// <summary>
	/// A load as a task: it ends when the list is loaded or the load failed.
	/// </summary>
	public IEnumerator CreateTaskRoutine(Action onLoaded, Action<ServiceBehaviour> onFailed)
	{
		bool done = false;
		WaitForService(delegate
		{
			done = true;
			onLoaded();
		}, delegate(ServiceBehaviour behaviour)
		{
			done = true;
			onFailed(behaviour);
		});
		while (!done)
		{
			yield return null;
		}
	}

	public void Dispose()
	{
		friends = null;
		headerData.Clear();
	}

	private void SetFriends(IList<Friend> all)
	{
		List<Friend> invites = new List<Friend>();
		List<Friend> online = new List<Friend>();
		List<Friend> offline = new List<Friend>();
		for (int i = 0; i < all.Count; i++)
		{
			Friend friend = all[i];
			if (friend.InviteStatus == FriendInviteStatus.InvitePending || friend.InviteStatus == FriendInviteStatus.InviteSent)
			{
				invites.Add(friend);
			}
			else if (friend.IsOnline)
			{
				online.Add(friend);
			}
			else
			{
				offline.Add(friend);
			}
		}
		friends = new List<Friend>(all.Count);
		headerData.Clear();
		AddGroup(invites, StringTableBase<StringTable>.Instance.GetString("strFriendInvites"));
		AddGroup(online, StringTableBase<StringTable>.Instance.GetString("strFriendsOnline"));
		AddGroup(offline, StringTableBase<StringTable>.Instance.GetString("strFriendsOffline"));
	}

	private void AddGroup(List<Friend> group, string headerText)
	{
		if (group.Count > 0)
		{
			headerData.Add(new ExpandeableListHeaderData(friends.Count, true, headerText, headerData.Count));
			friends.AddRange(group);
		}
	}
}
