using Svelto.ServiceLayer;

/// <summary>
/// Asks once for the current developer message.
/// </summary>
internal interface IPhotonRequest2 : IServiceRequest, IAnswerOnComplete<string>
{
}
