namespace Svelto.IoC
{
    /// <summary>
    /// Called by the container once, after every [Inject] member of the object has been filled.
    /// </summary>
    public interface IInitialize
    {
        void OnDependenciesInjected();
    }
}
