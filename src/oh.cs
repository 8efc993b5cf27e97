using Svelto.ServiceLayer;

/// <summary>
/// Request factory of the battle's server checks: the server version and the developer message.
/// </summary>
internal sealed class oh : ServiceRequestFactory, RequestFactoryHost
{
	public oh()
	{
		AddRelation<VersionCheckRequest, AccountStatusRequest>();
		AddRelation<IPhotonRequest2, FetchTokenRequest>();
	}
}
