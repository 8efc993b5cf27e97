using Svelto.ServiceLayer;

/// <summary>
/// Loads the player's premium time.
/// </summary>
interface LoadPremiumRequest : IServiceRequest, IAnswerOnComplete<TallyCounts>
{
}
