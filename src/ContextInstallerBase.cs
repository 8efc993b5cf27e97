using Svelto.IoC;

/// <summary>
/// Base of the installers of a context: each binds the context's services into the container
/// that GetContainer gives, builds the context's root from them and creates its composition root.
/// </summary>
internal abstract class ContextInstallerBase
{
    private readonly IContainer container = new Container();

    protected IContainer GetContainer()
    {
        return container;
    }

    public abstract void BindDependencies(InvalidPlacementObservable observable);

    public abstract void BuildRoot();

    public abstract CompositionRoot3 CreateCompositionRoot();
}
