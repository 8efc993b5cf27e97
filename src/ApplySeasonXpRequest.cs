using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Saves the season XP of the players given in the injected relation.
/// </summary>
internal interface ApplySeasonXpRequest : IServiceRequest<ServiceRelation>, IAnswerOnComplete<SaveSeasonXPRequestResponse>, IServiceRequest, ITask
{
}
