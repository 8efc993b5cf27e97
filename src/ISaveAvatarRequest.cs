using Svelto.ServiceLayer;

/// <summary>
/// Saves the injected avatar settings.
/// </summary>
internal interface ISaveAvatarRequest : IServiceRequest<FlagCountMessage>, IAnswerOnComplete, IServiceRequest
{
}
