using Svelto.ServiceLayer;

/// <summary>
/// Saves the season XP of the players given in the injected relation.
/// </summary>
internal interface ApplySeasonXpRequest : IServiceRequest<ServiceRelation>, IAnswerOnComplete<SaveSeasonXPRequestResponse>, IServiceRequest
{
}
