using Svelto.ServiceLayer;

/// <summary>
/// Asks whether a private message may be sent to the named player.
/// </summary>
internal interface IChatRequest : IServiceRequest<string>, IAnswerOnComplete<ChatPermission>
{
}
