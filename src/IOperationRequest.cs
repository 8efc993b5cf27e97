using Svelto.ServiceLayer;

/// <summary>
/// Loads the members of the clan that a name gives.
/// </summary>
internal interface IOperationRequest : IServiceRequest<string>, IAnswerOnComplete<ClanMemberEntry[]>
{
}
