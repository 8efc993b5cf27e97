/*
 * Command that, when executed, calls OnFrameworkInitialized on the injected weapons startup
 * object.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class ServiceCommand : IDispatchableCommand
{
    [Inject]
    internal WeaponsStartup ServiceTarget
    {
        private get;
        set;
    }
    
    public void Execute()
    {
        ServiceTarget.OnFrameworkInitialized();
    }
}
