using Svelto.ServiceLayer;

/// <summary>
/// Loads the scoring configuration of a match.
/// </summary>
internal interface GetScoringConfigRequest : IServiceRequest, IAnswerOnComplete<StatsSnapshot2>, Svelto.Tasks.ITask
{
}
