using Svelto.ServiceLayer;

/// <summary>
/// Loads the most players that a game mode allows.
/// </summary>
interface MaxPlayerCountRequest : IServiceRequest<GameModeType>, IAnswerOnComplete<int>
{
}
