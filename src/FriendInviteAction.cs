using Svelto.ServiceLayer;

/// <summary>
/// Sends the named friend an invite; answers with the chat session.
/// </summary>
internal interface FriendInviteAction : IServiceRequest<string>, IAnswerOnComplete<SessionEntry>
{
}
