using Svelto.ServiceLayer;

/// <summary>
/// Clears the client's cache.
/// </summary>
interface ServiceRequestBase2 : IServiceRequest, IAnswerOnComplete
{
}
