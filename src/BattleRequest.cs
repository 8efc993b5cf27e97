/*
 * Requests a join result from the service layer, with a cache-clearing call.
 */
using Svelto.ServiceLayer;

interface BattleRequest : IServiceRequest, IAnswerOnComplete<JoinResult>
{
    void ClearCache();
}
