using Svelto.ServiceLayer;

/// <summary>
/// Answers with the player's count of robots uploaded to the shop and the limit of that count.
/// </summary>
internal interface ISessionIdsRequest : IServiceRequest, IAnswerOnComplete<SessionIds>
{
}
