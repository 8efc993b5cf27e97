/*
 * Runnable request; the generic form also takes a dependency through Inject and is contravariant
 * in its type.
 */
namespace Svelto.ServiceLayer
{
    public interface IServiceRequest
    {
        void Execute();
    }

    public interface IServiceRequest<in TDependency> : IServiceRequest
    {
        void Inject(TDependency dependency);
    }
}
