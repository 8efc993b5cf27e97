using Svelto.ServiceLayer;

/// <summary>
/// Searches the clans that a query gives.
/// </summary>
internal interface IRequestPayload2 : IServiceRequest<ClanData2>, IAnswerOnComplete<SocialServiceLayer.ClanInfo[]>
{
}
