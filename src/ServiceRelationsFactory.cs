/*
 * Registers request mappings in its constructor: each AddRelation pairs a contract type with the
 * concrete request class that serves it, and three-argument forms add the type of the value the
 * request takes. ClanLookupRequest, for instance, implements AnotherClanInfoRequest and its Inject
 * takes a string, matching its entry below.
 */
using Svelto.ServiceLayer;

internal sealed class ServiceRelationsFactory : ServiceRequestFactory, ServiceContext
{
	/// <summary>
	/// Registration runs only here, so every relation is in place once an instance exists and this
	/// class adds none later.
	/// </summary>
	public ServiceRelationsFactory()
	{
		// Two-argument entries give no input type; three-argument entries, like the next one, name
		// the value type after the concrete class.
		AddRelation<FriendListRequest2, GetFriendsRequest>();
		AddRelation<FriendLookupRequest, SendFriendInviteRequest, string>();
		AddRelation<AcceptFriendInviteRequest, FriendListRequest, string>();
		AddRelation<RejectFriendInviteRequest, DeclineFriendInviteRequest, string>();
		AddRelation<CancelFriendInviteRequest, RemoveFriendRequest, string>();
		AddRelation<FriendsByNameRequest, GetFriendsRequest2, string>();
		AddRelation<AcceptInviteRequest, PlatoonInfoRequest2>();
		AddRelation<LobbyCreateRequest, ClearSessionRequest>();
		AddRelation<ClanDataRequest2, PlatoonInfoRequest>();
		AddRelation<ValidateInviteeRequest, PlayerCanBeInvitedRequest, string>();
		AddRelation<InviteRequest, FetchUserDataRequest, string>();
		AddRelation<JoinPartyRequest, FetchPlatoonRequest, string>();
		AddRelation<RemoveMemberRequest, RequestProfileRequest, string>();
		AddRelation<LeavePartyRequest, LeavePartyCommand>();
		AddRelation<SetPlayerStatusRequest, SyncOperationRequest, NamedValue>();
		AddRelation<CheckMembershipRequest, AuthenticateRequest>();
		AddRelation<zt, bvc>();
		AddRelation<GetPrivacyRequest, PlayerProfileRequest2>();
		// The input type may be a collection; here a string-to-object dictionary is the declared
		// value for SetPlayerDataRequest.
		AddRelation<SetPrivacyRequest, SetPlayerDataRequest, System.Collections.Generic.Dictionary<string, object>>();
		AddRelation<ICreateNewClanRequest, CreateNewClanRequest, ClanData>();
		AddRelation<IRequestPayload2, GetClanInfoRequest, ClanData2>();
		// The string is the clan name that ClanLookupRequest.Inject stores and that its cache
		// check compares case-insensitively.
		AddRelation<AnotherClanInfoRequest, ClanLookupRequest, string>();
		AddRelation<ISaveRequest, ClanListRequest2>();
		AddRelation<IClanInfoRequest, GetClanInfoRequest2, string>();
		AddRelation<IOperationRequest, RoomListRequest, string>();
		AddRelation<ClanDataRequest3, ClanListRequest3, string>();
		AddRelation<LoadClanRequest, NameRequest, string>();
		AddRelation<ChangeRoleRequest, ChangeClanMemberRoleRequest, NamedRequest>();
		AddRelation<ClanInvitesRequest, ClanInvitesFetchRequest>();
		AddRelation<ISessionResetRequest, SessionResetRequest>();
		AddRelation<KickRequest2, FetchPlayerListRequest, string>();
		AddRelation<ClanInfoRequest, FetchClanInfoRequest>();
		AddRelation<IRoomAnswerHandler, ResetInventoryRequest>();
		AddRelation<DisbandRequest, CacheEntryRequest, string>();
		AddRelation<CreateClanRequest, ChangeClanDataRequest, ClanInputModel>();
		AddRelation<IPhotonOperation2, ProfileUpdateRequest2, NameTriple>();
		AddRelation<ClanDataRequest, FetchProfileRequest, StringKey>();
		AddRelation<ICollectSeasonRewardRequest, CollectSeasonRewardRequest, string>();
		AddRelation<IGetPlayerScoreRequest, ServerSessionRequest, string>();
		AddRelation<PreviousBattleRequest, NewPreviousBattleRequest, string>();
		AddRelation<AuthenticateRequest2, HasNewPreviousBattleResultsRequest, string>();
		AddRelation<IRequestTag, NameAvailabilityRequest, string>();
		AddRelation<SeasonXpRequest, DistributeSeasonXpRequest, StringIntMap>();
		AddRelation<ILoadClanSeasonRewardRequest, NameOperationRequest>();
		// ServiceRequestBase serves as a contract key here in the same way as the interfaces.
		AddRelation<ServiceRequestBase, TextureLoadRequest, LabeledValue>();
		AddRelation<IPurchaseOperation, InventorySyncOperation>();
		AddRelation<aas, dai, ImageCatalog>();
		AddRelation<bzp, axu, TextureLookup>();
		AddRelation<ImageLoadRequest, AvatarCacheClearRequest>();
	}
}
