/*
 * A command that starts garage mode with options stored by Inject, which must be called before
 * Execute.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ProcessCommand : IInjectableCommand<MatchOptions>, ICommand
{
    [Inject]
    public WorldSwitchController Service { get; private set; }

    /// <summary>
    /// Returns itself so that Inject and Execute can be chained.
    /// </summary>
    public ICommand Inject(MatchOptions options)
    {
        this.options = options;
        return this;
    }

    public void Execute()
    {
        this.Service.StartGarageMode(this.options);
    }

    private MatchOptions options;
}
