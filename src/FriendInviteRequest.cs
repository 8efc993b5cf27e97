using Svelto.ServiceLayer;

/// <summary>
/// Sends a request about the named player; answers with the chat session.
/// </summary>
internal interface FriendInviteRequest : IServiceRequest<string>, IAnswerOnComplete<SessionEntry>
{
}
