using Svelto.ServiceLayer;

/// <summary>
/// Service request that answers with a cost, as a whole number.
/// </summary>
internal interface CostRequest : IServiceRequest, IAnswerOnComplete<uint>
{
}
