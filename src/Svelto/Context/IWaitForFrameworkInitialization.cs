namespace Svelto.Context
{
    /// <summary>
    /// Told once the context has built everything and the framework is initialized.
    /// </summary>
    public interface IWaitForFrameworkInitialization
    {
        void OnFrameworkInitialized();
    }
}
