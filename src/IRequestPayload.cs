using Svelto.ServiceLayer;

/// <summary>
/// Sends a request about the chat session that a key names.
/// </summary>
internal interface IRequestPayload : IServiceRequest<CaseInsensitiveKey>, IAnswerOnComplete
{
}
