using Svelto.ServiceLayer;

/// <summary>
/// Asks for the flags that the client's cache keeps.
/// </summary>
interface ServiceRequestBase10 : IServiceRequest, IAnswerOnComplete<FlagPair3>
{
}
