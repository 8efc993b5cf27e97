using Svelto.ServiceLayer;

/// <summary>
/// Service request that gives a clan member a new role and answers with the members.
/// </summary>
internal interface ChangeRoleRequest : IServiceRequest<NamedRequest>, IAnswerOnComplete<ClanMemberEntry[]>
{
}
