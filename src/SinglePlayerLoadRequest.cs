using Svelto.ServiceLayer;

/// <summary>
/// Loads the players of a single-player battle against bots.
/// </summary>
interface SinglePlayerLoadRequest : IServiceRequest<SinglePlayerLoadTDMAIParameters>, IAnswerOnComplete<System.Collections.Generic.Dictionary<string, PlayerRecord>>
{
}
