using Svelto.ServiceLayer;

/// <summary>
/// Loads the clan named by the injected string, for a clan other than the player's own.
/// </summary>
internal interface AnotherClanInfoRequest : IServiceRequest<string>, IAnswerOnComplete<ClanDataAnswer>, IServiceRequest
{
}
