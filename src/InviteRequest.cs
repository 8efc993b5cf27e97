using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Invites the named player to the party.
/// </summary>
internal interface InviteRequest : IServiceRequest<string>, IAnswerOnComplete<JoinResultCode>, ITask
{
}
