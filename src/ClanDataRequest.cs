using Svelto.ServiceLayer;

/// <summary>
/// Service request that takes a player name and answers with that player's clan season data.
/// </summary>
internal interface ClanDataRequest : IServiceRequest<StringKey>, IAnswerOnComplete<CustomGameSettings>
{
}
