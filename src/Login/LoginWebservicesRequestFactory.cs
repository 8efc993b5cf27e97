/*
 * Pairs each request type that Login asks for with the concrete request class this Svelto
 * ServiceRequestFactory builds for it, so a call to Create<T> returns the paired class.
 */
using Svelto.ServiceLayer;

namespace Login
{
	public class LoginWebservicesRequestFactory : ServiceRequestFactory
	{
		public LoginWebservicesRequestFactory()
		{
			// Each AddRelation maps its first type argument to the second.
			AddRelation<VersionCheckRequest, AccountStatusRequest>();
			AddRelation<QualityLevelRequest, ServerDataRequest>();
			AddRelation<IOperationRequest5, GetAccountStatusRequest>();
			AddRelation<ClientVersionRequest, ClanCountRequest>();
			AddRelation<ConfirmRequest, GameFlagsRequest>();
			AddRelation<ICommandRequest, ProfileUpdateRequest>();
			AddRelation<IServerRequest, ServerTimeRequest>();
			AddRelation<BalanceRequest, FetchStatsTask>();
			AddRelation<EmailCheckRequest, ServerOperationRequest>();
			AddRelation<EmailCaptureRequest, DisconnectRequest>();
			AddRelation<PlayerLevelRequest, ClanNameAvailabilityRequest>();
		}
	}
}
