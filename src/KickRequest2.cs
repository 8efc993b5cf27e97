using Svelto.ServiceLayer;

/// <summary>
/// Kicks the named member from the clan; answers with the members left.
/// </summary>
interface KickRequest2 : IServiceRequest<string>, IAnswerOnComplete<ClanMemberEntry[]>
{
}
