using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Command that takes the player from the garage into a test run of the current robot on the
/// map and mode named by the options given before Execute.
/// </summary>
internal sealed class TestModeCommand : IInjectableCommand<MatchOptions>, ICommand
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
        WorldSwitch.StartGameMode(options.GetMode(), options.GetName(), true);
    }
}
