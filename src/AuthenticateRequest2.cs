using Svelto.ServiceLayer;

/// <summary>
/// Asks for the injected user whether new previous-battle rewards are waiting.
/// </summary>
internal interface AuthenticateRequest2 : IServiceRequest<string>, IAnswerOnComplete<bool>, IServiceRequest
{
}
