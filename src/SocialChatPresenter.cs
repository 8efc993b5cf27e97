/*
 * Drives a chat view from the chat connection's state, the view's own events and social service
 * callbacks, keeping one current channel, an open/closed flag and a display mode per GUI screen.
 * OnFrameworkInitialized must run before RunStartup, which uses the connection it stores; startup
 * installs one connection handler, and each handler later swaps itself for its counterpart, so the
 * connect, disconnect and reconnect paths alternate. Incoming records reach the view through
 * MessageHistory, which calls back OnMessageReceived, and are held back until OnChatReady marks
 * the presenter active and replays the stored history. Outgoing text is sent at once while chat is
 * connected, otherwise queued and flushed once channels are fetched again on reconnection.
 * Platoon, clan and custom-game channels are joined or left as service replies and social events
 * report membership.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Services.Web.Photon;
using SocialServiceLayer;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.WeakEvents;
using UnityEngine;
using Console = Utility.Console;

/// <summary>
/// Subclasses supply OnStartupComplete, called at the end of RunStartup, and OnReleaseResources,
/// called during OnFrameworkDestroyed after the dispatchers are disposed and before the chat
/// channels are removed.
/// </summary>
internal abstract class SocialChatPresenter : IWaitForFrameworkDestruction, IChatListener, IWaitForFrameworkInitialization,
    IClanScreenController
{
    string m_platoonName;
    string m_clanName;
    string m_customGameID;
    bool m_isActive;
    /// <summary>
    /// Shared by all instances; RunStartup loads and initialises it only while it is still null, so
    /// later startups reuse the first load.
    /// </summary>
    static ChatColours s_chatColours;
    /// <summary>
    /// Fixed at construction; when false, shouldAnnounce returns false for every channel, so no
    /// join or leave notices are recorded.
    /// </summary>
    readonly bool m_announceChannelEvents;
    BrawlInfo m_modeController;
    protected ChatChannel currentChannel;
    protected ChatView m_chatView;
    IChatConnection m_connection;
    /// <summary>
    /// Multicast queue of sends made while disconnected; each offline SendMessage appends one
    /// closure, and the queue is either run in order by onChannelsRestored or discarded by the
    /// DisconnectChat callback.
    /// </summary>
    Action m_pendingMessages;
    ClanFlags m_clanFlags;
    EventDispatcher4 m_chatEventDispatcher;
    EventDispatcher4 m_socialEventDispatcher;
    EventDispatcher4 m_clanEventDispatcher;
    /// <summary>
    /// Serves as the chat window's open flag: IsOpen returns it, SetOpen changes it and the
    /// focus-only view elements follow it.
    /// </summary>
    bool m_privateChannelIsActive;
    /// <summary>
    /// True makes setPivot maximize the view and false minimize it; openCloseChatWindow toggles and
    /// persists it.
    /// </summary>
    bool m_chatWindowIsPivotedAroundCenter;
    /// <summary>
    /// Key of a channel the user picked explicitly; while it is set, a ChannelsChanged event leaves
    /// the selection alone.
    /// </summary>
    string m_pendingChannelKey;
    /// <summary>
    /// Open state captured when the social view is disabled, restored when it is enabled again.
    /// </summary>
    bool m_socialViewWasOpenedInPreviousGameState;
    protected GameMode m_chatEngineState;
    /// <summary>
    /// Lets RunStartup tell a connection that came up after OnFrameworkInitialized from one that
    /// was already up.
    /// </summary>
    bool m_wasOfflineAtInitialization;

    protected abstract void OnStartupComplete();

    protected abstract void OnReleaseResources();

    /// <summary>
    /// Join and leave announcements stay on unless a subclass passes false.
    /// </summary>
    protected SocialChatPresenter(bool announceChannelEvents = true)
    {
        m_announceChannelEvents = announceChannelEvents;
    }

    internal string GetPlatoonName()
    {
        return m_platoonName;
    }

    void SetPlatoonName(string value)
    {
        m_platoonName = value;
    }

    internal string GetClanName()
    {
        return m_clanName;
    }

    void SetClanName(string value)
    {
        m_clanName = value;
    }

    [Inject]
    internal GuiScreenService ScreenNavigator { private get; set; }

    [Inject]
    internal CommandRouter ChatCommands { get; set; }

    [Inject]
    internal FriendsPresenterBase PlayerIgnores { private get; set; }

    [Inject]
    internal ChatChannelCollection ChatChannels { get; set; }

    [Inject]
    internal ChatService ChatHistory { get; set; }

    [Inject]
    internal ApplicationContextProvider Connection { private get; set; }

    [Inject]
    internal IServiceRequestFactory ServiceRequests { private get; set; }

    [Inject]
    internal GameDataLoader SocialViewState { get; set; }

    [Inject]
    internal TrieTextFilter ChatNotifier { get; set; }

    [Inject]
    internal ChatPreferences PreferencesStore { get; set; }

    [Inject]
    internal ChatEventBus EventBus { private get; set; }

    [Inject]
    internal AudioEventPoster SidebarController { private get; set; }

    [Inject]
    internal ChatInputBinder InputBinder { private get; set; }

    [Inject]
    internal ServiceContext WebServices { get; set; }

    [Inject]
    internal ChatServiceProvider SocialMessages { private get; set; }

    [Inject]
    internal ClanMessageSource ClanMessages { private get; set; }

    public bool IsActive()
    {
        return m_isActive;
    }

    void SetActive(bool value)
    {
        m_isActive = value;
    }

    public static ChatColours GetChatColours()
    {
        return s_chatColours;
    }

    static void SetChatColours(ChatColours value)
    {
        s_chatColours = value;
    }

    /// <summary>
    /// RunStartup calls the stored connection without a null check, so this must run first.
    /// </summary>
    public void OnFrameworkInitialized()
    {
        m_connection = Connection.GetContext();
        m_wasOfflineAtInitialization = !m_connection.IsChatConnected();
    }

    public IEnumerator RunStartup()
    {
        Console.Log(StringLookup.Lookup(1458746755));

        // Only the first instance to find the colours unset loads and initialises them.
        if (GetChatColours() == null)
        {
            SetChatColours((ChatColours)Resources.Load(StringLookup.Lookup(1458746855)));
            GetChatColours().Initialise();
        }

        // When chat isn't connected yet, onFirstConnection waits on the delegate held by
        // GetDisconnectedEvent; otherwise the matching handler runs now. Both handlers install
        // OnDisconnected and remove onFirstConnection, so the later handler swaps start from the
        // same state.
        if (!m_connection.IsChatConnected())
        {
            m_connection.SetDisconnectedEvent(m_connection.GetDisconnectedEvent() + new Action(onFirstConnection));
        }
        else
        {
            // Connected now but offline at OnFrameworkInitialized: take the full channel fetch of
            // a first connection rather than the public-only fetch. The flag is then cleared.
            if (m_wasOfflineAtInitialization)
            {
                onFirstConnection();
            }
            else
            {
                onConnectionReady();
            }
            m_wasOfflineAtInitialization = false;
        }

        // The flags are stamped on every message this client sends; requestClanFlags supplies
        // all-false flags on failure, so the field is assigned on both paths.
        requestClanFlags(flags => m_clanFlags = flags);

        // Dispatchers are kept in fields so OnFrameworkDestroyed can dispose them along with every
        // listener registered here.
        m_chatEventDispatcher = EventBus.GetRecord();
        m_chatEventDispatcher.Listen<ChannelMemberJoinedEvent, SlotInfo>(onPlayerJoinedChannel, null);
        m_chatEventDispatcher.Listen<ChannelMemberLeftEvent, StringPair2>(onPlayerLeftChannel, null);

        ChatNotifier.LoadDictionary(StringLookup.Lookup(1458746825));

        m_socialEventDispatcher = SocialMessages.GetRecord();
        m_socialEventDispatcher.Listen<ClanRenamedEvent, NameTriple>(onClanJoined, null);
        m_socialEventDispatcher.Listen<ChatMessageEvent, RosterList>(OnPlatoonUpdate, null);
        m_socialEventDispatcher.Listen<RemovedFromClanEvent>(onClanLeft, null);

        m_clanEventDispatcher = ClanMessages.GetRecord();
        m_clanEventDispatcher.Listen<CustomGameInvitationDeclinedEvent, StringHolder>(onCustomGamePlayerJoined, null);

        ScreenNavigator.AddScreenChanged(onGuiScreenChanged);

        // The coroutine suspends until the view-state data loads, since visibility depends on its
        // second flag; m_chatView must be attached by then because it is used without a null
        // check.
        yield return SocialViewState.LoadData(ServiceRequests);

        m_chatView.SetVisible(SocialViewState.GetSecondFlag());
        OnStartupComplete();
    }

    /// <summary>
    /// Registers this presenter as the history listener so new records arrive through
    /// OnMessageReceived. If chat is already active, the stored history is replayed into the new
    /// view; before activation, OnChatReady does that replay instead.
    /// </summary>
    public void AttachChatView(ChatView value)
    {
        m_chatView = value;
        MessageHistory.GetInstance().SetListener(this);

        if (IsActive())
        {
            foreach (ResourceEntry message in MessageHistory.GetInstance().Snapshot())
            {
                OnMessageReceived(message, this);
            }
        }
    }

    /// <summary>
    /// Resets to closed without going through SetOpen, so no stop sound plays and no screen lock is
    /// released, then restores the stored pivot preference.
    /// </summary>
    public void OnViewReady()
    {
        m_privateChannelIsActive = false;
        applyClosedState();
        m_chatView.DeepBroadcast(Payload.ChatEventType.Refresh, null);
        m_chatWindowIsPivotedAroundCenter = LoadMinimizedPreference();
        setPivot();
    }

    public void SetModeController(BrawlInfo modeController)
    {
        m_modeController = modeController;
    }

    internal void JoinPlatoonOrShowError()
    {
        // Acts only while the named input button is held; with no known platoon name it records an
        // error instead of selecting a channel.
        if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458746823)))
        {
            if (GetPlatoonName() != null)
            {
                SelectPlatoonChannel();
            }
            else
            {
                ShowError(Localization.Get(StringLookup.Lookup(1458746657), true));
            }
        }
    }

    public void DetachChatView(ChatView value)
    {
        // Only the currently attached view can detach itself; any other view leaves the listener
        // registration untouched.
        if (m_chatView == value)
        {
            m_chatView = null;
            MessageHistory.GetInstance().ClearListener(this);
        }
    }

    /// <summary>
    /// Routes view payloads and social-view messages; other message types and unlisted kinds are
    /// ignored.
    /// </summary>
    public void OnChatEvent(object msg)
    {
        if (msg is Payload)
        {
            Payload castMsg = (Payload)msg;
            switch (castMsg.GetKind())
            {
                case Payload.ChatEventType.SendMessage:
                    {
                        HandleInput(castMsg.GetValueString());
                        // In battle mode the window closes after each sent line.
                        if (m_chatEngineState == GameMode.Battle)
                        {
                            SetOpen(false);
                        }
                        break;
                    }
                case Payload.ChatEventType.SelectChannel:
                    {
                        SetPendingChannel(castMsg.AsBks());
                        break;
                    }
                case Payload.ChatEventType.DeselectChannel:
                    {
                        ClearPendingChannel();
                        break;
                    }
                case Payload.ChatEventType.ToggleWindowSize:
                    {
                        openCloseChatWindow();
                        break;
                    }
                case Payload.ChatEventType.ChannelsChanged:
                    {
                        // A channel-list change moves to the next channel only when none is pinned
                        // by SelectChannel, so an explicit choice survives the refresh.
                        if (string.IsNullOrEmpty(m_pendingChannelKey))
                        {
                            SelectNextChannel(true, false);
                        }
                        break;
                    }
                case Payload.ChatEventType.OpenChat:
                    {
                        SetOpen(true);
                        break;
                    }
                case Payload.ChatEventType.CloseChat:
                    {
                        SetOpen(false);
                        break;
                    }
            }
        }
        else if (msg is Mothership.SocialMessage)
        {
            Mothership.SocialMessage castSocialMsg = (Mothership.SocialMessage)msg;
            switch (castSocialMsg.messageDispatched)
            {
                case Mothership.SocialMessageType.SocialViewDisabled:
                    {
                        // Records whether the window was open before forcing it closed, for
                        // SocialViewEnabled to restore.
                        m_socialViewWasOpenedInPreviousGameState = m_privateChannelIsActive;
                        SetOpen(false);
                        break;
                    }
                case Mothership.SocialMessageType.SocialViewEnabled:
                    {
                        // The view is shown only when the loaded view state's second flag is set;
                        // otherwise it stays hidden and the earlier open state is not restored.
                        if (SocialViewState.GetSecondFlag())
                        {
                            m_chatView.SetVisible(true);
                            SetOpen(m_socialViewWasOpenedInPreviousGameState);
                        }
                        else
                        {
                            m_chatView.SetVisible(false);
                        }
                        break;
                    }
                case Mothership.SocialMessageType.ClickedOutsideSocial:
                    SetOpen(false);
                    break;
            }
        }
    }

    public bool IsOpen()
    {
        return m_privateChannelIsActive;
    }

    public void SetOpen(bool active)
    {
        // Does nothing when the state is unchanged, so repeated calls neither rerun the view
        // transitions nor replay the start or stop sound.
        if (active != m_privateChannelIsActive)
        {
            m_privateChannelIsActive = active;
            OnOpenStateChanged();
            if (m_privateChannelIsActive)
            {
                SidebarController.PlayStart();
            }
            else
            {
                SidebarController.PlayStop();
            }
        }
    }

    protected virtual bool LoadMinimizedPreference()
    {
        // Any nonzero stored value means true. Unity's PlayerPrefs.GetInt returns 0 for a missing
        // key, so with no saved value setPivot minimizes the view.
        return !(PlayerPrefs.GetInt(StringLookup.Lookup(1458746647)) == 0);
    }

    public void ApplyBuildModeStyle()
    {
        // Has effect only in build mode. Example: with a threshold of 1280, a width of 1024 gets
        // the low-resolution style, while a width of exactly 1280 gets the high-resolution one.
        if (m_chatEngineState == GameMode.BuildMode)
        {
            if (Screen.width < m_chatView.buildModeStyle.horizontalLowResThreshold)
            {
                m_chatView.ApplyBuildModeLowResStyle();
            }
            else
            {
                m_chatView.ApplyBuildModeHighResStyle();
            }
        }
    }

    /// <summary>
    /// Maps the new screen to a chat mode and style. The stats screen switches to EndGame only on
    /// its post-battle layer, and unlisted screens keep the previous mode; either way, focus
    /// elements are refreshed and the current mode is broadcast to the view.
    /// </summary>
    void onGuiScreenChanged()
    {
        GuiScreens currentScreen = ScreenNavigator.GetCurrentScreen();
        if (currentScreen == GuiScreens.Garage)
        {
            m_chatEngineState = GameMode.Default;
            m_chatView.ApplyGarageModeStyle();
        }
        else if (currentScreen == GuiScreens.BuildMode || currentScreen == GuiScreens.PrebuiltRobotScreen)
        {
            m_chatEngineState = GameMode.BuildMode;
            ApplyBuildModeStyle();
        }
        else if (currentScreen == GuiScreens.BattleCountdown)
        {
            m_chatEngineState = GameMode.BattleQueue;
            m_chatView.ApplyBattleQueueStyle();
        }
        else if (currentScreen == GuiScreens.BattleStatsScreen)
        {
            ScreenLayer state = ScreenNavigator.GetScreen(GuiScreens.BattleStatsScreen).GetScreenLayer();
            if (state == ScreenLayer.PostBattle)
            {
                m_chatEngineState = GameMode.EndGame;
                m_chatView.ApplyEndBattleStyle();
            }
        }
        else if (currentScreen == GuiScreens.CustomGameScreen)
        {
            m_chatEngineState = GameMode.CustomGame;
            m_chatView.ApplyCustomGameStyle();
        }
        changeChatViewForAnimations();
        m_chatView.DeepBroadcast(Payload.ChatEventType.GameModeChanged, m_chatEngineState);
    }

    public virtual void OnFrameworkDestroyed()
    {
        // The null checks let teardown run when RunStartup never created the dispatchers, and
        // nulling the fields keeps a second teardown from disposing them again.
        if (m_chatEventDispatcher != null)
        {
            m_chatEventDispatcher.Dispose();
            m_chatEventDispatcher = null;
        }

        if (m_socialEventDispatcher != null)
        {
            m_socialEventDispatcher.Dispose();
            m_socialEventDispatcher = null;
        }

        if (m_clanEventDispatcher != null)
        {
            m_clanEventDispatcher.Dispose();
            m_clanEventDispatcher = null;
        }

        OnReleaseResources();
        // The channels are copied first so removing them doesn't change the collection being
        // enumerated.
        List<ChatChannel> list = new List<ChatChannel>(ChatChannels.GetChannels());
        foreach (ChatChannel channel in list)
        {
            ChatChannels.RemoveChannel(channel);
        }
        // Removing with a fresh delegate works because C# delegate equality compares target and
        // method; removing one that isn't subscribed leaves the delegate unchanged.
        m_connection.SetDisconnectedEvent(m_connection.GetDisconnectedEvent() - new Action(onFirstConnection));
        m_connection.SetConnectedEvent(m_connection.GetConnectedEvent() - new Action(OnDisconnected));
        m_connection.SetConnectedEvent(m_connection.GetConnectedEvent() - new Action(OnReconnected));
        MessageHistory.GetInstance().ClearListener(this);
    }

    /// <summary>
    /// Called by MessageHistory for each record. Nothing passes before activation, and records of a
    /// channel whose IsLoaded is true stop here; OnChatReady's replay calls handleMessage directly,
    /// so it skips this channel check.
    /// </summary>
    public void OnMessageReceived(ResourceEntry message, object registrant)
    {
        if (!IsActive())
        {
            return;
        }
        PersistentRecord record = message as PersistentRecord;
        if (record != null)
        {
            string channelName = record.GetIdentifier();
            ChannelType channelType = record.GetChannelType();
            if (ChatChannels.GetChannel(channelName, channelType).IsLoaded())
            {
                return;
            }
        }
        handleMessage(message);
    }

    void handleMessage(ResourceEntry message)
    {
        // ISaveable messages are shown only when PlayerIgnores.IsFriend is false for their key,
        // and every other message is shown. Valid ones have their display name run through the
        // text filter first. Direct messages, shown or not, get a private channel for their
        // identifier and set ChatHistory's pending text.
        bool showMessage = false;
        if (!(message is ISaveable))
        {
            showMessage = true;
        }
        else if (!PlayerIgnores.IsFriend((message as ISaveable).GetKey()))
        {
            showMessage = true;
        }

        if (showMessage)
        {
            if (message.IsValid())
            {
                message.UpdateDisplayName(ChatNotifier.Filter(message.GetDisplayName()));
            }
            m_chatView.DeepBroadcast(Payload.ChatEventType.NewMessage, message);
        }

        if (message is DirectMessage)
        {
            DirectMessage directMessage = message as DirectMessage;
            if (!ChatChannels.HasPrivateChannel(directMessage.GetIdentifier()))
            {
                ChatChannels.AddPrivateChannel(directMessage.GetIdentifier());
            }
            ChatHistory.SetPendingText(directMessage.GetIdentifier());
        }
    }

    public void SendMessage(string messageText, string channelName, ChatChannel channel)
    {
        // A null channelName is replaced by the message text itself.
        if (channelName == null)
        {
            channelName = messageText;
        }

        if (IsNetworkReady())
        {
            sendMessageNow(messageText, channelName, channel);
        }
        else
        {
            // Each closure captures its own arguments, so two sends while offline later run as two
            // sends in the order they were made.
            m_pendingMessages += () => sendMessageNow(messageText, channelName, channel);
            // The callback handed to DisconnectChat discards the whole queue and records an error;
            // if channels are restored first, onChannelsRestored sends the queue instead.
            m_connection.DisconnectChat(() =>
            {
                m_pendingMessages = null;
                ShowError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458746427)));
            });
        }
    }

    public void SetPendingChannel(ChatChannel channel)
    {
        // Throws unless the collection holds the channel, so the pinned key set here always
        // belongs to a known channel.
        if (!ChatChannels.ContainsChannel(channel))
        {
            throw new Exception(StringLookup.Lookup(1458746744));
        }
        m_pendingChannelKey = channel.Key();
        SetCurrentChannel(channel);
    }

    public void ClearPendingChannel()
    {
        m_pendingChannelKey = null;
    }

    public void SelectDefaultChannel()
    {
        SetCurrentChannel(ChatChannels.GetFirstActiveChannel());
    }

    public void PushMessage(ResourceEntry message)
    {
        MessageHistory.GetInstance().Record(message);
    }

    /// <summary>
    /// Sends through ChatHistory rather than a channel subscription, then creates the recipient's
    /// private channel if needed; analytics receive the text length.
    /// </summary>
    public void AddLocalMessage(string recipientName, string messageText)
    {
        ChatNameTag request = new ChatNameTag(recipientName, messageText);
        ChatHistory.SendRequest(request);
        if (!ChatChannels.HasPrivateChannel(recipientName))
        {
            ChatChannels.AddPrivateChannel(recipientName);
        }
        AnalyticsEvents.SendChatSent(ChannelType.Private, messageText.Length);
    }

    public void JoinChannel(string channelName, ChannelType channelType, string optionalPassword)
    {
        ChatChannels.JoinChannel(channelName, channelType, optionalPassword, onChannelJoined);
    }

    public void LeaveChannel(string channelName, ChannelType channelType)
    {
        // When the leaving channel is the pinned one, the pin is cleared and the view is told to
        // drop its selection.
        ChatChannel removedChannel = ChatChannels.GetChannel(channelName, channelType);
        if (removedChannel != null && removedChannel.Name() == m_pendingChannelKey)
        {
            ClearPendingChannel();
            m_chatView.DeepBroadcast(Payload.ChatEventType.DeselectChannel, null);
        }

        ChatChannels.LeaveChannel(removedChannel);

        // The current channel matches by key, ignoring case; if it is the one left, the next
        // channel is chosen, skipping it.
        if (currentChannel != null && currentChannel.Key().Equals(channelName, StringComparison.OrdinalIgnoreCase))
        {
            SelectNextChannel(true, true);
        }

        ShowInfo(Localization.Get(StringLookup.Lookup(1458746705), true), removedChannel.Key(), removedChannel.GetChannelType());
    }

    public void SelectChannelByName(string displayName)
    {
        // Creates the private channel on demand, so the lookup below finds it.
        if (!ChatChannels.HasPrivateChannel(displayName))
        {
            ChatChannels.AddPrivateChannel(displayName);
        }
        SetCurrentChannel(ChatChannels.GetChannel(displayName, ChannelType.Private));
    }

    internal void SelectGeneralChannel()
    {
        // The OrThrow lookups fail instead of selecting a null channel when no such channel
        // exists.
        SetCurrentChannel(ChatChannels.GetClanChannelOrThrow());
    }

    internal void SelectPlatoonChannel()
    {
        SetCurrentChannel(ChatChannels.GetPlatoonChannelOrThrow());
    }

    public void Close()
    {
        SetOpen(false);
    }

    protected virtual void OnOpenStateChanged()
    {
        // Opening takes a screen lock on this presenter and closing releases it; an override must
        // keep that pairing or the lock stays held.
        if (m_privateChannelIsActive)
        {
            applyOpenState();
            ScreenNavigator.AddScreenLock(this);
        }
        else
        {
            applyClosedState();
            ScreenNavigator.RemoveScreenLock(this);
        }
    }

    void applyOpenState()
    {
        // Opening bubbles ChatOpened up before refreshing focus elements and broadcasting down;
        // applyClosedState runs the same steps in reverse, broadcasting down first and bubbling up
        // last.
        m_chatView.BubbleTargetedDispatch(Payload.ChatEventType.ChatOpened, null);
        changeChatViewForAnimations();
        m_chatView.DeepBroadcast(Payload.ChatEventType.ChatOpened, null);
        setPivot();
    }

    void applyClosedState()
    {
        m_chatView.DeepBroadcast(Payload.ChatEventType.ChatClosed, null);
        changeChatViewForAnimations();
        setPivot();
        m_chatView.BubbleTargetedDispatch(Payload.ChatEventType.ChatClosed, null);
    }

    protected virtual void OnReconnected()
    {
        // Reached after OnDisconnected installed it. Channels are fetched again and
        // onChannelsRestored then flushes queued sends; platoon, clan and custom-game channels are
        // rejoined using the names kept from before the drop.
        ChatChannels.FetchChannelsThen(onChannelsRestored);

        if (GetPlatoonName() != null)
        {
            JoinChannel(GetPlatoonName(), ChannelType.Platoon, null);
        }

        if (GetClanName() != null)
        {
            JoinChannel(GetClanName(), ChannelType.Clan, null);
        }

        if (m_customGameID != null)
        {
            JoinChannel(m_customGameID, ChannelType.CustomGame, null);
        }

        // Swaps this handler out for OnDisconnected, closing the reconnect cycle.
        m_connection.SetConnectedEvent(m_connection.GetConnectedEvent() + new Action(OnDisconnected));
        m_connection.SetDisconnectedEvent(m_connection.GetDisconnectedEvent() - new Action(OnReconnected));
        m_chatView.DeepBroadcast(Payload.ChatEventType.Connected, null);
    }

    protected virtual void OnDisconnected()
    {
        // Clears the selection, so sends before reconnection find no current channel, and shows
        // the connecting notice.
        SetCurrentChannel(null);
        showConnectingMessage();
        m_connection.SetDisconnectedEvent(m_connection.GetDisconnectedEvent() + new Action(OnReconnected));
        m_connection.SetConnectedEvent(m_connection.GetConnectedEvent() - new Action(OnDisconnected));
        // DisconnectChat runs only after the coroutine yields once, not within this event
        // callback.
        TaskRunner.Instance.Run(waitThenDisconnect());
        ShowError(StringLookup.Lookup(1458746703));
    }

    internal void HandleInput(string input)
    {
        // Trimming first means text made only of spaces counts as blank.
        input = input.Trim();
        // Blank input is ignored. Input with the command prefix drops the prefix and goes to the
        // command router.
        if (input != string.Empty)
        {
            if (input.StartsWith(StringLookup.Lookup(1458746763)))
            {
                ChatCommands.RunCommand(input.Substring(StringLookup.Lookup(1458746763).Length));
            }
            else
            {
                SendMessage(input, null, null);
            }
        }
    }

    internal void OpenAndSelect(string displayName)
    {
        // Opens the window, then selects the private channel for that name, creating it if needed.
        SetOpen(true);
        SelectChannelByName(displayName);
    }

    internal void SetCurrentChannel(ChatChannel channel)
    {
        // Every change, including null on disconnect, is broadcast so the view redraws its
        // selection.
        currentChannel = channel;
        m_chatView.DeepBroadcast(Payload.ChatEventType.CurrentChannelChanged, channel);
    }

    internal void ShowError(string message)
    {
        // All three notice kinds go into MessageHistory, so they reach the view through the
        // listener and are held back until activation like any other record.
        MessageHistory.GetInstance().Record(new ErrorChatMessage(message));
    }

    public void ShowWarning(string message)
    {
        MessageHistory.GetInstance().Record(new InfoChatMessage(message));
    }

    internal void ShowInfo(string message, string channelName, ChannelType channelType)
    {
        MessageHistory.GetInstance().Record(new ChatMessage(message, channelName, channelType));
    }

    internal void RemoveChannel(ChatChannel channel)
    {
        // A channel that was current is replaced by the next one, skipping it.
        ChatChannels.LeaveChannel(channel);
        if (currentChannel == channel)
        {
            SelectNextChannel(true, true);
        }
    }

    internal ResourceEntry[] GetVisibleMessages()
    {
        return MessageHistory.GetInstance().Snapshot().ToArray();
    }

    protected void SetCustomGameChannel(string customGameID)
    {
        // When the channel is set to this connection (so after relogin).
        ChatChannel savedChat = ChatChannels.GetChannelByType(ChannelType.CustomGame);

        // Example: a saved custom-game channel named A and an ID of B removes A and joins B if
        // active; an ID of A keeps the channel without rejoining. A null ID removes the saved
        // channel and forgets the ID, so OnReconnected won't rejoin it.
        if (customGameID != null)
        {
            m_customGameID = customGameID;

            bool oldCustomGameChat = true;

            if (savedChat != null)
            {
                if (savedChat.Name() != customGameID)
                {
                    RemoveChannel(savedChat);
                }
                else
                {
                    oldCustomGameChat = false;
                }
            }

            if (oldCustomGameChat && IsActive())
            {
                JoinChannel(customGameID, ChannelType.CustomGame, null);
            }
        }
        else
        {
            if (savedChat != null)
            {
                RemoveChannel(savedChat);
            }
            m_customGameID = null;
        }
    }

    protected void RequestPlatoonUpdates(Action<RosterList> onComplete)
    {
        // Builds the platoon data request, calls OnCancel on it before attaching the answer, then
        // executes it; failures go to onPlatoonInfoError.
        ClanDataRequest2 request = ((IServiceRequestFactory)WebServices).Create<ClanDataRequest2>();
        request.OnCancel();
        ((IAnswerOnComplete<RosterList>)request).SetAnswer(new ServiceAnswer<RosterList>(onComplete, onPlatoonInfoError)).Execute();
    }

    protected void OnPlatoonUpdate(RosterList roster)
    {
        // Roster updates are ignored while chat is disconnected.
        if (!m_connection.IsChatConnected())
        {
            return;
        }

        ChatChannel platoonChannel = ChatChannels.GetPlatoonChannel();
        // For a new roster, a channel is joined only when at least two members are active and
        // either no platoon channel exists or its owner changed, in which case the old channel is
        // removed first. The owner name is stored either way. Example: owner X with one active
        // member and no channel stores X without joining, yet OnReconnected later joins X because
        // the name is set.
        if (roster.IsNew())
        {
            bool shouldJoin = false;
            if (platoonChannel == null)
            {
                shouldJoin = roster.CountActive() >= 2;
            }
            else if (roster.OwnerName() != GetPlatoonName())
            {
                RemoveChannel(platoonChannel);
                shouldJoin = roster.CountActive() >= 2;
            }

            SetPlatoonName(roster.OwnerName());

            if (shouldJoin && IsActive())
            {
                ChatChannels.JoinChannel(roster.OwnerName(), ChannelType.Platoon, null, onChannelJoined);
            }
        }
        else if (GetPlatoonName() != null)
        {
            // A roster that isn't new clears the stored name and removes any platoon channel.
            SetPlatoonName(null);
            if (platoonChannel != null)
            {
                RemoveChannel(platoonChannel);
            }
        }
    }

    internal bool HasCurrentChannel()
    {
        // True when a platoon channel exists.
        return ChatChannels.GetPlatoonChannel() != null;
    }

    internal bool HasClanChannel()
    {
        return ChatChannels.GetClanChannel() != null;
    }

    internal int GetChannelCount()
    {
        return ChatChannels.GetChannelCount();
    }

    internal bool IsNetworkReady()
    {
        // Both this and IsConnecting return false until OnFrameworkInitialized has stored the
        // connection; IsConnecting reports the login state.
        return m_connection != null && m_connection.IsChatConnected();
    }

    internal bool IsConnecting()
    {
        return m_connection != null && m_connection.IsChatLoggedIn();
    }

    protected virtual void OnChatReady()
    {
        // Reached after a channel fetch. With a view attached and chat connected, the first active
        // channel is selected, and an error is recorded if there is none.
        if (m_chatView != null && IsNetworkReady())
        {
            SelectDefaultChannel();
            if (currentChannel == null)
            {
                ShowError(Localization.Get(StringLookup.Lookup(1458746530), true));
            }
        }

        // Active is set before the history replay below. OnMessageReceived returns early until this
        // flag is true, so messages recorded earlier are shown only by that replay.
        SetActive(true);

        if (m_chatView != null)
        {
            foreach (ResourceEntry message in MessageHistory.GetInstance().Snapshot())
            {
                handleMessage(message);
            }
        }

        // The platoon, clan and custom-game session replies then join or leave those channels.
        RequestPlatoonUpdates(OnPlatoonUpdate);

        ((IAnswerOnComplete<ClanInfo>)((IServiceRequestFactory)WebServices).Create<ClanInfoRequest>())
            .SetAnswer(new ServiceAnswer<ClanInfo>(onClanInfoReceived, onClanInfoError)).Execute();

        ServiceRequests.Create<CustomGameSessionRequest>().SetAnswer(new ServiceAnswer<GameSessionSnapshot>((GameSessionSnapshot snapshot) =>
        {
            // A retrieved session joins its room's channel; any other response clears the
            // custom-game channel.
            if (snapshot.sessionResponse == CustomGameSessionRetrieveResponse.SessionRetrieved)
            {
                SetCustomGameChannel(snapshot.session.roomName);
            }
            else
            {
                SetCustomGameChannel(null);
            }
        }, onCustomGameSessionError)).Execute();
    }

    internal void SelectNextChannel(bool forward, bool skipCurrent)
    {
        SetCurrentChannel(ChatChannels.FindNextChannel(currentChannel, skipCurrent, forward));
    }

    internal void SetClanChannel(string clanName)
    {
        // With no stored clan name, joins only if no clan channel is already held; with a
        // different name, leaves the current clan channel and joins the new one unless it is null;
        // an equal name changes nothing. Example: stored A and new B leaves A, joins B and stores
        // B; null from onClanLeft leaves A and stores null.
        if (GetClanName() == null)
        {
            if (!HasClanChannel())
            {
                JoinChannel(clanName, ChannelType.Clan, null);
            }
        }
        else if (GetClanName() != clanName)
        {
            if (HasClanChannel())
            {
                LeaveChannel(ChatChannels.GetClanChannelOrThrow().Name(), ChannelType.Clan);
            }

            if (clanName != null)
            {
                JoinChannel(clanName, ChannelType.Clan, null);
            }
        }
        SetClanName(clanName);
    }

    internal virtual void OnChannelSelected(ChatChannel channel)
    {
        // SetModeController must have run first; the controller is reinitialised on each selection
        // change, before the view refresh.
        m_modeController.Initialize();
        if (m_chatView != null)
        {
            m_chatView.DeepBroadcast(Payload.ChatEventType.Refresh, null);
        }
    }

    internal virtual void OnChannelDeselected()
    {
        m_modeController.Initialize();
        if (m_chatView != null)
        {
            m_chatView.DeepBroadcast(Payload.ChatEventType.Refresh, null);
        }
    }

    void openCloseChatWindow()
    {
        // Toggles between maximized and minimized and saves the choice as 1 or 0, which
        // LoadMinimizedPreference reads on the next OnViewReady.
        m_chatWindowIsPivotedAroundCenter = !m_chatWindowIsPivotedAroundCenter;
        setPivot();
        PlayerPrefs.SetInt(StringLookup.Lookup(1458746647), m_chatWindowIsPivotedAroundCenter ? 1 : 0);
    }

    void setPivot()
    {
        // Custom-game mode keeps the view's current size; other modes apply the stored preference.
        if (m_chatEngineState != GameMode.CustomGame)
        {
            if (m_chatWindowIsPivotedAroundCenter)
            {
                m_chatView.Maximize();
            }
            else
            {
                m_chatView.Minimize();
            }
        }
    }

    void changeChatViewForAnimations()
    {
        foreach (var enabledElementOnFocus in m_chatView.enabledElementsOnFocus)
        {
            // Focus-only elements are visible while the window is open, and at all times in
            // custom-game mode.
            enabledElementOnFocus.SetActive(m_privateChannelIsActive || (m_chatEngineState == GameMode.CustomGame));
        }

        // Open and close transitions also pass through here, so the end-battle style is reapplied
        // after them.
        if (m_chatEngineState == GameMode.EndGame)
        {
            m_chatView.ApplyEndBattleStyle();
        }
    }

    void onChannelsRestored()
    {
        // The default channel is selected before the queue runs, since queued sends without a
        // channel use the current one and throw when it is null. The queue then runs once and is
        // cleared.
        SelectDefaultChannel();
        if (m_pendingMessages != null)
        {
            m_pendingMessages();
            m_pendingMessages = null;
        }
        ShowError(StringLookup.Lookup(1458746499));
    }

    IEnumerator waitThenDisconnect()
    {
        // Yields once so the disconnect happens on a later step of the task runner.
        yield return null;
        m_connection.DisconnectChat(null);
    }

    void showConnectingMessage()
    {
        m_chatView.DeepBroadcast(Payload.ChatEventType.LoadingMessage, Localization.Get(StringLookup.Lookup(1458746576), true));
    }

    void sendMessageNow(string messageText, string channelName, ChatChannel channel)
    {
        // A null channel means the current one: with no channels at all an error is recorded and
        // nothing is sent, while channels without a current selection throw.
        if (channel == null)
        {
            if (ChatChannels.GetChannelCount() == 0)
            {
                ShowError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458746406)));
                return;
            }
            if (currentChannel == null)
            {
                throw new Exception(StringLookup.Lookup(1458746373));
            }
            channel = currentChannel;
        }

        // The callback passed to Subscribe records a local copy stamped with the current username
        // and clan flags, which reaches the view through history, and plays the sidebar loop
        // sound; analytics record the length immediately.
        channel.Subscribe(new ViewBinding(messageText, channelName, channel.Name(), channel.GetChannelType()),
            new WeakAction<ViewBinding>((ViewBinding sent) =>
            {
                StaticInfoItem item = new StaticInfoItem(ResourceEntry.GetCurrentUsername(), m_clanFlags.IsVisible, m_clanFlags.IsEnabled,
                    m_clanFlags.IsLocked, sent.GetDisplayName(), false, sent.GetIdentifier(), sent.GetChannelType());
                PushMessage(item);
                SidebarController.PlayLoop();
            }));
        AnalyticsEvents.SendChatSent(channel.GetChannelType(), messageText.Length);
    }

    void onFirstConnection()
    {
        // First-connection path: installs OnDisconnected, removes itself so it runs once, and
        // fetches all channels; onChannelsFetched then runs OnChatReady and records a notice.
        m_connection.SetConnectedEvent(m_connection.GetConnectedEvent() + new Action(OnDisconnected));
        m_connection.SetDisconnectedEvent(m_connection.GetDisconnectedEvent() - new Action(onFirstConnection));
        ChatChannels.FetchChannels(onChannelsFetched);
    }

    void onConnectionReady()
    {
        // Already-connected path: the same handler swap as onFirstConnection, but only public
        // channels are fetched before OnChatReady runs.
        m_connection.SetConnectedEvent(m_connection.GetConnectedEvent() + new Action(OnDisconnected));
        m_connection.SetDisconnectedEvent(m_connection.GetDisconnectedEvent() - new Action(onFirstConnection));
        ChatChannels.FetchPublicChannels(OnChatReady);
    }

    void onClanInfoReceived(ClanInfo clanInfo)
    {
        // A null reply leaves the clan state unchanged.
        if (clanInfo != null)
        {
            SetClanChannel(clanInfo.ClanName);
        }
    }

    void onClanInfoError(ServiceBehaviour behaviour)
    {
        // The error code is cast to the enum, and the member's name serves as the string-table key
        // for the logged text; the platoon and custom-game handlers below follow the same pattern.
        SocialReason reason = (SocialReason)behaviour.errorCode;
        Console.LogError(StringLookup.Lookup(1458746467) + StringTableBase<StringTable>.Instance.GetString(reason.ToString()));
    }

    void onPlatoonInfoError(ServiceBehaviour behaviour)
    {
        SocialReason reason = (SocialReason)behaviour.errorCode;
        Console.LogError(StringLookup.Lookup(1458746435) + StringTableBase<StringTable>.Instance.GetString(reason.ToString()));
    }

    void onCustomGameSessionError(ServiceBehaviour behaviour)
    {
        WebServicesErrorCode errorCode = (WebServicesErrorCode)behaviour.errorCode;
        Console.LogError(StringLookup.Lookup(1458747300) + StringTableBase<StringTable>.Instance.GetString(errorCode.ToString()));
    }

    void requestClanFlags(Action<ClanFlags> onComplete)
    {
        // On failure the same callback receives all-false flags before the error is logged, so the
        // caller's assignment runs on both paths.
        ServiceRequests.Create<ServiceRequest>().SetAnswer(new ServiceAnswer<ClanFlags>(onComplete, (ServiceBehaviour behaviour) =>
        {
            onComplete(new ClanFlags(false, false, false));
            onClanFlagsError(behaviour);
        })).Execute();
    }

    void onClanFlagsError(ServiceBehaviour behaviour)
    {
        // Logs the title and body through Logger and again to the console.
        Logger.LogError(behaviour.errorTitle, behaviour.errorBody, null, null);
        Console.LogError(behaviour.errorTitle + StringLookup.Lookup(1458735671) + behaviour.errorBody);
    }

    void onChannelJoined(SubscriptionHandler channel)
    {
        // A successful join makes the channel current, clears any pin and tells the view to drop
        // its own selection, then records a join notice and an analytics event.
        SetCurrentChannel(channel);
        ClearPendingChannel();
        m_chatView.DeepBroadcast(Payload.ChatEventType.DeselectChannel, null);
        ShowInfo(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458747389)), channel.Key(), channel.GetChannelType());
        AnalyticsEvents.SendChatJoined(channel.GetChannelType());
    }

    void onPlayerJoinedChannel(SlotInfo info)
    {
        // Title is used as the channel name and Description as the player name. Unknown channels
        // and those whose IsLoaded is true get no notice; otherwise shouldAnnounce decides by
        // type.
        string channelName = info.Title;
        ChatChannel channel = ChatChannels.GetChannelByName(channelName);
        if (channel == null || channel.IsLoaded())
        {
            return;
        }

        string playerName = info.Description;
        if (shouldAnnounce(channel))
        {
            MessageHistory.GetInstance().Record(new ChatMessage(
                string.Format(StringLookup.Lookup(1458734259), playerName, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458747373))),
                channel.Key(), channel.GetChannelType()));
        }
    }

    bool shouldAnnounce(ChatChannel channel)
    {
        // With the constructor flag off, the type isn't examined, so the throwing cases below
        // can't occur.
        if (!m_announceChannelEvents)
        {
            return false;
        }

        // Public, Battle and BattleTeam channels are never announced, while Platoon, Custom, Clan
        // and CustomGame are; None and Private throw, as does any other value.
        switch (channel.GetChannelType())
        {
            case ChannelType.None:
            case ChannelType.Private:
                throw new Exception(StringLookup.Lookup(1458747349) + channel.GetChannelType());
            case ChannelType.Public:
            case ChannelType.Battle:
            case ChannelType.BattleTeam:
                return false;
            case ChannelType.Platoon:
            case ChannelType.Custom:
            case ChannelType.Clan:
            case ChannelType.CustomGame:
                return true;
            default:
                throw new ArgumentOutOfRangeException(StringLookup.Lookup(1458747155) + channel.GetChannelType());
        }
    }

    void onPlayerLeftChannel(StringPair2 pair)
    {
        // Same checks as onPlayerJoinedChannel, with First as the channel name, Second as the
        // player name and a different suffix text.
        string channelName = pair.First;
        ChatChannel channel = ChatChannels.GetChannelByName(channelName);
        if (channel == null || channel.IsLoaded())
        {
            return;
        }

        string playerName = pair.Second;
        if (shouldAnnounce(channel))
        {
            MessageHistory.GetInstance().Record(new ChatMessage(
                string.Format(StringLookup.Lookup(1458734259), playerName, Localization.Get(StringLookup.Lookup(1458747251), true)),
                channel.Key(), channel.GetChannelType()));
        }
    }

    void onCustomGamePlayerJoined(StringHolder holder)
    {
        // Subscribed to the invitation-declined event; records the notice in the custom-game
        // channel under its Name rather than its Key, and does nothing when no such channel
        // exists.
        ChatChannel channel = ChatChannels.GetChannelByType(ChannelType.CustomGame);
        if (channel != null)
        {
            MessageHistory.GetInstance().Record(new ChatMessage(
                string.Format(StringLookup.Lookup(1458734259), holder.Value, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458747225))),
                channel.Name(), channel.GetChannelType()));
        }
    }

    void onClanJoined(NameTriple names)
    {
        // Subscribed to the clan-renamed event; the secondary name becomes the clan channel name
        // through SetClanChannel.
        SetClanChannel(names.Secondary);
    }

    void onClanLeft()
    {
        SetClanChannel(null);
    }

    void onChannelsFetched()
    {
        // OnChatReady runs first, so the notice that follows is recorded after activation and
        // reaches an attached view directly rather than through the replay.
        OnChatReady();
        ShowError(Localization.Get(StringLookup.Lookup(1458747048), true));
    }
}
