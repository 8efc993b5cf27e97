/*
 * Once dependency injection finishes, creates a session-info load request through the injected
 * factory and routes its answer into the inherited ApplyServerData.
 */
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ClanDataRequestStarter : NetworkSessionInfo, IInitialize
{
    [Inject] internal ServiceRelationRegistry                           RequestFactory     {private get; set;}

    void IInitialize.OnDependenciesInjected()
    {
        ((IServiceRequestFactory)RequestFactory).Create<ILoadSessionInfoRequest>().SetAnswer(new ServiceAnswer<SessionInfo>(ApplyServerData)).Execute();
    }
}
