using Svelto.ServiceLayer;

/// <summary>
/// Puts the party in the matchmaking queue and answers with the expected wait.
/// </summary>
internal interface IPhotonOperation4 : IServiceRequest<MatchRequestData>, IAnswerOnComplete<int>
{
}
