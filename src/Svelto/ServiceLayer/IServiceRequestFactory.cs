/*
 * Creates requests by interface type; the second overload passes a dependency that the request
 * type must accept.
 */
namespace Svelto.ServiceLayer
{
    public interface IServiceRequestFactory
    {
        RequestInterface Create<RequestInterface>() where RequestInterface : class, IServiceRequest;
        RequestInterface Create<RequestInterface, Dependency>(Dependency dependency) where RequestInterface : class, IServiceRequest<Dependency>;
    }
}
