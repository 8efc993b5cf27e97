using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Command that loads a single-player match on the map and mode named by the options given
/// before Execute.
/// </summary>
internal sealed class SinglePlayerLoadCommand : IInjectableCommand<MatchOptions>, ICommand
{
    private MatchOptions options;

    [Inject]
    public WorldSwitchController WorldSwitch { private get; set; }

    public ICommand Inject(MatchOptions value)
    {
        options = value;
        return this;
    }

    public void Execute()
    {
        WorldSwitch.StartGameMode(options.GetMode(), options.GetName(), false);
    }
}
