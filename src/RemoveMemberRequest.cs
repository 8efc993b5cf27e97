using Svelto.ServiceLayer;

/// <summary>
/// Removes the named member from the party.
/// </summary>
interface RemoveMemberRequest : IServiceRequest<string>, IAnswerOnComplete
{
}
