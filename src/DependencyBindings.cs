/// <summary>
/// Fills a binding set once, in the constructor, by making twenty-eight calls to the inherited
/// Bind. Each call pairs its first type argument with its second. No first type argument appears
/// twice in the list. The second types are all different as well, so each call adds a new pair.
/// What Bind records, and how the pairs are looked up later, is handled by the base class. The
/// constructor holds all of this class's behaviour, and the class keeps no fields of its own. To
/// add or change a pairing, add or edit a Bind call in the constructor.
/// </summary>
sealed class DependencyBindings : BindingsBase, IBindingContext, IBindingsContract
{
    public DependencyBindings()
    {
        Bind<FriendListRefreshedEvent, AllFriendsOfflineEvent>();
        Bind<FriendAddedEvent2, FriendInviteAcceptedHandler>();
        Bind<FriendInviteEvent, FriendInviteReceivedHandler>();
        Bind<FriendListUpdatedEvent, FriendInviteEventHandler>();
        Bind<FriendStatusEvent, FriendRemovedHandler>();
        Bind<FriendAddedEvent, FriendStatusEventHandler>();
        Bind<FriendRequestEvent, FriendInviteDeclinedHandler>();
        Bind<KickedFromPlatoonEvent, KickedFromPlatoonHandler>();
        Bind<IPlatoonListener, PlatoonDisbandedHandler>();
        Bind<RequestDeclinedEvent, PlatoonInviteCancelledEvent>();
        Bind<PlatoonLeaderChangedEvent, PlatoonLeaderChangedHandler>();
        Bind<IPlatoonEventListener, PlatoonMemberAddedHandler>();
        Bind<InviteDeclinedEvent, PlatoonMemberLeftHandler>();
        Bind<InviteAcceptedEvent, PlatoonMemberStatusHandler>();
        Bind<InviteReceivedEvent, InviteReceivedHandler>();
        Bind<ChatMessageEvent, UnusedSocialEventListener>();
        Bind<ClanEvent, FriendCountEventHandler>();
        Bind<InvitesLoadedSignal, ClanInviteEventListener>();
        Bind<ClanMembersLoadedEvent, ClanMembersLoadedHandler>();
        Bind<ClanMemberChangedEvent, ClanMemberLeftEventHandler>();
        Bind<RemovedFromClanEvent, RemovedFromClanHandler>();
        Bind<IEventSubscriber, ClanMemberLeftHandler>();
        Bind<ClanMemberListSortedEvent, ClanMemberDataChangedHandler>();
        Bind<ClanInfoEvent, ClanDataChangedHandler>();
        Bind<ClanRenamedEvent, ClanRenamedEventHandler>();
        Bind<IEventHandler3, ClanXPChangedEventHandler>();
        Bind<ConnectionStateEvent, FriendClanChangedHandler>();
        Bind<BattleEndedEvent, AvatarUpdatedEventHandler>();
    }
}
