/*
 * Represents one chat channel with a name, a type and a member list, and joins it through the chat
 * connection on Subscribe. An error reported with a reason code is shown through the presenter as
 * the localized string for that code. An exception shows a fixed localized message and is logged
 * to both the console and the logger. The loaded flag is changed only through SetLoaded and read
 * through IsLoaded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Mothership;
using RCNetwork.Events;
using Svelto.WeakEvents;

internal sealed class SubscriptionHandler : ChatChannel
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isLoaded;
    public List<ClanMemberInfo> Items;
    private readonly string name;
    private readonly ChannelType channelType;
    private readonly IChatConnection chatConnection;
    private readonly SocialChatPresenter presenter;

    public SubscriptionHandler(SocialChatPresenter presenter, IChatConnection chatConnection, string name, ChannelType channelType, IEnumerable<ClanMemberInfo> members)
    {
        this.presenter = presenter;
        this.name = name;
        this.channelType = channelType;
        // Copies the members so later changes to the passed sequence do not affect Items; a null
        // sequence gives an empty list.
        this.Items = ((members == null) ? new List<ClanMemberInfo>() : new List<ClanMemberInfo>(members));
        this.chatConnection = chatConnection;
    }

    public string Key()
    {
        // The display key comes from the localizer, while Name returns the raw channel name.
        return LobbyNameLocalizer.GetLobbyDisplayName(this.name, this.channelType);
    }

    public ChannelType GetChannelType()
    {
        return this.channelType;
    }

    public bool IsLoaded()
    {
        return this.isLoaded;
    }

    public void SetLoaded(bool loaded)
    {
        this.isLoaded = loaded;
    }

    public string Name()
    {
        return this.name;
    }

    public void Subscribe(ViewBinding binding, WeakAction<ViewBinding> onConnected)
    {
        this.chatConnection.ConnectChat(this.name, this.channelType, binding, onConnected, new WeakAction<ChatReasonCode>(delegate (ChatReasonCode c)
        {
            // The reason code's enum name serves as the string-table key.
            this.presenter.ShowError(StringTableBase<StringTable>.Instance.GetString(c.ToString()));
        }), this.OnConnectionError);
    }

    protected void OnErrorWithMessage(Exception exception)
    {
        this.presenter.ShowError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458744895)));
        Utility.Console.LogException(exception);
        Logger.LogError(exception);
    }

    /// <summary>
    /// Logs the exception without showing anything to the user, unlike OnErrorWithMessage.
    /// </summary>
    protected void HandleException(Exception exception)
    {
        Utility.Console.LogException(exception);
        Logger.LogError(exception);
    }

    private void OnConnectionError(Exception exception)
    {
        this.presenter.ShowError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458744856)));
        Utility.Console.LogException(exception);
        Logger.LogError(exception);
    }

    internal void SetItems(ClanMemberInfo[] members)
    {
        // Replaces the list with a copy of the array instead of merging; a null array throws
        // ArgumentNullException.
        this.Items = new List<ClanMemberInfo>(members);
    }
}
