using Svelto.ServiceLayer;

/// <summary>
/// Answers with the ids of the player's sessions.
/// </summary>
internal interface ISessionIdsRequest : IServiceRequest, IAnswerOnComplete<SessionIds>
{
}
