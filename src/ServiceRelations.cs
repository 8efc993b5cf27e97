/*
 * Fills the request factory's relation table, pairing each requested type with the type the
 * factory relates to it. The constructor registers all thirteen relations before the instance is
 * returned, so nothing further has to be called. The three-type calls register an extra type, such
 * as a dictionary or list, alongside the pair.
 */
using SocialServiceLayer;
using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal sealed class ServiceRelations : ServiceRequestFactory, ServiceRelationRegistry, IServiceRequestFactory
{
	public ServiceRelations()
	{
		base.AddRelation<PlayerListRequest, FetchDictionaryRequest>();
		base.AddRelation<ServiceRequestBase3, TeamPairRequest>();
		base.AddRelation<ILoadSessionInfoRequest, GameModeRequest4>();
		base.AddRelation<IPhotonOperation4, MatchRequest, MatchRequestData>();
		base.AddRelation<ServiceRequestBase4, ServiceResetRequest>();
		base.AddRelation<ClanStatsRequest, SetItemDefinitionsCommand, ReadOnlyDictionary<string, PlayerRecord>>();
		base.AddRelation<IInjectableRequest2, PlayerProfileRequest3, RosterList>();
		base.AddRelation<IOperationCode, QuitterInfoRequest>();
		base.AddRelation<ICachedDataRequest, CachedDataRequest>();
		base.AddRelation<DataServiceBase, LookupTableCommand, ReadOnlyDictionary<string, FlagCountMessage>>();
		base.AddRelation<IFlagRequest, SetFlagRequest2>();
		base.AddRelation<IClanListRequest, ClanListRequest>();
		base.AddRelation<ClanMembersRequest, ClanMembersServiceRequest, ReadOnlyDictionary<string, ClanInfo>>();
	}
}
