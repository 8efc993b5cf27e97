/*
 * Service request answering with a session-creation response code; its cache can be cleared.
 */
using Services.Web.Photon;
using Svelto.ServiceLayer;

interface CreateCustomSessionRequest : IServiceRequest, IAnswerOnComplete<SessionCreationResponseCode>
{
    void ClearCache();
}
