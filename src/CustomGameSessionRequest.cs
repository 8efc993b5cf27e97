/*
 * Service request answering with a game session snapshot, with cache clearing.
 */
using Svelto.ServiceLayer;

interface CustomGameSessionRequest : IServiceRequest, IAnswerOnComplete<GameSessionSnapshot>
{
    void ClearCache();
}
