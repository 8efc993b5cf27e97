using Svelto.ServiceLayer;

/// <summary>
/// Service request that creates a clan from what the player typed in.
/// </summary>
internal interface CreateClanRequest : IServiceRequest<ClanInputModel>, IAnswerOnComplete
{
}
