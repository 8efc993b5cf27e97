using Svelto.ServiceLayer;

/// <summary>
/// Loads the player's robot shop earnings.
/// </summary>
interface LoadEarningsRequest : IServiceRequest, IAnswerOnComplete<IntBounds>
{
}
