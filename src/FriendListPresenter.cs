/*
 * Drives the friend list section of the social screen. OnInitialize builds the model and filter
 * state and subscribes to many chat and social events. Almost every handler ends in Refresh, which
 * reloads both objects in parallel behind a loading indicator and then broadcasts RefreshData.
 * Clicks arrive as generic messages: list buttons lead to accept, reject, cancel or remove. Each
 * of these checks the friend's invite state, sends a service request, and passes the returned list
 * to OnFriendListReceived. SetView must come after OnInitialize, because it binds the model, and
 * before any list answer arrives, because it creates the bubble signal those answers dispatch
 * through. OnFrameworkDestroyed undoes the subscriptions.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using Fabric;

using System.Collections.Generic;
using Robocraft.GUI;
using Simulation;
using Mothership.GUI.Social;
using Mothership;
using Svelto.IoC;
using Svelto.Context;
using Svelto.ECS;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using Svelto.SignalChain;
using Svelto.Tasks;

internal sealed class FriendListPresenter : FriendSectionPresenterBase, Svelto.Context.IWaitForFrameworkDestruction
{
    public override Mothership.FriendSectionType GetSectionType()
    { return Mothership.FriendSectionType.FriendList; }

    public void OnFrameworkDestroyed()
    {
        // The dispatcher is set to null after Dispose, so a second call does not dispose it again.
        if (eventDispatcher != null)
        {
            eventDispatcher.Dispose();
            eventDispatcher = null;
        }
        AppState.RemoveScreenChanged(OnScreenChanged);
        SocialEvents.localizeCallback -= Refresh;
        friendListModel.Dispose();
    }

    public override void HandleSocialMessage(Mothership.SocialMessage message)
    {
        if (message.messageDispatched == Mothership.SocialMessageType.Refresh)
        {
            // Only Refresh messages whose extra data is an IList<Friend> are handled; any other
            // payload is ignored.
            IList<Friend> friends = message.extraData as IList<Friend>;
            if (friends != null)
            {
                OnFriendListReceived(friends);
            }
        }

    }

    public override void HandleGenericMessage(Robocraft.GUI.GenericComponentMessage message)
    {
        // The first two branches consume the message they match; the RefreshData and list-button
        // branches leave it for other handlers.
        if (message.Originator == StringLookup.Lookup(1458711489) && message.Message == Robocraft.GUI.MessageType.ButtonClicked)
        {
            DispatchGenericMessage(new GenericComponentMessage(Robocraft.GUI.MessageType.Show, StringLookup.Lookup(1458703200), StringLookup.Lookup(1458703308)));
            message.Consume();
        }
        else if (message.Originator == StringLookup.Lookup(1458711351) && message.Message == Robocraft.GUI.MessageType.ButtonClicked)
        {
            SocialScreenRouter.HandleMessage(new Mothership.SocialMessage(Mothership.SocialMessageType.MaximizeFriendScreen, string.Empty, null));
            message.Consume();
        }
        else if (message.Message == Robocraft.GUI.MessageType.RefreshData && message.Originator == StringLookup.Lookup(1458703308))
        {
            Refresh();
        }
        else if (message.Message == Robocraft.GUI.MessageType.ButtonWithinListClicked)
        {
            // The payload's Text is the button name, which HandleListButton compares against
            // looked-up strings to choose an action.
            FriendListEntryData.FriendListEntryPayload payload = message.Data.UnpackData<FriendListEntryData.FriendListEntryPayload>();
            HandleListButton(payload.FriendInfo, payload.Text);
        }
    }

    public override void HandleMessage(object message)
    {
        if (message is Mothership.GUI.Social.SocialReceivedPartyInviteMessage)
        {
            var inviteMessage = message as Mothership.GUI.Social.SocialReceivedPartyInviteMessage;
            // A received party invite only updates the matchmaking flag and redraws the view
            // through UpdateView; no data is reloaded.
            friendListModel.SetMatchmakingFlag(inviteMessage.pendingInvite);
            DispatchGenericMessage(new GenericComponentMessage(MessageType.UpdateView, StringLookup.Lookup(1458758665), string.Empty));
        }
    }

    private void OnScreenChanged()
    {
        // The battle flag is true only while the current screen is BattleCountdown; RefreshData
        // then redraws the list without fetching anything.
        bool isBattleCountdown = AppState.GetCurrentScreen() == GuiScreens.BattleCountdown;
        friendListModel.SetBattleFlag(isBattleCountdown);
        DispatchGenericMessage(new GenericComponentMessage(MessageType.RefreshData, StringLookup.Lookup(1458758665), string.Empty));
    }

    public void AcceptFriendInvite(Friend friend)
    {
        // IsSelf compares names without regard to case, after removing a prefix from the local
        // username.
        if (IsSelf(friend.Name))
        {
            ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_USER_IS_SELF.ToString()));
            return;
        }

        // Accepting needs a friend in the InvitePending state.
        if (friend == null || friend.InviteStatus != FriendInviteStatus.InvitePending)
        {
            ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR.ToString()));
            return;
        }

        // On success the server's updated list goes to OnFriendListReceived; on failure
        // OnRequestFailed maps the error code to a message.
        IServiceRequest request = ((IServiceRequestFactory)Services).Create<AcceptFriendInviteRequest, string>(friend.Name).SetAnswer(new ServiceAnswer<IList<Friend>>(OnFriendListReceived, OnRequestFailed));
        request.Execute();
        // The analytics event is sent as soon as the request starts, before any answer.
        AnalyticsEvents.SendFriendInviteAccepted();
    }

    public void RejectFriendInvite(Friend friend)
    {
        if (IsSelf(friend.Name))
        {
            ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_USER_IS_SELF.ToString()));
            return;
        }

        // Rejecting checks for the same InvitePending state as accepting, so one list entry can be
        // accepted or rejected.
        if (friend == null || friend.InviteStatus != FriendInviteStatus.InvitePending)
        {
            ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR.ToString()));
            return;
        }

        IServiceRequest request = ((IServiceRequestFactory)Services).Create<RejectFriendInviteRequest, string>(friend.Name).SetAnswer(new ServiceAnswer<IList<Friend>>(OnFriendListReceived, OnRequestFailed));
        request.Execute();
    }

    public void CancelFriendRequest(Friend friend)
    {
        if (IsSelf(friend.Name))
        {
            ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_USER_IS_SELF.ToString()));
            return;
        }

        // Cancelling is allowed only for InviteReceived entries, the opposite state to reject.
        if (friend == null || friend.InviteStatus != FriendInviteStatus.InviteReceived)
        {
            ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR.ToString()));
            return;
        }

        IServiceRequest request = ((IServiceRequestFactory)Services).Create<CancelFriendInviteRequest, string>(friend.Name).SetAnswer(new ServiceAnswer<IList<Friend>>(OnFriendListReceived, OnRequestFailed));
        request.Execute();
    }

    public void RemoveFriend(Friend friend)
    {
        if (IsSelf(friend.Name))
        {
            ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_USER_IS_SELF.ToString()));
            return;
        }

        // Only Accepted friends can be removed; the request carries just the friend's name.
        if (friend == null || friend.InviteStatus != FriendInviteStatus.Accepted)
        {
            ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR.ToString()));
            return;
        }

        IServiceRequest request = ((IServiceRequestFactory)Services).Create<FriendsByNameRequest, string>(friend.Name).SetAnswer(new ServiceAnswer<IList<Friend>>(OnFriendListReceived, OnRequestFailed));
        request.Execute();
    }

    private void DispatchFriendName(Friend friend)
    {
        // The name is sent up from the view's transform, so SetView must have run.
        bubbleSignal.TargetedDispatch(new SessionNameHolder(friend.Name));
    }

    /// <summary>
    /// The model and filter state share the same four injected services. FriendAddedEvent2 also
    /// plays a sound, BattleEndedEvent may start an image load, and ChatMessageEvent only redraws.
    /// Every other subscription goes to a Refresh overload. Refresh is called directly at the end,
    /// and AddLoaded registers it to run again later.
    /// </summary>
    public override void OnInitialize()
    { friendListModel = new FriendListModel(Services, RequestFactory, NetworkService, FriendStore); filterState = new FriendFilterState(Services, RequestFactory, NetworkService, FriendStore); eventDispatcher = PromiseProvider.GetRecord(); eventDispatcher.AddLoaded(Refresh); eventDispatcher.Subscribe<FriendListUpdatedEvent, FriendListEntry>(Refresh, null); eventDispatcher.Subscribe<FriendRequestEvent, FriendListEntry>(Refresh, null); eventDispatcher.Subscribe<FriendStatusEvent, FriendListEntry>(Refresh, null); eventDispatcher.Subscribe<FriendInviteEvent, FriendListEntry>(Refresh, null); eventDispatcher.Subscribe<FriendAddedEvent2, FriendListEntry>(OnFriendAddedWithSound, null); eventDispatcher.Subscribe<FriendAddedEvent, Friend, IList<Friend>>(Refresh, null); eventDispatcher.Subscribe<FriendListRefreshedEvent, IList<Friend>>(Refresh, null); eventDispatcher.Subscribe<BattleEndedEvent, BattleResultData>(result =>
        {
            // The image load starts only when the result info is enabled; the list refreshes
            // either way.
            if (result.ResultInfo.IsEnabled)
            {
                NetworkService.StartLoadImage(ClanAction.FRIEND_INVITATION, result.ImageName);
            }

            Refresh();
        }, null); eventDispatcher.Subscribe<ConnectionStateEvent, NamePair>(Refresh, null); eventDispatcher.Subscribe<ChatMessageEvent, RosterList>(roster =>
        {
            // The roster sets the invite rules and the matchmaking flag is cleared. UpdateView
            // then redraws the list without the reload that Refresh would start.
            friendListModel.SetInviteRules(roster);

            friendListModel.SetMatchmakingFlag(false);

            DispatchGenericMessage(new GenericComponentMessage(MessageType.UpdateView, StringLookup.Lookup(1458758665), string.Empty));
        }, null); AppState.AddScreenChanged(OnScreenChanged); Refresh(); ContextNotifier.AddFrameworkDestructionListener(this); SocialEvents.localizeCallback += Refresh; }

    /// <summary>
    /// These overloads match each event's signature and ignore its payload.
    /// </summary>
    private void Refresh(IList<Friend> friends)
    {
        Refresh();

    }

    private void Refresh(Friend friend, IList<Friend> friends)
    {
        Refresh();

    }

    private void Refresh(FriendListEntry entry)
    {
        Refresh();

    }

    private void Refresh(NamePair names)
    {
        Refresh();
    }

    private void OnFriendAddedWithSound(FriendListEntry entry)
    {
        // Plays the sound on the view's GameObject, so this handler needs SetView to have run.
        EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[134], EventAction.PlaySound, null, view.gameObject);

        Refresh();
    }

    public override void SetView(Mothership.FriendSectionViewBase sectionView)
    {
        // The as cast leaves view null when the section view is not a FriendListView.
        view = sectionView as Mothership.FriendListView;
        ViewBinder.SetupFriendList(view, friendListModel, filterState);
        // The bubble signal starts at the view's transform; OnFriendListReceived and
        // DispatchFriendName dispatch through it.
        bubbleSignal = new BubbleSignal<PopupSignal>(view.transform);
        Refresh();
    }

    private void HandleListButton(Friend friend, string buttonName)
    {
        // A null or unmatched button name does nothing.
        if (buttonName != null)
        {
            if (buttonName == StringLookup.Lookup(1458711317))
            {
                AcceptFriendInvite(friend);
            }
            else if (buttonName == StringLookup.Lookup(1458711300))
            {
                // One button either rejects or cancels, chosen by invite state; any other state
                // shows the unexpected-error dialog.
                if (friend.InviteStatus == FriendInviteStatus.InvitePending)
                {
                    RejectFriendInvite(friend);
                }
                else if (friend.InviteStatus == FriendInviteStatus.InviteReceived)
                {
                    CancelFriendRequest(friend);
                }
                else
                {
                    ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR.ToString()));
                }
            }
            else if (buttonName == StringLookup.Lookup(1458711414))
            {
                DispatchFriendName(friend);
            }
            else if (buttonName == StringLookup.Lookup(1458710519))
            {
                // The friend menu opens only for entries with no pending or received invite;
                // otherwise the click is ignored.
                if (friend.InviteStatus != FriendInviteStatus.InvitePending && friend.InviteStatus != FriendInviteStatus.InviteReceived)
                {
                    InviteService.ShowFriendMenu(friend);
                }
            }
        }

    }

    private void OnFriendListReceived(IList<Friend> friends)
    {
        // The new list is sent up to listeners first; Refresh then reloads the local model as
        // well.
        bubbleSignal.Dispatch(new FriendListHolder2(friends));
        Refresh();
    }

    private void OnRequestFailed(ServiceBehaviour behaviour)
    {
        // The service error code is read as a SocialReason. An unexpected error gets DoNothing as
        // its alternative action plus a localized label and goes to ErrorReporter.pdf. Any other
        // reason is shown as its own localized text.
        SocialReason reason = (SocialReason)behaviour.errorCode;
        if (reason == SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR)
        {
            behaviour.SetAlternativeBehaviour(DoNothing, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458747609)));
            ErrorReporter.pdf(behaviour);
        }
        else
        {
            ShowError(StringTableBase<StringTable>.Instance.GetString(reason.ToString()));
        }
    }

    private void ShowError(string text)
    {
        DialogOptions options = new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458711385)), text);
        ErrorReporter.pdg(options, null, true);
    }

    private string GetOwnName()
    {
        return RemovePrefix(Authentication.User.Instance().Username);
    }

    private bool IsSelf(string name)
    {
        string ownName = GetOwnName();
        // A case-insensitive compare, so own name Ann matches a friend named ANN.
        return string.Compare(name, ownName, true) == 0;
    }

    private string RemovePrefix(string name)
    {
        // The prefix is removed once and only from the start of the name; other names pass through
        // unchanged.
        string prefix = StringLookup.Lookup(1458703012);
        if (name.StartsWith(prefix))
        {
            return name.Substring(prefix.Length);
        }

        return name;
    }

    private void Refresh()
    {
        // Each call starts a new routine on the task runner; calls that overlap run their own
        // routines.
        TaskRunner.Instance.Run(RefreshRoutine());
    }

    private IEnumerator RefreshRoutine()
    {
        LoadingIndicator.Show(StringLookup.Lookup(1458703218), false);
        // Both failure callbacks write here, so if both tasks fail, only the last error is kept
        // and one dialog appears.
        Svelto.ServiceLayer.ServiceBehaviour error = null;
        ParallelTaskCollection tasks = new ParallelTaskCollection();
        tasks.Add(friendListModel.CreateTaskRoutine(() =>
        {
        }, behaviour =>
        {
            error = behaviour;
        }));
        tasks.Add(filterState.CreateTaskRoutine(() =>
        {
        }, behaviour =>
        {
            error = behaviour;
        }));
        // Waits until both the model and filter tasks have finished.
        yield return tasks;
        // Uses the same looked-up key that was passed to Show.
        LoadingIndicator.Hide(StringLookup.Lookup(1458703218));
        if (error != null)
        {
            string title = StringLookup.Lookup(1458711428);
            // The message text ends with this class's runtime type name.
            string body = StringLookup.Lookup(1458711542) + this.GetType().Name;
            string confirmText = Localization.Get(StringLookup.Lookup(1458751941), true);
            string cancelText = Localization.Get(StringLookup.Lookup(1458747609), true);
            // Confirm retries the whole refresh; cancel closes the dialog without acting.
            System.Action onConfirm = Refresh;
            System.Action onCancel = () =>
            {
            };
            ErrorReporter.pdg(new DialogOptions(title, body, confirmText, cancelText, onConfirm, onCancel), null, true);
        }

        // Sent even after an error, so the view redraws with whatever data the model now holds.
        this.DispatchGenericMessage(new GenericComponentMessage(MessageType.RefreshData, StringLookup.Lookup(1458758665), string.Empty));
        yield break;
    }

    /// <summary>
    /// Passed as the alternative behaviour for unexpected service errors.
    /// </summary>
    private static void DoNothing()
    {
    }

    /// <summary>
    /// Each injected dependency has a private getter, so it can be written from outside but read
    /// only here.
    /// </summary>
    [Inject]
    internal ServiceContext Services
    { private get { return services; } set { services = value; } }

    [Inject]
    internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
    { private get { return requestFactory; } set { requestFactory = value; } }

    [Inject]
    internal LoadingScreenController LoadingIndicator
    { private get { return loadingIndicator; } set { loadingIndicator = value; } }

    [Inject]
    internal FriendListController ViewBinder
    { private get { return viewBinder; } set { viewBinder = value; } }

    [Inject]
    internal ChatServiceProvider PromiseProvider
    { private get { return promiseProvider; } set { promiseProvider = value; } }

    [Inject]
    internal Svelto.Command.ICommandFactory CommandFactory
    { private get { return commandFactory; } set { commandFactory = value; } }

    [Inject]
    internal Svelto.Context.IContextNotifer ContextNotifier
    { private get { return contextNotifier; } set { contextNotifier = value; } }

    [Inject]
    internal GuiScreenService AppState
    { private get { return appState; } set { appState = value; } }

    [Inject]
    internal LocalizationListener SocialEvents
    { private get { return socialEvents; } set { socialEvents = value; } }

    [Inject]
    internal ImageLoader NetworkService
    { private get { return networkService; } set { networkService = value; } }

    [Inject]
    internal AvatarObserverHub FriendStore
    { private get { return friendStore; } set { friendStore = value; } }

    [Inject]
    internal FriendScreenMediator SocialScreenRouter { private get; set; }

    [Inject]
    internal FriendPopupController InviteService
    { private get { return inviteService; } set { inviteService = value; } }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ServiceContext services;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Svelto.ServiceLayer.IServiceRequestFactory requestFactory;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LoadingScreenController loadingIndicator;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FriendListController viewBinder;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ChatServiceProvider promiseProvider;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Svelto.Command.ICommandFactory commandFactory;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Svelto.Context.IContextNotifer contextNotifier;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private GuiScreenService appState;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LocalizationListener socialEvents;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ImageLoader networkService;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AvatarObserverHub friendStore;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FriendPopupController inviteService;
    /// <summary>
    /// Assigned in SetView; the model, filter state and dispatcher are assigned in OnInitialize.
    /// </summary>
    private BubbleSignal<PopupSignal> bubbleSignal;
    private FriendListView view;
    private FriendListModel friendListModel;
    private FriendFilterState filterState;
    private EventDispatcher4 eventDispatcher;
}
