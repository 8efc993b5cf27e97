/*
 * Registers three console commands for the friends list, keeps a set of friend names, and sends
 * add-friend requests. After injection, the commands are registered and ServiceHub is asked for
 * the list, which replaces friendNames when it arrives; OnFrameworkDestroyed unregisters the same
 * three names. Adding a friend goes from OnAddFriendCommand to a FriendListRequest2 on Bus, then
 * to OnFriendListReceived, which calls the subclass's OnFriendAccepted or else SendInvite. Invite
 * answers that report IsConnected replace friendNames with the returned Tags.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Robocraft.GUI;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;

internal abstract class FriendsPresenterBase : IInitialize, IWaitForFrameworkDestruction
{
	[Inject]
	internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
	{
		get
		{
			return this.requestFactory;
		}
		private set
		{
			this.requestFactory = value;
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Svelto.ServiceLayer.IServiceRequestFactory requestFactory;

	[Inject]
	internal CommandRouter Commands
	{
		get
		{
			return this.commands;
		}
		private set
		{
			this.commands = value;
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CommandRouter commands;

	[Inject]
	internal ChatPreferences ServiceHub
	{
		get
		{
			return this.serviceHub;
		}
		private set
		{
			this.serviceHub = value;
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ChatPreferences serviceHub;

	[Inject]
	internal SocialChatPresenter Notifications
	{
		get
		{
			return this.notifications;
		}
		private set
		{
			this.notifications = value;
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SocialChatPresenter notifications;

	[Inject]
	internal ServiceContext Bus
	{
		private get
		{
			return this.bus;
		}
		set
		{
			this.bus = value;
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ServiceContext bus;

	[Inject]
	internal ICommandFactory Commander
	{
		private get
		{
			return this.commander;
		}
		set
		{
			this.commander = value;
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ICommandFactory commander;


	/// <summary>
	/// Starts with CurrentCultureIgnoreCase, so lookups ignore case. Each answer that replaces this
	/// set brings its own set, and after that the case rule is whatever that set uses.
	/// </summary>
	HashSet<string>			friendNames = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

	protected abstract void OnFriendAccepted(string friendName);

	void IInitialize.OnDependenciesInjected()
	{
		// FriendsList is bound to OnAddFriendCommand; the other two commands use the inline
		// handlers below.
		this.Commands.Register("FriendsList", CommandRouter.RegisteredCommand.CommandAccess.Everyone, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458757967)), new Func<string, bool>(this.OnAddFriendCommand), 0, int.MaxValue);
		this.Commands.Register(
			"FriendsRemove",
			CommandRouter.RegisteredCommand.CommandAccess.Everyone,
			StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458757798)),
			delegate(string s)
			{
				// An empty argument returns false. Every other path returns true, even when no
				// request is sent.
				if (string.IsNullOrEmpty(s))
					return false;
				
				// Only the first space-separated word is used, so "Bob extra" targets Bob, and a
				// leading space gives an empty name.
				string name = s.Split(' ')[0];
				// The check is made only against the cached set, so a name missing from it is
				// reported as not found without asking the server.
				if (!this.friendNames.Contains(name))
				{
					this.Commands.Print("Player not found in friends list.");
					return true;
				}
				
				// The request goes through ServiceHub cast to a request factory, and failures go
				// to ErrorReporter.pdf.
				var serviceRequest = ((Svelto.ServiceLayer.IServiceRequestFactory)this.ServiceHub).Create<FriendInviteRequest, string>(name);
				serviceRequest.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<SessionEntry>(delegate(SessionEntry answer)
				{
					if (answer.IsConnected)
					{
						// A connected answer's Tags replace the whole cached set.
						this.friendNames = answer.Tags;
						this.Notifications.ShowError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458758550)));
					}
					else
						this.Commands.Print(answer.SessionName);
				}, ErrorReporter.pdf)).Execute();
				return true;
			},
			0,
			int.MaxValue);
		this.Commands.Register(
			"GameCode",
			CommandRouter.RegisteredCommand.CommandAccess.Everyone,
			StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458757876)),
			delegate(string s)
			{
				// Joins the cached names with ", " after a lookup-table heading. For example,
				// {Ann, Bob} gives the heading, a space, then "Ann, Bob", in HashSet enumeration
				// order.
				if (this.friendNames.Count > 0)
				{
					StringBuilder friendsList = new StringBuilder();
					friendsList.Append(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458758655)));
					friendsList.Append(' ');
					bool first = true;
					foreach (var friend in this.friendNames)
					{
						if (!first)
							friendsList.Append(", ");
						else
							first = false;
						friendsList.Append(friend);
					}
					this.Notifications.ShowError(friendsList.ToString());
				}
				else
					this.Notifications.ShowError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458758616)));
				return true;
			},
			0,
			int.MaxValue);
		//Get the Friends List
		((Svelto.ServiceLayer.IServiceRequestFactory)this.ServiceHub).Create<FriendListRequest4>().SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<HashSet<string>>(delegate(HashSet<string> answer)
		{
			// Replaces the set outright. Until this answer arrives, friendNames is the empty
			// initial set, so IsFriend returns false for every name.
			this.friendNames = answer;
		}, delegate(Svelto.ServiceLayer.ServiceBehaviour behaviour)
		{
			// A failure is only logged, to both Logger and the console; the cached set stays as it
			// was.
			Logger.LogError(behaviour.errorTitle, behaviour.errorBody, null, null);
			Utility.Console.LogError(behaviour.errorTitle + " :: " + behaviour.errorBody);
		})).Execute();
	}

	public void OnFrameworkDestroyed()
	{
		// These must match the three names registered in OnDependenciesInjected.
		this.Commands.Unregister("FriendsList");
		this.Commands.Unregister("FriendsRemove");
		this.Commands.Unregister("GameCode");
	}

	public bool IsFriend(string friendName)
	{
		return this.friendNames.Contains(friendName);
	}

	private bool OnAddFriendCommand(string command)
	{
		if (string.IsNullOrEmpty(command))
		{
			return false;
		}
		string text = command.Split(new char[]
		{
			' '
		})[0];
		// Comparing the lowercased names rejects the user's own name in any letter case.
		if (text.ToLower() == Authentication.User.Instance().Username.ToLower())
		{
			this.Commands.Print(StringLookup.Lookup(1458757844));
			return true;
		}
		// Uses the cached set's comparer.
		if (this.friendNames.Contains(text))
		{
			this.Commands.Print(StringLookup.Lookup(1458757684));
			return true;
		}
		((Svelto.ServiceLayer.IServiceRequestFactory)this.Bus).Create<FriendListRequest2>().SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<FriendListHolder>(delegate(FriendListHolder answer)
		{
			this.OnFriendListReceived(answer.Friends, text);
		}, this.OnInviteFailed)).Execute();
		// Returns true before the server answers; the outcome arrives later through
		// OnFriendListReceived or OnInviteFailed.
		return true;
	}

	private void OnFriendListReceived(IList<Friend> friends, string friendName)
	{
		// An accepted entry goes to the subclass. Any other status, or no entry at all, sends an
		// invite that shows the invitation-sent message.
		if (FriendsPresenterBase.IsFriendAccepted(friends, friendName))
		{
			this.OnFriendAccepted(friendName);
			return;
		}
		this.SendInvite(friendName, false);
	}

	protected void CheckFriendStatus(string friendName)
	{
		// The success handler ignores the returned list and always sends an invite with
		// showSuccess set to true.
		Svelto.ServiceLayer.IServiceRequest serviceRequest = ((Svelto.ServiceLayer.IServiceRequestFactory)this.Bus).Create<FriendsByNameRequest, string>(friendName)
			.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<IList<Friend>>(delegate(IList<Friend> answer)
			{
				this.SendInvite(friendName, true);
			}, delegate(Svelto.ServiceLayer.ServiceBehaviour behaviour)
			{
				// On failure, an empty alternative action and a lookup-table message are attached
				// before the error is reported.
				behaviour.SetAlternativeBehaviour(delegate
				{
				}, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458747609)));
				ErrorReporter.pdf(behaviour);
			}));
		serviceRequest.Execute();
	}

	protected static bool IsFriendAccepted(IList<Friend> friends, string friendName)
	{
		bool result = false;
		// Stops at the first case-insensitive name match, so only that entry's status counts, and
		// no match returns false. For example, the entries bob (Pending) and Bob (Accepted) looked
		// up as "BOB" give false.
		for (int i = 0; i < friends.Count; i++)
		{
			Friend friend = friends[i];
			if (friend.Name.Equals(friendName, StringComparison.InvariantCultureIgnoreCase))
			{
				result = (friend.InviteStatus == FriendInviteStatus.Accepted);
				break;
			}
		}
		return result;
	}

	protected void SendInvite(string friendName, bool showSuccess)
	{
		((Svelto.ServiceLayer.IServiceRequestFactory)this.ServiceHub).Create<FriendInviteAction, string>(friendName).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<SessionEntry>(delegate(SessionEntry answer)
		{
			// showSuccess selects the message shown in HandleInviteAnswer.
			this.HandleInviteAnswer(answer, showSuccess);
		}, this.OnInviteFailed)).Execute();
	}

	private void HandleInviteAnswer(SessionEntry answer, bool showSuccess)
	{
		if (answer.IsConnected)
		{
			this.friendNames = answer.Tags;
			SocialChatPresenter presenter = this.Notifications;
			StringTable stringTable = StringTableBase<StringTable>.Instance;
			string key;
			// True, from CheckFriendStatus, shows the added-to-list text. False, from
			// OnFriendListReceived, shows the invitation-sent text. Both go through GetString and
			// ShowError.
			if (showSuccess)
			{
				key = "Your friend has been added to your friends list";
			}
			else
			{
				key = "Friend Invitation sent.";
			}
			presenter.ShowError(stringTable.GetString(key));
		}
		else
		{
			// A non-connected answer only prints its SessionName to the console.
			this.Commands.Print(answer.SessionName);
		}
	}

	private void OnInviteFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour)
	{
		// Error code 5 gets its own lookup message; every other code goes to ErrorReporter.pdf.
		if (behaviour.errorCode == 5)
		{
			this.Notifications.ShowError(StringLookup.Lookup(1458757714));
			return;
		}
		ErrorReporter.pdf(behaviour);
	}
}
