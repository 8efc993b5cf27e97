namespace Svelto.Context
{
    /// <summary>
    /// Told when the context is destroyed, so it can let go of what it holds.
    /// </summary>
    public interface IWaitForFrameworkDestruction
    {
        void OnFrameworkDestroyed();
    }
}
