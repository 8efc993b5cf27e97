using Services.Web.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks for the league rating (elo) of the named players.
/// </summary>
internal interface EloRequest : IServiceRequest<string[]>, IAnswerOnComplete<PlayersElo>
{
}
