namespace Svelto.Context
{
    /// <summary>
    /// Composes the objects of a context. Its UnityContext tells it when the context object wakes,
    /// starts and is destroyed.
    /// </summary>
    public interface ICompositionRoot
    {
        void OnContextCreated(UnityContext contextHolder);
        void OnContextInitialized();
        void OnContextDestroyed();
    }
}
