using Svelto.ServiceLayer;

/// <summary>
/// Unsubmits the robot shop entry that an id names and answers with its bounds.
/// </summary>
internal interface IPlayerStatsRequest : IServiceRequest<int>, IAnswerOnComplete<IntBounds>
{
}
