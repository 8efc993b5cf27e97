using Svelto.ServiceLayer;

/// <summary>
/// Service request that collects the robot shop earnings and answers with what was collected.
/// </summary>
internal interface CollectEarningsRequest : IServiceRequest, IAnswerOnComplete<IntBounds>
{
}
