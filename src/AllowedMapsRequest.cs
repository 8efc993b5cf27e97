using Services.Web;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the maps allowed in custom games.
/// </summary>
internal interface AllowedMapsRequest : IServiceRequest, IAnswerOnComplete<CustomGamesAllowedMapsData>
{
}
