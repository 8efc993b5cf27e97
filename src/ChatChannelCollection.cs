/*
 * Keeps the client's chat channels in one dictionary keyed by a CaseInsensitiveKey built from each
 * channel's name and ChannelType. Every add calls ChatNotifier.OnChannelSelected and every remove
 * calls OnChannelDeselected. Server requests are made through the injected factory and answered
 * asynchronously: success callbacks add, replace or update entries, and failures go to
 * ErrorReporter or show a localized error. OnDependenciesInjected must run before any
 * SubscriptionHandler is built, because it supplies the connection each new handler receives.
 * Lookups that return the first match follow the dictionary's enumeration order.
 */
using Svelto.IoC;
using Svelto.ServiceLayer;
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class ChatChannelCollection : IInitialize, IEnumerable<ChatChannel>, IEnumerable
{
	/// <summary>
	/// Holds one entry per name/type pair. Dictionary.Add throws on a second equal key, so code
	/// that might repeat a key must check or remove first, as ReplaceChannel does.
	/// </summary>
	private readonly Dictionary<CaseInsensitiveKey, ChatChannel> channels = new Dictionary<CaseInsensitiveKey, ChatChannel>();

	[Inject]
	internal ApplicationContextProvider ChatConfigProvider
	{
		private get;
        set;
	}

	[Inject]
	internal SocialChatPresenter ChatNotifier
	{
		private get;
        set;
	}

	/// <summary>
	/// Used only after a cast to IServiceRequestFactory, which creates every request in this class.
	/// The cast throws if the injected object does not implement that interface.
	/// </summary>
	[Inject]
	internal ChatPreferences ServiceFactory
	{
		get;
        set;
	}

	/// <summary>
	/// Set in OnDependenciesInjected and passed to every SubscriptionHandler. Handlers built before
	/// that call receive null.
	/// </summary>
	private IChatConnection connection;

	public int GetChannelCount()
	{
		return channels.Count;
	}

	void IInitialize.OnDependenciesInjected()
	{
		connection = ChatConfigProvider.GetContext();
	}

	/// <summary>
	/// Enumerates the live dictionary values, so adding or removing a channel while a caller is
	/// still enumerating throws InvalidOperationException.
	/// </summary>
	public IEnumerator<ChatChannel> GetEnumerator()
	{
		return channels.Values.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// <summary>
	/// Adds the handler immediately, with an empty member array and no server request. AddChannel
	/// throws if a channel with the same recipient and type is already stored.
	/// </summary>
	public SubscriptionHandler CreateLocalChannel(string recipient, ChannelType channelType)
	{
		Utility.Console.Log("Creating private chat channel ");
		ClanMemberInfo[] members = new ClanMemberInfo[0];
		SubscriptionHandler chatChannel = new SubscriptionHandler(ChatNotifier, connection, recipient, channelType, members);
		AddChannel(chatChannel);
		return chatChannel;
	}

	/// <summary>
	/// The entry is removed only after the server answers with success. On failure the error goes
	/// to ErrorReporter.pdf and the channel stays in the collection.
	/// </summary>
	public void LeaveChannel(ChatChannel channel)
	{
		Utility.Console.Log("Adding bot chat channel " + channel.Key());
		IRequestPayload request = ((IServiceRequestFactory)ServiceFactory).Create<IRequestPayload>();
		request.Inject(new CaseInsensitiveKey(channel.Name(), channel.GetChannelType()));
		request.SetAnswer(new ServiceAnswer(() => OnChannelLeft(channel), ErrorReporter.pdf));
		request.Execute();
	}

	private void OnChannelLeft(ChatChannel channel)
	{
		RemoveChannelByKey(new CaseInsensitiveKey(channel.Name(), channel.GetChannelType()));
	}

	/// <summary>
	/// Unlike LeaveChannel, this removes the entry at once without contacting the server.
	/// </summary>
	internal void RemoveChannel(ChatChannel channel)
	{
		RemoveChannelByKey(new CaseInsensitiveKey(channel.Name(), channel.GetChannelType()));
	}

	/// <summary>
	/// Returns the next channel after currentChannel, in the chosen direction, whose IsLoaded() is
	/// false. Example, forward over A, B, C with none loaded and B current: A is passed because B
	/// is not found yet, B sets currentFound, and C is returned. With C current, the first loop
	/// finds nothing and the wrap loop returns A.
	/// </summary>
	internal ChatChannel FindNextChannel(ChatChannel currentChannel, bool skipSingleChannel, bool forward)
	{
		// With skipSingleChannel set, a lone channel yields null instead of returning itself.
		if (skipSingleChannel && channels.Count == 1)
		{
			return null;
		}
		// Copies the values into a list so they can be indexed from either end.
		List<ChatChannel> orderedChannels = new List<ChatChannel>();
		foreach (ChatChannel storedChannel in channels.Values)
		{
			orderedChannels.Add(storedChannel);
		}
		bool currentFound = false;
		for (int i = 0; i < orderedChannels.Count; i++)
		{
			// Going backward, i = 0 maps to the last index, so the same loop walks the list in
			// reverse.
			int index = forward ? i : orderedChannels.Count - (i + 1);
			ChatChannel candidate = orderedChannels[index];
			if (ReferenceEquals(candidate, currentChannel))
			{
				currentFound = true;
			}
			else
			{
				if (candidate.IsLoaded())
				{
					continue;
				}
				if (currentFound)
				{
					return candidate;
				}
			}
		}
		// When the current channel is last or missing, this wraps to the first channel in the chosen
		// direction whose flag check is false.
		for (int i = 0; i < orderedChannels.Count; i++)
		{
			// This loop does not exclude currentChannel. If currentChannel is the only channel
			// with IsLoaded() false, it is returned itself. With every channel loaded, or none
			// stored, the method returns null.
			ChatChannel wrapCandidate = orderedChannels[forward ? i : orderedChannels.Count - (i + 1)];
			if (!wrapCandidate.IsLoaded())
			{
				return wrapCandidate;
			}
		}
		return null;
	}

	/// <summary>
	/// Each returned entry either refreshes an existing channel's members or adds a new channel.
	/// onCompleteCallback runs only on success.
	/// </summary>
	internal void FetchChannels(Action onCompleteCallback)
	{
		((IServiceRequestFactory)ServiceFactory).Create<IListEntriesRequest>().SetAnswer(new ServiceAnswer<IEnumerable<PlatoonInfo>>(loadedChannels => AddOrUpdateChannels(loadedChannels, onCompleteCallback), OnRequestFailed)).Execute();
	}

	internal void FetchPublicChannels(Action onCompleteCallback)
	{
		((IServiceRequestFactory)ServiceFactory).Create<IMiscRequest>().SetAnswer(new ServiceAnswer<IEnumerable<PlatoonInfo>>(loadedChannels => AddOrUpdateChannels(loadedChannels, onCompleteCallback), OnRequestFailed)).Execute();
	}

	/// <summary>
	/// The public-channel request is sent only after the first fetch succeeds, and
	/// onCompleteCallback runs after the second. If either request fails, OnRequestFailed reports
	/// it and the callback never runs.
	/// </summary>
	internal void FetchChannelsThen(Action onCompleteCallback)
	{
		FetchChannels(() => FetchPublicChannels(onCompleteCallback));
	}

	public IEnumerable<ChatChannel> GetChannels()
	{
		return channels.Values;
	}

	/// <summary>
	/// On success the channel is stored through ReplaceChannel and the callback receives its
	/// handler. A ChannelExists error shows a localized message; any other error goes to
	/// ErrorReporter.pdf.
	/// </summary>
	internal void CreateCustomChannel(string channelName, string password, Action<SubscriptionHandler> onCompleteCallback)
	{
		IPhotonRequest4 request = ((IServiceRequestFactory)ServiceFactory).Create<IPhotonRequest4>();
		request.Inject(new ResourceEntry2(channelName, ChannelType.Custom, password));
		request.SetAnswer(new ServiceAnswer(() => OnCustomChannelCreated(channelName, onCompleteCallback), behaviour =>
		{
			if ((ChatServiceLayer.ChatReturnCode)behaviour.errorCode == ChatServiceLayer.ChatReturnCode.ChannelExists)
			{
				ChatNotifier.ShowError(Localization.Get(StringLookup.Lookup(1458746297), true));
			}
			else
			{
				ErrorReporter.pdf(behaviour);
			}
		}));
		request.Execute();
	}

	/// <summary>
	/// Custom and Public channels already in the collection are refused locally, with an error and
	/// no request. Other types always go to the server, and a successful join replaces any entry
	/// with the same key.
	/// </summary>
	internal void JoinChannel(string channelName, ChannelType channelType, string password, Action<SubscriptionHandler> onCompleteCallback)
	{
		if (channelType == ChannelType.Custom || channelType == ChannelType.Public)
		{
			if (channels.ContainsKey(new CaseInsensitiveKey(channelName, channelType)))
			{
				ChatNotifier.ShowError(Localization.Get(StringLookup.Lookup(1458746279), true));
				return;
			}
		}
		IJoinGameRequest request = ((IServiceRequestFactory)ServiceFactory).Create<IJoinGameRequest>();
		request.Inject(new ResourceEntry2(channelName, channelType, password));
		request.SetAnswer(new ServiceAnswer<PlatoonInfo>(platoonInfo => OnChannelJoined(platoonInfo, onCompleteCallback), OnJoinFailed));
		request.Execute();
	}

	/// <summary>
	/// Four known return codes get localized messages; any other code is passed to
	/// ErrorReporter.pdf.
	/// </summary>
	private void OnJoinFailed(ServiceBehaviour behaviour)
	{
		switch ((ChatServiceLayer.ChatReturnCode)behaviour.errorCode)
		{
		case ChatServiceLayer.ChatReturnCode.IncorrectPassword:
			ChatNotifier.ShowError(Localization.Get(StringLookup.Lookup(1458746245), true));
			break;
		case ChatServiceLayer.ChatReturnCode.PasswordRequired:
			ChatNotifier.ShowError(Localization.Get(StringLookup.Lookup(1458746350), true));
			break;
		case ChatServiceLayer.ChatReturnCode.ChannelNotExists:
			ChatNotifier.ShowError(Localization.Get(StringLookup.Lookup(1458746305), true));
			break;
		case ChatServiceLayer.ChatReturnCode.ChannelExpired:
			ChatNotifier.ShowError(Localization.Get(StringLookup.Lookup(1458746158), true));
			break;
		default:
			ErrorReporter.pdf(behaviour);
			break;
		}
	}

	internal ChatChannel GetFirstActiveChannel()
	{
		foreach (ChatChannel chatChannel in channels.Values)
		{
			if (!chatChannel.IsLoaded())
			{
				return chatChannel;
			}
		}
		return null;
	}

	internal bool HasPrivateChannel(string recipient)
	{
		return channels.ContainsKey(new CaseInsensitiveKey(recipient, ChannelType.Private));
	}

	/// <summary>
	/// Adds the relay directly, with no server request. AddChannel throws if its name and type
	/// match an existing entry.
	/// </summary>
	internal void AddPrivateChannel(string recipient)
	{
		AddChannel(new KeyedEventRelay(ChatNotifier, recipient));
	}

	/// <summary>
	/// Removing an existing entry first lets a rejoin or re-create succeed where AddChannel alone
	/// would throw. The removal fires OnChannelDeselected before the new handler fires
	/// OnChannelSelected.
	/// </summary>
	private void ReplaceChannel(PlatoonInfo platoonInfo, Action<SubscriptionHandler> onCompleteCallback)
	{
		CaseInsensitiveKey key = new CaseInsensitiveKey(platoonInfo.Name, platoonInfo.Region);
		if (channels.ContainsKey(key))
		{
			RemoveChannelByKey(key);
		}
		SubscriptionHandler chatChannel = new SubscriptionHandler(ChatNotifier, connection, platoonInfo.Name, platoonInfo.Region, platoonInfo.Members);
		AddChannel(chatChannel);
		if (onCompleteCallback != null)
		{
			onCompleteCallback(chatChannel);
		}
	}

	private void OnCustomChannelCreated(string channelName, Action<SubscriptionHandler> onCompleteCallback)
	{
		// Builds the PlatoonInfo locally, with Custom type and null members, because this success
		// callback receives no channel data.
		ReplaceChannel(new PlatoonInfo(channelName, ChannelType.Custom, null), onCompleteCallback);
		AnalyticsEvents.SendEvent(DeltaDNAEventName.chatChannelCreated);
	}

	private void OnChannelJoined(PlatoonInfo platoonInfo, Action<SubscriptionHandler> onCompleteCallback)
	{
		ReplaceChannel(platoonInfo, onCompleteCallback);
	}

	/// <summary>
	/// Existing entries keep their object and only receive the new members through SetItems; this
	/// cast needs the stored channel to be a SubscriptionHandler. Channels missing from
	/// loadedChannels are left as they are.
	/// </summary>
	private void AddOrUpdateChannels(IEnumerable<PlatoonInfo> loadedChannels, Action onCompleteCallback)
	{
		foreach (PlatoonInfo platoonInfo in loadedChannels)
		{
			string channelName = platoonInfo.Name;
			ChannelType channelType = platoonInfo.Region;
			ClanMemberInfo[] members = platoonInfo.Members;
			CaseInsensitiveKey key = new CaseInsensitiveKey(channelName, channelType);
			if (channels.ContainsKey(key))
			{
				((SubscriptionHandler)channels[key]).SetItems(members);
			}
			else
			{
				AddChannel(new SubscriptionHandler(ChatNotifier, connection, channelName, channelType, members));
			}
		}
		if (onCompleteCallback != null)
		{
			onCompleteCallback();
		}
	}

	private void AddChannel(ChatChannel channel)
	{
		// Uses Add rather than the indexer, so a duplicate key throws ArgumentException before the
		// presenter is notified.
		channels.Add(new CaseInsensitiveKey(channel.Name(), channel.GetChannelType()), channel);
		ChatNotifier.OnChannelSelected(channel);
	}

	private void RemoveChannelByKey(CaseInsensitiveKey key)
	{
		// OnChannelDeselected fires even when the key was absent and nothing was removed.
		channels.Remove(key);
		ChatNotifier.OnChannelDeselected();
	}

	private void OnRequestFailed(ServiceBehaviour behaviour)
	{
		ErrorReporter.pdf(behaviour);
	}

	/// <summary>
	/// Relies on the name-only scan, so private channels never count.
	/// </summary>
	internal bool HasChannelNamed(string channelName)
	{
		return GetChannelByName(channelName) != null;
	}

	internal bool ContainsChannel(ChatChannel channel)
	{
		return ContainsChannel(new CaseInsensitiveKey(channel.Name(), channel.GetChannelType()));
	}

	internal bool ContainsChannel(CaseInsensitiveKey key)
	{
		return channels.ContainsKey(key);
	}

	/// <summary>
	/// The same lookup as GetPlatoonChannel, but a missing channel throws an exception with a
	/// StringLookup message instead of returning null.
	/// </summary>
	internal ChatChannel GetPlatoonChannelOrThrow()
	{
		ChatChannel chatChannel = GetPlatoonChannel();
		if (chatChannel == null)
		{
			throw new Exception(StringLookup.Lookup(1458746134));
		}
		return chatChannel;
	}

	internal ChatChannel GetClanChannelOrThrow()
	{
		ChatChannel chatChannel = GetClanChannel();
		if (chatChannel == null)
		{
			throw new Exception(StringLookup.Lookup(1458746230));
		}
		return chatChannel;
	}

	internal ChatChannel GetClanChannel()
	{
		return GetChannelByType(ChannelType.Clan);
	}

	internal ChatChannel GetPlatoonChannel()
	{
		return GetChannelByType(ChannelType.Platoon);
	}

	internal ChatChannel GetCustomGameChannel()
	{
		return GetChannelByType(ChannelType.CustomGame);
	}

	/// <summary>
	/// Linear scan that returns the first channel of the given type, or null. When several channels
	/// share a type, the one returned depends on enumeration order.
	/// </summary>
	internal ChatChannel GetChannelByType(ChannelType channelType)
	{
		foreach (ChatChannel chatChannel in channels.Values)
		{
			if (chatChannel.GetChannelType() == channelType)
			{
				return chatChannel;
			}
		}
		return null;
	}

	/// <summary>
	/// Scans keys one by one because the type is not known. Private keys are skipped, and names are
	/// compared with CurrentCultureIgnoreCase, so the first non-private match of any type wins.
	/// </summary>
	internal ChatChannel GetChannelByName(string channelName)
	{
		using (Dictionary<CaseInsensitiveKey, ChatChannel>.KeyCollection.Enumerator enumerator = channels.Keys.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (enumerator.Current.Region != ChannelType.Private)
				{
					if (enumerator.Current.Key.Equals(channelName, StringComparison.CurrentCultureIgnoreCase))
					{
						return channels[enumerator.Current];
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Exact key lookup. A miss logs a warning and returns null.
	/// </summary>
	internal ChatChannel GetChannel(string chatChannelOwner, ChannelType channelType)
	{
		CaseInsensitiveKey key = new CaseInsensitiveKey(chatChannelOwner, channelType);
		if (channels.ContainsKey(key))
		{
			return channels[key];
		}
		Utility.Console.LogWarning("No chat channel for " + chatChannelOwner);
		return null;
	}
}
