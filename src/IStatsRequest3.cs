using Svelto.ServiceLayer;

/// <summary>
/// Answers with the player's ranking values.
/// </summary>
internal interface IStatsRequest3 : IServiceRequest, IAnswerOnComplete<RenderStateKey>
{
}
