/*
 * Drives the party panel. It keeps four member slots, the leader status and the invite prompt in
 * step with the party service, and shows or hides the panel as GUI screens change.
 * OnFrameworkInitialized builds reusable message objects, fetches the roster and subscribes to the
 * chat client's party events. Roster updates flow through UpdateLocalPartyUI, which sets
 * _canShowMenu, and then through RefreshHudListFromSocialLobbyInfo, which fills the slots. View
 * messages enter through OnPartyButtonClicked, which maps each to a service request. SetView has
 * to run before initialization, because nearly every method broadcasts through _view.
 */
using System.Collections;
using Fabric;
using Mothership.GUI.Party;
using Services.Web.Types.Social;
using Services.Web.Types.Party;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ECS;
using Svelto.ServiceLayer;
using Svelto.Tasks.Enumerators;
using System;
using Svelto.Command;
using SweetActionMenu;
using Svelto.Observer;

internal sealed class PartyGUIMediator : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
    /// <summary>
    /// Slot count shared by the preset empty-slot messages, the member array in
    /// RefreshHudListFromSocialLobbyInfo and every slot loop.
    /// </summary>
    private const int MaxPartySlots = 4;

    /// <summary>
    /// Svelto's injector sets these through the [Inject] attribute. The private getters mean only
    /// this class can read them.
    /// </summary>
    [Inject] internal ChatServiceProvider PartyServices { private get; set; }
    [Inject] internal ServiceContext ServiceGateway { private get; set; }
    [Inject] internal LoadingScreenController Loading { private get; set; }
    [Inject] internal GuiScreenService ScreenState { private get; set; }
    [Inject] internal ICommandFactory Commands { private get; set; }
    [Inject] internal IServiceRequestFactory ServiceRequests { private get; set; }
    [Inject] internal PlayerEventObserver LobbyObserver { private get; set; }

    /// <summary>
    /// The cached message objects are built first because the roster answer from FetchParty and
    /// every later event handler broadcast them. The chat client is then created before its load,
    /// unload and event callbacks are attached.
    /// </summary>
    public void OnFrameworkInitialized()
    {
        _dummyWidgetEnabled = new FallbackSource();
        // One preset empty-slot message per slot, each built with its index. ShowNotInParty and
        // slot filling reuse these instead of allocating new ones.
        _remainingSlotsEventArgs = new LoadResult[MaxPartySlots];
        for (int i = 0; i < MaxPartySlots; i++)
        {
            _remainingSlotsEventArgs[i] = new LoadResult(i);
        }
        _showLeaderButtonArgs = new EmptyHandler();
        _setPointerEventArgs = new PlaceholderType();
        _draggableWindowEventArgs = new MouseEnabledMessage();
        _view.BuildSignal();

        // First roster load. On success it takes the same path as pushed roster updates. No error
        // callback is passed, so a failure opens the error dialog in ShowErrorMsg.
        FetchParty(UpdatePartyFromXmpp, null);

        _xmppClient = PartyServices.GetRecord();
        // Each time the client reports it has loaded, the pending-invite check runs again. When it
        // unloads, every slot is cleared.
        _xmppClient.AddLoaded(GetCurrentParty);
        _xmppClient.AddUnloaded(() => ShowNotInParty());
        _xmppClient.Subscribe<InviteReceivedEvent, InviteRequestResponse>(HandlePartyInviteReceived, null);
        // A declined request clears the invite prompt and plays the declined sound. The inviter
        // name is not used.
        _xmppClient.Subscribe<RequestDeclinedEvent, string>((string inviter) => {
                                                                                  ResetInviteMessage();
                                                                                  Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.GUI_Party_Request_Declined));
                                                                                  }, null);
        // Pushed roster updates go through the same handler as the initial fetch.
        _xmppClient.Subscribe<ChatMessageEvent, RosterList>(UpdatePartyFromXmpp, null);
        _xmppClient.Subscribe<InviteAcceptedEvent, string, InviteResult>(OnInviteAccepted, null);
        _xmppClient.Subscribe<InviteDeclinedEvent, string, PlayerQueueEntry.PlayerStatus>(HandlePartySlotStateChanged, null);
        // Allows the menu again and sends LocalPlayerChanged(false). This is the same state
        // UpdateLocalPartyUI sets when the roster has no name.
        _xmppClient.Subscribe<IPlatoonListener>(() => {
                                                                      Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.GUI_Party_Request_Declined));
                                                                      _canShowMenu = true;
                                                                      _view.Broadcast(new LocalPlayerChanged(false));
                                                                      }, null);
        // This is the only subscription that OnFrameworkDestroyed removes. The lobby observer is
        // cast to its concrete observer type so that a by-ref action can be attached.
        ScreenState.AddScreenChanged(OnPlayScreenHasChanged);
        (LobbyObserver as Svelto.Observer.InterNamespace.Observer<JoinSessionEvent, JoinSessionEvent>).AddAction(new ObserverAction<JoinSessionEvent>(HandlePartyStatusChanged));
        // Runs the pending-invite check once now, as well as on each later load event.
        GetCurrentParty();
        // The panel takes the style of the screen shown when it starts, as it does on each change.
        OnPlayScreenHasChanged();
    }

    /// <summary>
    /// Only a session event whose goj is null re-runs the screen styling. Events that carry one are
    /// ignored.
    /// </summary>
    void HandlePartyStatusChanged(ref JoinSessionEvent value)
    {
        if (value.goj == null)
            OnPlayScreenHasChanged();
    }

    /// <summary>
    /// The null check and reset mean the chat client is disposed only once. The screen-change
    /// handler is removed on every call.
    /// </summary>
    public void OnFrameworkDestroyed()
    {
        if (_xmppClient != null)
        {
            _xmppClient.Dispose();
            _xmppClient = null;
        }
        
        ScreenState.RemoveScreenChanged(OnPlayScreenHasChanged);
    }

    /// <summary>
    /// Plays the accepted sound and sends the analytics event only when ResultCode is zero and
    /// Status is non-zero. Any other result does nothing.
    /// </summary>
    void OnInviteAccepted(string playerName, InviteResult result)
    {
        if (result.ResultCode == 0 && result.Status != 0)
        {
            Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.GUI_Party_Request_Accepted));
            AnalyticsEvents.SendEvent(DeltaDNAEventName.friendAddedToParty);
        }
    }

    void HandlePartySlotStateChanged(string playerName, PlayerQueueEntry.PlayerStatus state)
    {
        if (state == 0)
        {
            Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.GUI_Party_Request_Declined));
        }
    }

    /// <summary>
    /// The sound plays before either broadcast. Each invite allocates new message objects, unlike
    /// the cached slot messages.
    /// </summary>
    void HandlePartyInviteReceived(InviteRequestResponse invite)
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.GUI_Party_Request_Received));
        var createArg = new ResourceReference(invite.Name, invite.Transform);
        _view.DeepBroadcast(createArg);
        
        EmptyMarker2 inviteArg = new EmptyMarker2();
        _view.DeepBroadcast(inviteArg);
    }

    /// <summary>
    /// Asks the service whether an invite is pending. A non-null answer is shown as a received
    /// invite, null shows nothing, and failures go to HandlePartyFailedFetching. The loading
    /// indicator is hidden with the same key on both paths.
    /// </summary>
    private void GetCurrentParty()
    {
        Loading.Show(StringLookup.Lookup(1458716372), false);
        CheckMembershipRequest request = ServiceGateway.Create<CheckMembershipRequest>();
        request.Execute12();
        
        request.SetAnswer(new ServiceAnswer<InviteRequestResponse>(
                              info => {
                                        if (info != null)
                                        HandlePartyInviteReceived(info);
                                        Loading.Hide(StringLookup.Lookup(1458716372));
                              },
                              behaviour =>
                              {
                                 Loading.Hide(StringLookup.Lookup(1458716372));
                                 HandlePartyFailedFetching(behaviour);
                              }));
        
        // The answer is set before Execute, so both callbacks are in place when the request runs.
        request.Execute();
    }

    void HandlePartyFailedFetching(ServiceBehaviour behaviour)
    {
        // Error code 39 is passed over silently. Every other failure opens a dialog with the
        // service's title and body.
        if (behaviour.errorCode != 39)
        {
            ErrorReporter.pdg(new DialogOptions(behaviour.errorTitle, behaviour.errorBody), null, true);
        }
    }

    static bool CheckIsSelf(string playerName)
    {
        // Only the logged-in username is stripped, and the comparison ignores case. A roster name
        // "bob" therefore matches an account stored as the prefix followed by "Bob".
        string buildEscapedName = StripNamePrefix(Authentication.User.Instance().Username);
        return string.Compare(playerName, buildEscapedName, true) == 0;
    }

    /// <summary>
    /// Removes the prefix once, only from the start. With a 3-character prefix and an 8-character
    /// name, the last 5 characters are returned. Names without the prefix come back unchanged.
    /// </summary>
    static string StripNamePrefix(string name)
    {
        string prefix = StringLookup.Lookup(1458703012);
        if (name.StartsWith(prefix))
        {
            return name.Substring(prefix.Length);
        }
        return name;
    }

    /// <summary>
    /// Handles every roster update in this order. It first sets _canShowMenu and the local-player
    /// flag. It then starts the visibility check as a first-time run, which can hide the panel but
    /// never shows it. Finally it clears all slots for an empty roster or fills them otherwise.
    /// </summary>
    private void UpdatePartyFromXmpp(RosterList partyGameJoinResponse)
    {
        UpdateLocalPartyUI(partyGameJoinResponse);
        TaskRunner.Instance.Run(UpdateVisibility(true));
        if (partyGameJoinResponse.Count() == 0)
        {
            ShowNotInParty();
        }
        else
        {
            RefreshHudListFromSocialLobbyInfo(partyGameJoinResponse);
        }
    }

    /// <summary>
    /// Broadcasts the preset empty message for each slot, then a leader status with both flags
    /// false.
    /// </summary>
    void ShowNotInParty()
    {
        for (int i = 0; i < MaxPartySlots; i++)
        {
            _view.DeepBroadcast(_remainingSlotsEventArgs[i]);
        }

        _view.DeepBroadcast(new LeaderStatus(false, false));
    }

    private PartyGUIStyle _style;
    
    /// <summary>
    /// Must run before OnFrameworkInitialized and before any screen or party event, since all of
    /// them go through _view.
    /// </summary>
    internal void SetView(PartyGUIView view)
    {
        _view = view;
    }

    void OnPlayScreenHasChanged()
    {
        // Sent before any early return, so every screen change emits it even when the panel then
        // hides.
        _view.DeepBroadcast(new EmptyHandler());
        
        // Build mode and the play screen hide the panel at once. Other screens look for a matching
        // style.
        if (ScreenState.IsBuildModeActive())
        {
            DisableAllCommandsOnHiding();
            return;
        }

        GuiScreens active = ScreenState.GetCurrentScreen();

        bool foundStyle = false;

        if (active == GuiScreens.PlayScreen)
        {
            DisableAllCommandsOnHiding();
            return;
        }

        // _style is cleared only after the early returns. In build mode or on the play screen, the
        // last matched style is kept, and clicks are still judged by it.
        _style = null;

        for (int i = 0; i < _view.styles.Length; i++)
        {
            if (_view.styles[i].context == active)
            {
                foundStyle = true;
                _style = _view.styles[i];

                // Styles with mouse interaction get the draggable message and the rest get the
                // pointer message. Both objects are cached at startup.
                if (_style.allowMouseInteraction)
                {
                    _view.DeepBroadcast(_draggableWindowEventArgs);
                }
                else
                {
                    _view.DeepBroadcast(_setPointerEventArgs);
                }

                // Places the panel from the style's top edge. With top 200 and panelHeight 80, the
                // bottom anchor lands at 120, so the panel keeps its height.
                _view.panelBounds.topAnchor.absolute = _view.styles[i].top;
                _view.panelBounds.bottomAnchor.absolute = _view.styles[i].top - _view.panelHeight;
                // Stops at the first match, so later styles with the same context are ignored.
                break;
            }
        }

        if (foundStyle)
        {
            // A style match does not show the panel by itself. UpdateVisibility decides once the
            // session request returns.
            TaskRunner.Instance.Run(UpdateVisibility());
        }
        else
        {
            DisableAllCommandsOnHiding();
        }
    }

    /// <summary>
    /// Coroutine run by TaskRunner. It yields until the session request finishes and hides the
    /// panel if a custom game session was retrieved. Otherwise it shows the panel only on a
    /// non-first run and only when the current screen is not excluded.
    /// </summary>
    IEnumerator UpdateVisibility(bool isFirstTimeHere = false)
    {
        var getPartyData = ServiceRequests.Create<CustomGameSessionRequest>();

        TaskService<GameSessionSnapshot> task = new TaskService<GameSessionSnapshot>(getPartyData);

        yield return task;

        if(task.result.sessionResponse == Services.Web.Photon.CustomGameSessionRetrieveResponse.SessionRetrieved)
        {
            DisableAllCommandsOnHiding();
        }
        else
        {
            if (isFirstTimeHere == false)
            {
                // The screen is read again after the wait, since it may have changed while the
                // request ran.
                GuiScreens gs = ScreenState.GetCurrentScreen();

                // These five screens never show the panel here, even when they have a style.
                if(gs != GuiScreens.PlayScreen && gs != GuiScreens.LevelRewards && gs != GuiScreens.CrateScreen  && gs != GuiScreens.BundleAwardDialog && gs != GuiScreens.PromoCodeItemsAwardedScreen)
                    EnableAllCommandsOnShowing();
            }
        }
    }

    /// <summary>
    /// Showing and hiding both act only on the view's game object active state.
    /// </summary>
    void EnableAllCommandsOnShowing()
    {
        _view.gameObject.SetActive(true);
    }

    void DisableAllCommandsOnHiding()
    {
        _view.gameObject.SetActive(false);
    }

    /// <summary>
    /// Routes view messages by their runtime type. Icon clicks count only while a style with mouse
    /// interaction is active. Invite answers, join codes, popup menu choices and the leave button
    /// each lead to one request. Values of any other type, including other ButtonType values, are
    /// ignored.
    /// </summary>
    internal void OnPartyButtonClicked(object value)
    {
        if (value is PartyIconClickArgs)
        {
            if (_style != null)
            {
                if (_style.allowMouseInteraction)
                {
                    PartyIconClickArgs argument = (PartyIconClickArgs)value;
                    // Index -1 opens the menu for the local player's own icon; nothing else is
                    // opened for that click.
                    if (argument.Index == -1)
                    {
                        ShowPlayerMenu(argument.Widget, string.Empty);
                        return;
                    }
                    // _canShowMenu is false when the roster has a name that is not the local
                    // player's. In that case clicks on other slots open nothing.
                    if (_canShowMenu)
                    {
                        // Icon state zero opens the invite drop-down anchored to the clicked
                        // widget. Any other state opens that member's menu.
                        if (argument.IconState == 0)
                        {
                            _view.Broadcast(_showLeaderButtonArgs);
                            _view.DeepBroadcast(new WidgetPair(argument.Widget, _view.inviteDropDownArea));
                        }
                        else
                        {
                            ShowPlayerMenu(argument.Widget, argument.Label);
                        }
                    }
                }
            }
        }
        else if (value is FlagHolder)
        {
            FlagHolder args = (FlagHolder)value;
            // A true flag accepts the pending invite, and false declines it.
            if (args.flag) AcceptPartyInvite();
            else DeclinePartyInvite();
        } 
        else if (value is ReferenceStringPair)
        {
            // Join by code. On success, a confirmation naming the code is forwarded and an empty
            // OptionalText is broadcast. On failure, the error text is sent to the view in an
            // OptionalText.
            ReferenceStringPair invite = value as ReferenceStringPair;
            Loading.Show(StringLookup.Lookup(1458716450), false);
            TryJoinParty(invite.GetLabel(),
                         () =>
                         {
                             Loading.Hide(StringLookup.Lookup(1458716450));
                             Commands.Build<ForwardStringCommand>().WithName(StringTableBase<StringTable>.Instance.GetReplaceString(StringLookup.Lookup(1458716428), StringLookup.Lookup(1458703191), invite.GetLabel())).Execute();
                             _view.Broadcast(new OptionalText());
                         },
                         error =>
                         {
                             Loading.Hide(StringLookup.Lookup(1458716450));
                             _view.Broadcast(new OptionalText(error));
                         });
        }
        else if (value is PartyPopupMenuEntry)
        {
            HandleButtonAction((PartyPopupMenuEntry)value);
        }
        else if (value is ButtonType && (ButtonType)value == ButtonType.LeavePlatoon)
        {
            HandleLeaveParty();
        }
    }
    
    /// <summary>
    /// A null roster or an empty name allows the menu. Otherwise the menu is allowed only when the
    /// name is the local player's. The view gets the inverse flag, so a roster name equal to the
    /// local player gives LocalPlayerChanged(false).
    /// </summary>
    private void UpdateLocalPartyUI(RosterList data)
    {
        if (data == null)
        {
            _canShowMenu = true;
        }
        else if (string.IsNullOrEmpty(data.Name()))
        {
            _canShowMenu = true;
        }
        else
        {
            _canShowMenu = CheckIsSelf(data.Name()); 
        }
        
        _view.Broadcast(new LocalPlayerChanged(!_canShowMenu));
    }
    
    /// <summary>
    /// Fetches a fresh roster before opening any popup, so the options match the current party.
    /// That roster also updates _canShowMenu. An empty name stands for the local player's own icon.
    /// </summary>
    private void ShowPlayerMenu(UIWidget widget, string name)
    {
        _view.Broadcast(_showLeaderButtonArgs);
        Loading.Show(StringLookup.Lookup(1458716450), false);

        ServiceGateway.Create<ClanDataRequest2>().SetAnswer(new ServiceAnswer<RosterList>(
            roster =>
            {
                UpdateLocalPartyUI(roster);
                Loading.Hide(StringLookup.Lookup(1458716450));
                if (name == string.Empty)
                {
                    // Flag 8 is always set and 4 is added when the roster reports IsNew. A new
                    // roster gives 12 and any other gives 8.
                    _view.DeepBroadcast(new WidgetMenuBinding(widget, string.Empty, (PartyPopupMenuItems)((roster.IsNew() ? 4 : 0) | 8)));
                }
                else
                {
                    PlayerQueueEntry entry = FindEntry(name, roster);
                    // A name not found in the fresh roster only logs a warning, and no menu opens.
                    if (entry == null)
                    {
                        Utility.Console.LogWarning(StringLookup.Lookup(1458716497));
                        return;
                    }
                    WidgetMenuBinding binding;
                    // Status zero gets the cancel-invitation item. Any other status gets the
                    // remove-from-party item.
                    if (entry.Status == 0)
                    {
                        binding = new WidgetMenuBinding(widget, name, PartyPopupMenuItems.CancelPendingInvitation);
                    }
                    else
                    {
                        binding = new WidgetMenuBinding(widget, name, PartyPopupMenuItems.RemoveFromParty);
                    }
                    _view.DeepBroadcast(binding);
                }
            },
            behaviour =>
            {
                Loading.Hide(StringLookup.Lookup(1458716450));
                ShowErrorMsg(behaviour, null);
            })).Execute();
    }

    /// <summary>
    /// Linear search with an exact, case-sensitive name match, unlike CheckIsSelf. Returns null
    /// when no entry matches.
    /// </summary>
    PlayerQueueEntry FindEntry(string name, RosterList roster)
    {
        for (int i = 0; i < roster.Entries().Length; i++)
        {
            if (roster.Entries()[i].Name == name)
            {
                return roster.Entries()[i];
            }
        }
        return null;
    }

    /// <summary>
    /// With a callback, the localized reason text goes to it, and a dialog opens only for the
    /// unexpected-error reason. With no callback, a dialog always opens. The dialog's alternative
    /// action does nothing.
    /// </summary>
    void ShowErrorMsg(ServiceBehaviour behaviour, Action<string> cancelOnFailedRequest)
    {
        // The raw code is cast to SocialReason, and its enum name is used as the string-table key.
        SocialReason errorCode = (SocialReason)behaviour.errorCode;
        if (cancelOnFailedRequest != null)
        {
            cancelOnFailedRequest(StringTableBase<StringTable>.Instance.GetString(errorCode.ToString()));
        }
        if (cancelOnFailedRequest == null || errorCode == SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR)
        {
            behaviour.SetAlternativeBehaviour(delegate { }, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458747609)));
            ErrorReporter.pdf(behaviour);
        }
    }

    /// <summary>
    /// Plays the error sound and passes the reason message to the callback through SafeRaise. It
    /// then opens a dialog for an unexpected error, or forwards the same message for any other
    /// error.
    /// </summary>
    void ShowJoinError(ServiceBehaviour behaviour, string partyCode, Action<string> action)
    {
        SocialReason errorCode = (SocialReason)behaviour.errorCode;
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[140], EventAction.PlaySound, null, _view.gameObject);
        string arg = SocialReasonMessages.GetReasonMessage(partyCode, errorCode);
        SafeEvent.SafeRaise(action, arg);
        if (errorCode == SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR)
        {
            behaviour.SetAlternativeBehaviour(delegate { }, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458747609)));
            ErrorReporter.pdf(behaviour);
        }
        else
        {
            Commands.Build<ForwardStringCommand>().WithName(arg).Execute();
        }
    }

    /// <summary>
    /// The roster updates the local-player flag before onSuccess runs, so callers see _canShowMenu
    /// already set.
    /// </summary>
    void FetchParty(Action<RosterList> onSuccess, Action<string> onError)
    {
        ServiceGateway.Create<ClanDataRequest2>().SetAnswer(new ServiceAnswer<RosterList>(
            roster =>
            {
                UpdateLocalPartyUI(roster);
                onSuccess(roster);
            },
            behaviour => ShowErrorMsg(behaviour, onError))).Execute();
    }

    /// <summary>
    /// Refuses during battle countdown and for codes that fail validation, forwarding the message
    /// and giving it to onError. Validation takes partyCode by ref, so the code actually sent is
    /// the one it leaves. A valid code sends an InviteRequest whose result goes to
    /// HandleJoinResult.
    /// </summary>
    internal void TryJoinParty(string partyCode, Action onSuccess, Action<string> onError)
    {
        string message;
        if (ScreenState.GetCurrentScreen() == GuiScreens.BattleCountdown)
        {
            message = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716311));
            Commands.Build<ForwardStringCommand>().WithName(message).Execute();
            SafeEvent.SafeRaise(onError, message);
            return;
        }
        if (!SocialReasonMessages.TryValidateUsername(ref partyCode, out message))
        {
            Commands.Build<ForwardStringCommand>().WithName(message).Execute();
            SafeEvent.SafeRaise(onError, message);
            return;
        }
        Loading.Show(StringLookup.Lookup(1458716521), false);
        InviteRequest request = ServiceGateway.Create<InviteRequest>();
        request.Inject(partyCode);
        request.SetAnswer(new ServiceAnswer<JoinResultCode>(
                              result =>
                              {
                                  Loading.Hide(StringLookup.Lookup(1458716521));
                                  HandleJoinResult(result, partyCode, onSuccess, onError);
                              },
                              behaviour =>
                              {
                                  Loading.Hide(StringLookup.Lookup(1458716521));
                                  ShowJoinError(behaviour, partyCode, onError);
                              }));
        request.Execute();
    }

    /// <summary>
    /// Success on the invite step sends a second request to join the party. Once that succeeds, it
    /// plays a sound and raises onSuccess. Any other result forwards one message, either party
    /// full, player not found or a default, and calls onError.
    /// </summary>
    void HandleJoinResult(JoinResultCode result, string partyCode, Action onSuccess, Action<string> onError)
    {
        if (result == JoinResultCode.Success)
        {
            ServiceGateway.Create<JoinPartyRequest, string>(partyCode).SetAnswer(new ServiceAnswer(
                () =>
                {
                    Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[142], EventAction.PlaySound, null, _view.gameObject);
                    SafeEvent.SafeRaise(onSuccess);
                },
                behaviour => ShowJoinError(behaviour, partyCode, onError))).Execute();
        }
        else
        {
            // The default is the raw lookup result, while the two specific cases go through the
            // string table.
            string message = StringLookup.Lookup(1458716397);
            if (result == JoinResultCode.PartyFull)
            {
                message = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716574));
            }
            if (result == JoinResultCode.PlayerNotFound)
            {
                message = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458715739));
            }
            Commands.Build<ForwardStringCommand>().WithName(message).Execute();
            if (onError != null)
            {
                onError(message);
            }
        }
    }

    /// <summary>
    /// Menu items other than these four do nothing. Cancelling an invitation and removing a member
    /// both end in the same RemoveMemberRequest.
    /// </summary>
    void HandleButtonAction(PartyPopupMenuEntry param)
    {
        switch (param.menuItems)
        {
            case PartyPopupMenuItems.CancelPendingInvitation:
                CancelPendingPartyRequest(param.label);
                break;
            case PartyPopupMenuItems.RemoveFromParty:
                HandleRemoveFromParty(param.label);
                break;
            case PartyPopupMenuItems.LeaveParty:
                HandleLeaveParty();
                break;
            case PartyPopupMenuItems.ChangeAvatar:
                _view.DeepBroadcast(ButtonType.ShowAPanel);
                break;
        }
    }

    /// <summary>
    /// During battle countdown the current screen is hidden first. On either outcome the invite
    /// prompt is reset and loading is hidden. On failure the error is reported and GetCurrentParty
    /// runs again, so an invite that is still pending is shown again.
    /// </summary>
    void AcceptPartyInvite()
    {
        Loading.Show(StringLookup.Lookup(1458716211), false);
        if (ScreenState.GetCurrentScreen() == GuiScreens.BattleCountdown)
        {
            ScreenState.HideCurrentScreen(true);
        }

        ServiceGateway.Create<AcceptInviteRequest>().SetAnswer(new ServiceAnswer(() =>
                                                                                 {
                                                                                     ResetInviteMessage();
                                                                                     Loading.Hide(StringLookup.Lookup(1458716211));
                                                                                 },
                                                                                 behaviour =>
                                                                                 {
                                                                                     ResetInviteMessage();
                                                                                     Loading.Hide(StringLookup.Lookup(1458716211));
                                                                                     HandlePartyFailedFetching(behaviour);
                                                                                     GetCurrentParty();
                                                                                 })).Execute();
    }

    /// <summary>
    /// Declining is sent as a LobbyCreateRequest. Its success and failure handling matches
    /// AcceptPartyInvite, without the countdown step.
    /// </summary>
    void DeclinePartyInvite()
    {
        Loading.Show(StringLookup.Lookup(1458716184), false);

        ServiceGateway.Create<LobbyCreateRequest>().SetAnswer(new ServiceAnswer(() =>
                                                                                {
                                                                                    ResetInviteMessage();
                                                                                    Loading.Hide(StringLookup.Lookup(1458716184));
                                                                                },
                                                                                behaviour =>
                                                                                {
                                                                                    ResetInviteMessage();
                                                                                    Loading.Hide(StringLookup.Lookup(1458716184));
                                                                                    HandlePartyFailedFetching(behaviour);
                                                                                    GetCurrentParty();
                                                                                })).Execute();
    }
    
    /// <summary>
    /// On success only the loading indicator is hidden, and nothing here refreshes the slots.
    /// Failures go through HandlePartyFailedFetching.
    /// </summary>
    void HandleLeaveParty()
    {
        Loading.Show(StringLookup.Lookup(1458715389), false);

        var request = ServiceGateway.Create<LeavePartyRequest>();

        request.SetAnswer(new ServiceAnswer(() =>
                                            {
                                                Loading.Hide(StringLookup.Lookup(1458715389));
                                            },
                                            behaviour =>
                                            {
                                                Loading.Hide(StringLookup.Lookup(1458715389));
                                                HandlePartyFailedFetching(behaviour);
                                            }));
        
        request.Execute();
    }

    /// <summary>
    /// Broadcasts the cached FallbackSource built at startup. The accept, decline and
    /// declined-event paths all call it.
    /// </summary>
    void ResetInviteMessage()
    {
        _view.DeepBroadcast(_dummyWidgetEnabled);
    }
    
    /// <summary>
    /// Fills the slots with every member except the local player, ordered by join time, then
    /// reports leadership and whether the local player is queued. Example: the local player, Ann
    /// joined at 5 and Cal joined at 2 give slots Cal, Ann and two preset empty slots.
    /// </summary>
    void RefreshHudListFromSocialLobbyInfo(RosterList data)
    {
        bool _isLocalPlayerReady = false;
        PlayerQueueEntry[] array = new PlayerQueueEntry[MaxPartySlots];
        for (int i = 0; i < MaxPartySlots; i++)
        {
            array[i] = null;
        }
        int num = 0;
        for (int j = 0; j < data.Entries().Length; j++)
        {
            if (CheckIsSelf(data.Entries()[j].Name))
            {
                // The local player gets no slot. Only whether its status is InQueue is kept, for
                // LeaderStatus.
                _isLocalPlayerReady = (data.Entries()[j].Status == PlayerQueueEntry.PlayerStatus.InQueue);
            }
            else
            {
                array[num++] = data.Entries()[j];
            }
        }
        // The comparer puts nulls last, so filled slots stay at the front in join order.
        Array.Sort(array, CompareSocialPartyMember);
        for (int k = 0; k < MaxPartySlots; k++)
        {
            LoadResult edata;
            if (array[k] ==null)
            {
                edata = _remainingSlotsEventArgs[k];
            }
            else
            {
                var a = array[k];
                // The fourth argument is true for the member whose name equals the roster name.
                edata = new LoadResult(k, a.Name, a.Status, data.Name() == a.Name, a.Party);
            }
            _view.Broadcast(edata);
        }

        _view.DeepBroadcast(new LeaderStatus(data.IsOwnedByCurrentUser(), _isLocalPlayerReady));
    }

    /// <summary>
    /// Null sorts after any entry. Two non-null entries compare by JoinedAt, with the earlier one
    /// first.
    /// </summary>
    int CompareSocialPartyMember(PlayerQueueEntry a, PlayerQueueEntry b)
    {
        if (a == null)
        {
            return 1;
        }
        if (b == null)
        {
            return -1;
        }
        return a.JoinedAt.CompareTo(b.JoinedAt);
    }

    /// <summary>
    /// Plays the same sound as join errors, then withdraws the invitation with the same request
    /// used to remove a member.
    /// </summary>
    private void CancelPendingPartyRequest(string name)
    {
        var on = AudioFabricEvent.StringEvents[140];
                                                          
        Fabric.EventManager.Instance.PostEvent(on, EventAction.PlaySound, null, _view.gameObject);
        HandleRemoveFromParty(name);
    }

    /// <summary>
    /// Sends a RemoveMemberRequest for the name. As with leaving, success only hides the loading
    /// indicator.
    /// </summary>
    private void HandleRemoveFromParty(string name)
    {
        Loading.Show(StringLookup.Lookup(1458716160), false);
        
        var request = ServiceGateway.Create<RemoveMemberRequest, string>(name);

        request.SetAnswer(new ServiceAnswer(() => { Loading.Hide(StringLookup.Lookup(1458716160));},
                                            behaviour =>
                                            {
                                                Loading.Hide(StringLookup.Lookup(1458716160));
                                                HandlePartyFailedFetching(behaviour);
                                            }));

        request.Execute();
    }

//---------------------------------------------Private Variables ------------------------------------------//
    private bool _canShowMenu = true;
    private PartyGUIView _view;
    /// <summary>
    /// Created from PartyServices at startup, then disposed and nulled in OnFrameworkDestroyed.
    /// </summary>
    private EventDispatcher4 _xmppClient;
    /// <summary>
    /// Preset empty messages indexed by slot, built once at startup and reused.
    /// </summary>
    private LoadResult[] _remainingSlotsEventArgs;
    private FallbackSource _dummyWidgetEnabled;
    /// <summary>
    /// A cached EmptyHandler sent before menus open. OnPlayScreenHasChanged builds a new
    /// EmptyHandler instead of using this one.
    /// </summary>
    private EmptyHandler _showLeaderButtonArgs;
    private PlaceholderType _setPointerEventArgs;
    private MouseEnabledMessage _draggableWindowEventArgs;
}
