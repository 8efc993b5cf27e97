/*
 * Drives a context menu for one friend, opened at the touch point. ShowFriendMenu starts a chain
 * of two requests: a membership check, then a clan roster load. The roster answer decides whether
 * an invite item is added; the second menu item is always added and the menu shown. A failure in
 * either request shows the menu with only that second item. Menu clicks either dispatch an invite,
 * or stash a pending action behind a confirm dialog; confirming runs a friends-by-name lookup that
 * refreshes the social screen.
 */
using System;
using System.Collections.Generic;
using Mothership;
using Robocraft.GUI;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.SignalChain;
using UnityEngine;

internal sealed class FriendPopupController : PopupMenuPresenter
{
    bool                      _hasInviteResponse;
    Friend                    _selectedFriend;
    string                    _pendingAction;
    BubbleSignal<PopupSignal> _bubbleSignal;

    [Inject]
    internal ServiceContext ServiceContext { private get; set; }

    [Inject]
    internal LoadingScreenController LoadingIndicator { private get; set; }

    [Inject]
    internal ICommandFactory CommandFactory { private get; set; }

    [Inject]
    internal FriendScreenMediator SocialService { private get; set; }

    [Inject]
    internal GuiScreenService ScreenModel { private get; set; }

    internal void ShowFriendMenu(Friend friend)
    {
        // Touch pixels are divided by the screen size and clamped to 0..1 as viewport coordinates,
        // then turned into a world point. A touch at (960, 540) on a 1920x1080 screen gives (0.5,
        // 0.5).
        Vector3 position = UICamera.currentCamera.ViewportToWorldPoint(new Vector3(
            Mathf.Clamp01(UICamera.currentTouch.pos.x / Screen.width),
            Mathf.Clamp01(UICamera.currentTouch.pos.y / Screen.height),
            0f));

        PositionAt(position);
        _selectedFriend = friend;
        // The menu stays closed while the requests run; only ShowMenu in OnRosterLoaded or
        // OnRequestFailed reopens it.
        CloseMenu();

        LoadingIndicator.Show(StringLookup.Lookup(1458706178), false);

        ((IServiceRequestFactory)ServiceContext).Create<CheckMembershipRequest>()
            .SetAnswer(new ServiceAnswer<InviteRequestResponse>(OnMembershipChecked, OnRequestFailed))
            .Execute();
    }

    internal override void InitializeView(GenericPopupMenuView view)
    {
        // DispatchInvite sends through this signal, so InitializeView has to run before any invite
        // is chosen.
        _bubbleSignal = new BubbleSignal<PopupSignal>(view.transform);

        base.InitializeView(view);
    }

    /// <summary>
    /// Failure handler shared by both requests. It hides the loading indicator and offers only the
    /// second item, never the invite.
    /// </summary>
    void OnRequestFailed(ServiceBehaviour behaviour)
    {
        LoadingIndicator.Hide(StringLookup.Lookup(1458706178));

        AddMenuItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458712053)), StringLookup.Lookup(1458712027));
        ShowMenu();
    }

    void OnMembershipChecked(InviteRequestResponse response)
    {
        // Any non-null response counts as an existing invite and later suppresses the invite item.
        _hasInviteResponse = response != null;

        ((IAnswerOnComplete<RosterList>)((IServiceRequestFactory)ServiceContext).Create<ClanDataRequest2>())
            .SetAnswer(new ServiceAnswer<RosterList>(OnRosterLoaded, OnRequestFailed))
            .Execute();
    }

    void OnRosterLoaded(RosterList roster)
    {
        LoadingIndicator.Hide(StringLookup.Lookup(1458706178));

        // The invite item needs all three: no invite response, the friend online, and a current
        // screen other than the battle countdown.
        if (!_hasInviteResponse && _selectedFriend.IsOnline && ScreenModel.GetCurrentScreen() != GuiScreens.BattleCountdown)
        {
            // Given those, the item is offered when the roster is empty, or when the friend is not
            // in it and the current user owns it.
            if (roster.Count() <= 0 || (!roster.ContainsMember(_selectedFriend.Name) && roster.IsOwnedByCurrentUser()))
                AddMenuItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458706285)), StringLookup.Lookup(1458706260));
        }

        AddMenuItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458712053)), StringLookup.Lookup(1458712027));
        ShowMenu();
    }

    /// <summary>
    /// The invite originator dispatches and closes. The second item stores its action and asks for
    /// confirmation. The next two originators confirm or cancel that dialog; any other originator
    /// is ignored.
    /// </summary>
    internal override void OnComponentMessage(GenericComponentMessage message)
    {
        string originator = message.Originator;

        if (originator == null)
            return;

        if (originator == StringLookup.Lookup(1458706260))
        {
            DispatchInvite(_selectedFriend);
            popupView.Hide();
        }
        else if (originator == StringLookup.Lookup(1458712027))
        {
            _pendingAction = StringLookup.Lookup(1458712027);
            ShowConfirmDialog();
        }
        else if (originator == StringLookup.Lookup(1458706014))
        {
            HideConfirmDialog();
            popupView.Hide();
            ExecutePendingAction();
        }
        else if (originator == StringLookup.Lookup(1458706878))
        {
            HideConfirmDialog();
            popupView.Hide();
            // Clearing the action means a later confirm does nothing until the item is chosen
            // again.
            _pendingAction = string.Empty;
        }
    }

    void ExecutePendingAction()
    {
        string action = _pendingAction;

        // Only the one action value checked here triggers the lookup; any other stored value,
        // including empty, does nothing.
        if (action != null && action == StringLookup.Lookup(1458712027))
            RequestFriendList(_selectedFriend);
    }

    void ShowConfirmDialog()
    {
        popupView.DispatchGenericMessage(new GenericComponentMessage(MessageType.Show, StringLookup.Lookup(1458706847), StringLookup.Lookup(1458706823)));
    }

    void HideConfirmDialog()
    {
        popupView.DispatchGenericMessage(new GenericComponentMessage(MessageType.Hide, StringLookup.Lookup(1458706847), StringLookup.Lookup(1458706823)));
    }

    public void RequestFriendList(Friend friend)
    {
        LoadingIndicator.Show(StringLookup.Lookup(1458703218), false);

        // On success the loading indicator is hidden and the returned friends go to the social
        // service as a refresh message. Failure goes to OnFriendRequestFailed.
        IServiceRequest request = ((IServiceRequestFactory)ServiceContext).Create<FriendsByNameRequest, string>(friend.Name)
            .SetAnswer(new ServiceAnswer<IList<Friend>>(
                (IList<Friend> friends) =>
                {
                    LoadingIndicator.Hide(StringLookup.Lookup(1458703218));
                    SocialService.SendMessage(new SocialMessage(SocialMessageType.Refresh, string.Empty, friends));
                },
                OnFriendRequestFailed));

        request.Execute();
    }

    void DispatchInvite(Friend friend)
    {
        // Sends the friend's name as a SessionNameHolder through the bubble signal rooted at the
        // popup view's transform.
        _bubbleSignal.TargetedDispatch<SessionNameHolder>(new SessionNameHolder(friend.Name));
    }

    void OnFriendRequestFailed(ServiceBehaviour behaviour)
    {
        LoadingIndicator.Hide(StringLookup.Lookup(1458703218));

        // The error code is read as a social reason. The unexpected-error reason gets a no-op
        // alternative with a generic message; any other reason opens a dialog whose text is the
        // enum member's name.
        SocialReason reason = (SocialReason)behaviour.errorCode;

        if (reason == SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR)
        {
            behaviour.SetAlternativeBehaviour(DoNothing, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458747609)));
            ErrorReporter.pdf(behaviour);
        }
        else
        {
            DialogOptions options = new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458711385)), reason.ToString());
            ErrorReporter.pdg(options, null, true);
        }
    }

    static void DoNothing()
    {
    }
}
