using Svelto.ServiceLayer;

/// <summary>
/// Request factory of the battle's server checks: the server version and the developer message.
/// </summary>
internal sealed class BattleRequestFactory : ServiceRequestFactory, RequestFactoryHost
{
	public BattleRequestFactory()
	{
		AddRelation<VersionCheckRequest, AccountStatusRequest>();
		AddRelation<IPhotonRequest2, FetchTokenRequest>();
	}
}
