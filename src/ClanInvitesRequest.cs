using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Service request that answers with the pending clan invitations.
/// </summary>
internal interface ClanInvitesRequest : IServiceRequest, IAnswerOnComplete<ServerEndpoint[]>, ITask, IAbstractTask
{
    /// <summary>
    /// True fetches the invitations again rather than reuse the ones fetched before.
    /// </summary>
    void SetForceRefresh(bool force);

    void SetSaveComplete(bool saveComplete);
}
