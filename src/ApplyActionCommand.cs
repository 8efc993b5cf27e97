/*
 * Forwards stored match options to the injected WorldSwitchController's StartBuildMode; Inject
 * must run before Execute, and it returns this so the two calls can chain.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ApplyActionCommand : IInjectableCommand<MatchOptions>, ICommand
{
    private WorldSwitchController target;
    private MatchOptions options;

    [Inject]
    public WorldSwitchController Target
    {
        get { return target; }
        private set { target = value; }
    }

    public ICommand Inject(MatchOptions value)
    {
        options = value;
        return this;
    }

    public void Execute()
    {
        Target.StartBuildMode(options);
    }
}
