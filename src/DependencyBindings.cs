sealed class DependencyBindings : BindingsBase, IBindingContext, IBindingsContract
{
    /// <summary>
    /// Each call pairs an event or listener type with the handler bound to it. The order follows
    /// the list, and the names of a pair do not always match each other.
    /// </summary>
    public DependencyBindings()
    {
        AddGRP<FriendListRefreshedEvent, AllFriendsOfflineEvent>();
        AddGRP<FriendAddedEvent2, FriendInviteAcceptedHandler>();
        AddGRP<FriendInviteEvent, FriendInviteReceivedHandler>();
        AddGRP<FriendListUpdatedEvent, FriendInviteEventHandler>();
        AddGRP<FriendStatusEvent, FriendRemovedHandler>();
        AddGRP<FriendAddedEvent, FriendStatusEventHandler>();
        AddGRP<FriendRequestEvent, FriendInviteDeclinedHandler>();
        AddGRP<KickedFromPlatoonEvent, KickedFromPlatoonHandler>();
        AddGRP<IPlatoonListener, PlatoonDisbandedHandler>();
        AddGRP<RequestDeclinedEvent, PlatoonInviteCancelledEvent>();
        AddGRP<PlatoonLeaderChangedEvent, PlatoonLeaderChangedHandler>();
        AddGRP<IPlatoonEventListener, PlatoonMemberAddedHandler>();
        AddGRP<InviteDeclinedEvent, PlatoonMemberLeftHandler>();
        AddGRP<InviteAcceptedEvent, PlatoonMemberStatusHandler>();
        AddGRP<InviteReceivedEvent, InviteReceivedHandler>();
        AddGRP<ChatMessageEvent, UnusedSocialEventListener>();
        AddGRP<ClanEvent, FriendCountEventHandler>();
        AddGRP<InvitesLoadedSignal, ClanInviteEventListener>();
        AddGRP<ClanMembersLoadedEvent, ClanMembersLoadedHandler>();
        AddGRP<ClanMemberChangedEvent, ClanMemberLeftEventHandler>();
        AddGRP<RemovedFromClanEvent, RemovedFromClanHandler>();
        AddGRP<IEventSubscriber, ClanMemberLeftHandler>();
        AddGRP<ClanMemberListSortedEvent, ClanMemberDataChangedHandler>();
        AddGRP<ClanInfoEvent, ClanDataChangedHandler>();
        AddGRP<ClanRenamedEvent, ClanRenamedEventHandler>();
        AddGRP<IEventHandler3, ClanXPChangedEventHandler>();
        AddGRP<ConnectionStateEvent, FriendClanChangedHandler>();
        AddGRP<BattleEndedEvent, AvatarUpdatedEventHandler>();
    }
}
