using Svelto.ServiceLayer;

/// <summary>
/// Answers with the player's crate counts.
/// </summary>
internal interface IStatsRequest2 : IServiceRequest, IAnswerOnComplete<IntArrayHolder>
{
}
