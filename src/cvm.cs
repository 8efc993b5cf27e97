using Svelto.ServiceLayer;

/// <summary>
/// Saves the injected avatar settings.
/// </summary>
internal interface cvm : IServiceRequest<FlagCountMessage>, IAnswerOnComplete, IServiceRequest
{
}
