/*
 * Exposes a command through the injected CommandRouter from dependency injection until the
 * framework is destroyed. Each non-empty string the command receives is passed as the session id
 * to a newly built JoinCustomGameCommand.
 */
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;

internal sealed class ConfigLoadingStarter : IInitialize, IWaitForFrameworkDestruction
{
    [Inject]
    internal CommandRouter ServiceRegistry { private get; set; }

    [Inject]
    internal ICommandFactory CommandFactory { private get; set; }

    public void OnDependenciesInjected()
    { 
        // The same looked-up key is passed to Unregister on framework destruction, so both calls
        // must keep resolving to one name.
        ServiceRegistry.Register(StringLookup.Lookup(1458716836)
                               , CommandRouter.RegisteredCommand.CommandAccess.Everyone
                               , StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716822))
                               , OnResourceReady
                               , 1
                               , int.MaxValue);
    }

    public void OnFrameworkDestroyed()
    {
        ServiceRegistry.Unregister(StringLookup.Lookup(1458716836));
    }

    bool OnResourceReady(string fileName)
    {
        // Null or empty input builds no command and reports failure with false.
        if (fileName == null || fileName == string.Empty)
            return false;
        
        JoinCustomGameCommand command
            = CommandFactory
                .Build<JoinCustomGameCommand>();

        command.WithSessionId(fileName).Execute();
        return true;
    }
}
