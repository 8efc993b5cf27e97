using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Service request that answers with the local player's clan, or null when there is none.
/// </summary>
internal interface ClanInfoRequest : IServiceRequest, IAnswerOnComplete<SocialServiceLayer.ClanInfo>, ITask, IAbstractTask
{
}
