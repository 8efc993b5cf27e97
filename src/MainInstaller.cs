using Svelto.ServiceLayer;

/// <summary>
/// Registers the startup services; BuildRoot builds ApplicationRoot from these bindings.
/// </summary>
internal sealed class MainInstaller : ContextInstallerBase
{
    public override void BindDependencies(InvalidPlacementObservable observable)
    {
        aglm().BindSelf<ApplicationRoot>();
        aglm().Bind<IServiceRequestFactory>().AsSingle<ItemRelationSetup>();
        aglm().Bind<GameContextRoot>().AsSingle<SessionServiceImpl>();
        // Bound as a prebuilt instance because it needs the observable passed in here.
        aglm().Bind<PlacementObserverBinding>().AsInstance<PlacementValidationRule>(new PlacementValidationRule(observable));
        aglm().Bind<AssetCatalog>().AsSingle<CubePlacementHandler>();
        aglm().Bind<AudioService>().AsSingle<AudioServiceImpl>();
        aglm().Bind<IInputMaskService>().AsSingle<InputMaskFilter>();
        aglm().Bind<FrameworkFlag>().AsInstance<ServerTimeCheck>(new ServerTimeCheck());
        aglm().Bind<CubeColorUpdaterRegistry>().AsSingle<CubeTypeSelector>();
    }

    public override void BuildRoot()
    {
        aglm().Build<ApplicationRoot>();
    }

    public override CompositionRoot3 CreateCompositionRoot()
    {
        RecyclerDisableStep compositionRoot = new RecyclerDisableStep();
        // The instance is bound before it is injected, so anything resolved during injection that
        // asks for CompositionRoot3 gets this same object.
        aglm().Bind<CompositionRoot3>().AsInstance<RecyclerDisableStep>(compositionRoot);
        aglm().Inject<RecyclerDisableStep>(compositionRoot);
        return compositionRoot;
    }
}
