using System.Collections;
using Svelto.IoC;

/// <summary>
/// At startup, waits for any pending game to load, then resumes it once the framework is ready.
/// </summary>
sealed class StartupCheck : MultiplayerStartup
{
    public StartupCheck(NetworkCommandBootstrapper bootstrapper) : base(bootstrapper)
    {
    }

    [Inject]
    internal MatchService BootstrapService { private get; set; }

    protected override IEnumerator PreloadAssets()
    {
        yield return BootstrapService.LoadPendingGame();
    }

    public override void OnFrameworkInitialized()
    {
        // The listener is added before base initialisation so the ready notification is not
        // missed.
        AddSimpleListener(OnStartupReady);
        base.OnFrameworkInitialized();
    }

    void OnStartupReady()
    {
        if (BootstrapService.HasPendingGame())
        {
            BootstrapService.ResumePendingGame();
            Utility.Console.Log(StringLookup.Lookup(1458820343));
        }
        else
        {
            Utility.Console.Log(StringLookup.Lookup(1458820157));
        }
    }
}
