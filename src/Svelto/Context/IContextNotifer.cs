namespace Svelto.Context
{
    /// <summary>
    /// Tells the listeners of a context when the framework is initialized and when it is
    /// destroyed.
    /// </summary>
    public interface IContextNotifer
    {
        void AddFrameworkInitializationListener(IWaitForFrameworkInitialization obj);
        void AddFrameworkDestructionListener(IWaitForFrameworkDestruction obj);

        void NotifyFrameworkInitialized();
        void NotifyFrameworkDeinitialized();
    }
}
