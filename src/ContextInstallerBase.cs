using Svelto.Context;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;

/// <summary>
/// Base of the installers of a context: each binds the context's services into the container
/// that GetContainer gives, builds the context's root from them and creates its composition root.
/// The container tells the context's notifier of every object it builds that waits for the
/// framework's initialization or destruction.
/// </summary>
internal abstract class ContextInstallerBase
{
    private readonly IContextNotifer contextNotifier = new ContextNotifier();
    private readonly IContainer container;

    protected ContextInstallerBase()
    {
        container = new ContextContainer(contextNotifier);
    }

    public IContainer GetContainer()
    {
        return container;
    }

    public IContextNotifer GetContextNotifier()
    {
        return contextNotifier;
    }

    public abstract void BindDependencies(InvalidPlacementObservable observable);

    public abstract void BuildRoot();

    public abstract CompositionRoot3 CreateCompositionRoot();
}
