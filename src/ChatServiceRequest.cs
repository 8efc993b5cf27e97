using Svelto.ServiceLayer;

/// <summary>
/// Service request that sends a chat request for a name.
/// </summary>
internal interface ChatServiceRequest : IServiceRequest<ChatRequestParams>, IAnswerOnComplete
{
}
