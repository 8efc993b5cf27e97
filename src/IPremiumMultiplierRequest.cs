using Svelto.ServiceLayer;

/// <summary>
/// Loads the premium multiplier of the recycler and of premium bonuses.
/// </summary>
interface IPremiumMultiplierRequest : IServiceRequest, IAnswerOnComplete<float>
{
}
