/*
 * Service request that answers with a ScoreEntry, plus a Refresh call.
 */
using Svelto.ServiceLayer;

internal interface LeagueRequest : IServiceRequest, IAnswerOnComplete<ScoreEntry>
{
    void Refresh();
}
