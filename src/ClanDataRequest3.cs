using Svelto.ServiceLayer;

/// <summary>
/// Service request that takes a clan name and answers with the clan and its members.
/// </summary>
internal interface ClanDataRequest3 : IServiceRequest<string>, IAnswerOnComplete<ClanDataAnswer>
{
}
