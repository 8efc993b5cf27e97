using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Service request that answers with the roster of the local player's platoon.
/// </summary>
internal interface ClanDataRequest2 : IServiceRequest, IAnswerOnComplete<RosterList>, ITask, IAbstractTask
{
    void OnCancel();
}
