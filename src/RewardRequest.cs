using Svelto.ServiceLayer;

/// <summary>
/// Loads the garage slot record that a purchase gave.
/// </summary>
interface RewardRequest : IServiceRequest, IAnswerOnComplete<SlotRecord>
{
}
