/*
 * Registers the application's services in the container and then builds ApplicationRoot as the
 * root object. Most services are bound as singletons. The placement rule and the server time check
 * are bound to instances created here.
 */
using Svelto.ServiceLayer;

internal sealed class MainInstaller : ContextInstallerBase
{
    public override void BindDependencies(InvalidPlacementObservable observable)
    {
        GetContainer().BindSelf<ApplicationRoot>();
        GetContainer().Bind<IServiceRequestFactory>().AsSingle<ItemRelationSetup>();
        GetContainer().Bind<GameContextRoot>().AsSingle<SessionServiceImpl>();
        // The placement rule wraps the observable passed into this call.
        GetContainer().Bind<PlacementObserverBinding>().AsInstance<PlacementValidationRule>(new PlacementValidationRule(observable));
        GetContainer().Bind<AssetCatalog>().AsSingle<CubePlacementHandler>();
        GetContainer().Bind<AudioService>().AsSingle<AudioServiceImpl>();
        GetContainer().Bind<IInputMaskService>().AsSingle<InputMaskFilter>();
        GetContainer().Bind<FrameworkFlag>().AsInstance<ServerTimeCheck>(new ServerTimeCheck());
        GetContainer().Bind<CubeColorUpdaterRegistry>().AsSingle<CubeTypeSelector>();
    }

    public override void BuildRoot()
    {
        GetContainer().Build<ApplicationRoot>();
    }

    public override CompositionRoot3 CreateCompositionRoot()
    {
        RecyclerDisableStep compositionRoot = new RecyclerDisableStep();
        // The root is registered as CompositionRoot3 before its own dependencies are injected, and
        // that same instance is returned.
        GetContainer().Bind<CompositionRoot3>().AsInstance<RecyclerDisableStep>(compositionRoot);
        GetContainer().Inject<RecyclerDisableStep>(compositionRoot);
        return compositionRoot;
    }
}
