using Svelto.ServiceLayer;

/// <summary>
/// Loads the season scores of the named player.
/// </summary>
internal interface IGetPlayerScoreRequest : IServiceRequest<string>, IAnswerOnComplete<StringIndexMap>
{
}
