/*
 * Service request that answers with a bool and is configured through SetGameModeKey.
 */
using Svelto.ServiceLayer;

internal interface IPhotonOperation3 : IServiceRequest, IAnswerOnComplete<bool>
{
    void SetGameModeKey(GameModeKey gameModeKey);
}
