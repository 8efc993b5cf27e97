/// <summary>
/// Reports loading progress for the scene build, enabled once BuildConfig has loaded and weighted
/// by its load progress. RequestBuild marks setup as done and starts the runner. It issues the
/// loading-progress command at once if CommandFactory is already set. If the request came first,
/// OnDependenciesInjected issues the command when injection happens.
/// </summary>
internal sealed class SceneBuildStarter : ScoreTrackerBase, global::Svelto.IoC.IInitialize
{
    private bool _setupDone;

    [global::Svelto.IoC.InjectAttribute]
    internal MachineLoader BuildConfig { private get; set; }

    public void OnDependenciesInjected()
    {
      if (_setupDone)
      {
        SetupMap();
      }
    }

    public void RequestBuild()
    {
      if (CommandFactory != null)
      {
        SetupMap();
      }

      _setupDone = true;
      StartRunner();
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected override bool IsAuthenticated()
    {
      return true;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected override bool IsEnabled()
    {
      return BuildConfig.isLoaded;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected override float GetPrimaryWeight()
    {
      return 1f;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    protected override float GetSecondaryWeight()
    {
      return BuildConfig.loadProgress;
    }
    private void SetupMap()
    {
      CommandFactory.Build<RequestLoadingProgressCommand>().Execute();
    }
}
