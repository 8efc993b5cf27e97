using System.Collections;
using Svelto.IoC;

/// <summary>
/// At startup, takes the tutorial screen of the map, if any, and starts the tutorial once the
/// framework is ready.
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
        yield return BootstrapService.RunSequence();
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
        if (BootstrapService.CanAdvance())
        {
            BootstrapService.Advance();
            Utility.Console.Log(StringLookup.Lookup(1458820343));
        }
        else
        {
            Utility.Console.Log(StringLookup.Lookup(1458820157));
        }
    }
}
