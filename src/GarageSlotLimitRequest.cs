using Svelto.ServiceLayer;

/// <summary>
/// Loads the garage slot limits.
/// </summary>
internal interface GarageSlotLimitRequest : IServiceRequest, IAnswerOnComplete<HashtableValueReader>
{
}
