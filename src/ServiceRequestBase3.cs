using Svelto.ServiceLayer;

/// <summary>
/// Asks for the pair of team numbers.
/// </summary>
interface ServiceRequestBase3 : IServiceRequest, IAnswerOnComplete<int[]>
{
}
