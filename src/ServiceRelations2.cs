/*
 * Builds the shared table of request relations that a ServiceRequestFactory resolves. Each
 * AddRelation call maps its first type argument, the type callers ask for, to its second, the
 * class built for it. All registration happens in the constructor, so the table is complete once a
 * derived factory such as RelationsRequestFactory has been constructed, and that subclass adds its
 * own relations afterwards. Calls with a third type argument register the pair together with that
 * extra type, for example uint, int, string, byte[] or a dictionary. The class is abstract, so
 * only a subclass ever runs this table.
 */
using System.Collections.Generic;
using Svelto.ServiceLayer;

abstract class ServiceRelations2 : ServiceRequestFactory
{
    /// <summary>
    /// As a base constructor, this body finishes before any subclass constructor body starts, so a
    /// subclass's AddRelation calls always come after every call here. When both register the same
    /// first type, which mapping holds depends on how AddRelation treats the repeat.
    /// </summary>
    public ServiceRelations2()
    {
        // RelationsRequestFactory registers CubeTypesRequest again with GetCubeTypesRequest, so
        // under that subclass this line is the earlier of two mappings for the key.
        AddRelation<CubeTypesRequest, CubeTypesRequest2>();
        AddRelation<LevelThresholdsRequest, GetPlayerLevelDataRequest>();
        AddRelation<LoadPremiumRequest, PremiumFactorsRequest>();
        AddRelation<GetCombatGainsRequest, ProgressRequest>();
        AddRelation<LoadPagesRequest, FetchPlayerListTask>();
        AddRelation<RefreshRequest, PenaltyBanRemainingRequest>();
        AddRelation<GetCriticalAssetsRequest, ModerationRestrictionsRequest>();
        AddRelation<SettingsRequest, AccountSettingsRequest>();
        AddRelation<ConfigService, GetDefaultColorPaletteRequest>();
        // First use of the three-argument form: AssetBytesRequest is registered for
        // AuthenticatedRequest together with AssetVersion as its extra type.
        AddRelation<AuthenticatedRequest, AssetBytesRequest, AssetVersion>();
        AddRelation<ValidateSessionRequest, SaveDataUploadRequest, DataChunk>();
        AddRelation<BalanceRequest, FetchStatsTask>();
        AddRelation<ReviewStatusRequest, LoadReviewStatusRequest>();
        AddRelation<IPlayerStatsRequest2, LoadPlayerStatsRequest>();
        // RelationsRequestFactory repeats this exact pair, so under that subclass the outcome is
        // the same whichever registration AddRelation keeps.
        AddRelation<HealthSettingsRequest, AutoRegenHealthSettingsRequest>();
        AddRelation<eee, cnq, EntryDictionaryHolder>();
        // RelationsRequestFactory maps IUpdateRequest again, to OperationResultRequest, so under
        // that subclass FetchHfRequest here is the earlier of two mappings.
        AddRelation<IUpdateRequest, FetchHfRequest>();
        AddRelation<GetRemapInputResourcesRequest, ApplySavedInputRemapRequest>();
        AddRelation<ICompletable2, TauntsDownloadRequest>();
        // The extra type here is uint?, a different type argument from the plain uint used by
        // DeleteGarageSlotRequest and others below, so the two are never interchangeable as
        // generic arguments.
        AddRelation<IProfileRequestUint, LoadRobotInSlotRequest, uint?>();
        AddRelation<IPhotonRequest7, ClanCreationRequest, ConnectionId>();
        AddRelation<RefreshRobotRequest, DeleteGarageSlotRequest, uint>();
        AddRelation<DismantleRobotRequest, DismantleGarageRobotRequest, uint>();
        AddRelation<ITaskRequest, MachineSaveRequest, ItemData>();
        AddRelation<RenameRobotRequest, SetPlayerNameRequest, NamedId>();
        AddRelation<ActivateSlotRequest, AssignMachineModelRequest, uint>();
        AddRelation<IPhotonOperation3, GameModeRequest>();
        // Several entries pair a base class rather than an interface with an implementation; the
        // first argument is whatever type callers ask for, interface or class alike.
        AddRelation<FloatRequestBase, FloatRequestWithBoolAnswer, float>();
        AddRelation<IOperationRequest2, PlayerStateRequest, PlayerStateData>();
        // Also registered by RelationsRequestFactory, which maps the same interface to
        // WeaponStatsRequest2.
        AddRelation<IStatsRequest, WeaponStatsRequest>();
        AddRelation<ConfigRequest, ItemCatalogRequest>();
        AddRelation<CubeRaritiesRequest, LoadCubeRaritiesRequest>();
        AddRelation<ServiceRequest, GetAccountFlagsRequest>();
        AddRelation<IDataBlobRequest, DataBlobRequest, ItemSearchFilter>();
        AddRelation<IIntRequest, ItemDataRequest, int>();
        AddRelation<IJoinRequestPayload, PlayerDataRequest2, PlayerStatsSnapshot>();
        AddRelation<IScreenshotRequest, UploadScreenshotRequest, ItemInfo2>();
        AddRelation<LoadEarningsRequest, RetrieveCrfEarningsRequest>();
        AddRelation<CollectEarningsRequest, GetStatsRequest>();
        AddRelation<dgb, bzn, acd>();
        AddRelation<IPhotonRequest3, ServerRequestTask>();
        AddRelation<ISessionIdsRequest, SessionIdsOperation>();
        AddRelation<IPlayerStatsRequest, PlayerStatsRequest, int>();
        AddRelation<DevAddReportToItem, PlayerDataRequest, PlayerInfo>();
        AddRelation<OperationRequestMarker, IntOperationRequest, int>();
        AddRelation<UnfeaturedItemState, ScoreSubmitRequest, int>();
        AddRelation<IOperationRequest4, CounterSyncRequest, int>();
        AddRelation<ServiceRequestBase6, SlotFileLoadRequest, SlotRequest>();
        AddRelation<ServiceRequestBase2, ClearCacheRequest>();
        AddRelation<SlotUpdateService, SaveSlotGenerationRequest, SlotReference>();
        // The extra type can be a plain string, as here and for RoomDataOperation and
        // PlayerProfileRequest.
        AddRelation<PhotonRequestBase3, TextureDownloadRequest, string>();
        AddRelation<ServiceRequestBase5, LoadCachedTextureRequest, TextureRequestData>();
        AddRelation<SaveThumbnailRequest, SaveScreenshotRequest, ThumbnailData>();
        AddRelation<FallbackImageDefinitionsRequest, GetLastTimestampTask, bool>();
        AddRelation<IControlSettingsRequest, ItemLookupRequest>();
        AddRelation<amv, axg>();
        AddRelation<IFileWriteRequest, FileWriteRequest, byte[]>();
        AddRelation<PlayerAliveRequest, BattleOutcomeCacheRequest, bool>();
        AddRelation<ServiceRequestBase10, ClientCacheFlagsRequest>();
        AddRelation<SetConfigRequest, AnswerableRequest, PlaceholderComponent>();
        AddRelation<GetConfigRequest, PlaceholderConfigRequest>();
        // The two dictionary relations share the exact type Dictionary<uint, uint>, which is the
        // only use of System.Collections.Generic in this file.
        AddRelation<CubeUpdateRequest, UnlockedItemsRequest, Dictionary<uint, uint>>();
        AddRelation<CubeSyncRequest, SyncDictionaryRequest, Dictionary<uint, uint>>();
        AddRelation<IStatsRequest2, LoadCrateCountsRequest>();
        AddRelation<CostRequest, GetCachedIdTask>();
        AddRelation<RewardRequest, GetSlotInfoRequest>();
        AddRelation<ProfileRequest, RoomDataOperation, string>();
        AddRelation<BattleIdsServiceRequest, GetPlayerIdsRequest>();
        AddRelation<SettingsLoader, UpdateSettingsRequest, FlagPair>();
        AddRelation<ISocialRequest, SocialOperationRequest>();
        AddRelation<IRequest, PlayerProfileRequest, string>();
        AddRelation<ILoadMapStartRequest, LoadMapStartRequest>();
        AddRelation<IServerRequest, ServerTimeRequest>();
        AddRelation<env, PhotonStringRequest>();
        AddRelation<djg, bnh>();
        AddRelation<IPhotonRequest6, PreviousBattleIdsRequest>();
        AddRelation<LeagueRequest, MatchStateRequest>();
        AddRelation<IStatsRequest3, FetchRankingRequest>();
        AddRelation<IPhotonRequest, LeaveRoomRequest>();
        AddRelation<IInjectableRequest, CrateOpenRequest, int>();
        AddRelation<dpq, dml>();
        AddRelation<FetchCratesService, ItemListRequest>();
        AddRelation<FlushCrateService, IdMapRequest, ResourceKey>();
        AddRelation<InventoryRequest, LootCrateRequest>();
        AddRelation<IPurchaseRequestOperation, ShopPurchaseOperation>();
        AddRelation<ICubeCountRequest, CubeTypeCountsRequest>();
        AddRelation<AvatarRequest, CustomOperationRequest2>();
        AddRelation<ISaveAvatarRequest, SetFlagCountRequest, FlagCountMessage>();
        // byte[] is the extra type for both this upload and FileWriteRequest above.
        AddRelation<IUploadPayload, UploadImageRequest, byte[]>();
        AddRelation<IDeckRequest, LoadDeckRequest, IdListHolder>();
        AddRelation<IOperationRequest3, ControlSettingsRequest2, ControlProfile>();
        AddRelation<ControlSettingsRequest3, ControlSettingsRequest>();
        AddRelation<GetScoringConfigRequest, PracticeModeRequest>();
        AddRelation<IdListRequest, IntListRequest>();
        AddRelation<ConfirmRequest, GameFlagsRequest>();
        AddRelation<ICommandRequest, ProfileUpdateRequest>();
        AddRelation<IProfileRequest, RoomIdRequest>();
        AddRelation<IUpdateTutorialStageRequest, UpdateTutorialStageRequest>();
        AddRelation<aya, BinaryOperationRequest>();
        AddRelation<IPhotonOperation, CustomOperationRequest>();
        AddRelation<wt, di, EntityId>();
        AddRelation<IPhotonRequest5, FlagStatusRequest>();
        AddRelation<UnlockRequest, ApplyTutorialRewardsRequest>();
        AddRelation<WorldRequest, SessionRequest3>();
        AddRelation<ILoadDirtyCubeTypesRequest, UintSetRequest>();
        AddRelation<RequestBase, KnownIdsReplacer>();
        AddRelation<BrawlParametersRequest, GetBrawlRequest>();
        AddRelation<IRobotValidator, ValidateRobotRequest>();
        AddRelation<IPremiumMultiplierRequest, PremiumMultiplierRequest>();
        AddRelation<ITextureLoadRequest, TextureLoadRequest2>();
        AddRelation<IBrawlLanguageRequest, BrawlLanguageStringsRequest>();
        AddRelation<IRequestFinisher, SetFlagRequest, int>();
        AddRelation<EloRequest, PlayersEloRequest, string[]>();
        AddRelation<LoadLayoutRequest, ProfileFetchRequest>();
        AddRelation<IOperationMarker, FlagRequest>();
        AddRelation<ProfileRequest2, LoadMachineLoadoutRequest>();
        AddRelation<ConnectRequest, PlayerItemRequest>();
        AddRelation<CreateCustomSessionRequest, SessionCreationRequest>();
        AddRelation<CustomGameSessionRequest, RetrieveCustomGameSessionRequest>();
        AddRelation<AllowedMapsRequest, CustomGamesAllowedMapsRequest>();
        // The extra type is written with its full namespace because this file imports only
        // System.Collections.Generic and Svelto.ServiceLayer; the same holds for the custom game
        // config relation two lines down.
        AddRelation<DispatchInviteRequest, DispatchCustomGameInviteRequest, Services.Web.Photon.DispatchCustomGameInviteDependancy>();
        AddRelation<ICompletable, ItemSyncRequest, ToggleFlag>();
        AddRelation<IAdjustCustomGameConfigRequest, AdjustCustomGameConfigRequest, Services.Web.AdjustCustomGameConfigRequestDependancy>();
        AddRelation<KickRequest, PlayerDataRequest3, TextHolder>();
        AddRelation<IRequestSource, RoomOperationRequest, LookupEntry>();
        AddRelation<SetGroupStateRequest, CustomGamePlayerStateRequest, GroupState>();
        AddRelation<GameModeRequest2, PhotonOperationRequest>();
        AddRelation<BattleRequest, PlatoonRequest>();
        AddRelation<MaxPlayerCountRequest, GameModeRequest3, GameModeType>();
        AddRelation<RobotGrantRequest, ChatToggleRequest, int>();
        AddRelation<SessionRequest2, ReadyStatusRequest, uint>();
        AddRelation<RobotRequest2, ChatIdRequest, int>();
        AddRelation<IPhotonRequest8, IntOperationRequest2, int>();
        AddRelation<GarageSlotLimitRequest, RoomDataRequest>();
        AddRelation<RobotRequest, PromotionRequest>();
        AddRelation<LoadStatsRequest, LoadCpuSettingsRequest>();
        AddRelation<LoginRequest3, FetchOperationTask>();
        AddRelation<IRefreshable, PrebuiltRobotsRequest>();
        AddRelation<ManifestService, FetchRoomListRequest>();
        // Last relation in the table; anything added after this line is still registered before
        // any subclass constructor runs its own calls.
        AddRelation<ISyncMachineRequest, CreatePrebuiltRobotRequest, EncryptionKeys>();
    }
}
