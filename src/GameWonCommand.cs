/*
 * Switches the game into its won state. It records the Won result and calls the camera, firing,
 * shortcut and input services, then hands a byte value to StartSupernova. Inside that call's
 * callback it builds and runs VictoryCommand. The byte value comes from Inject, which must run
 * before Execute.
 */
using Simulation;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class GameWonCommand : IDispatchableCommandWithDependency
{
    private ByteValueSerializer _dependency;

    [Inject] internal ICommandFactory CommandFactory { private get; set; }
    [Inject] internal ConnectionManager SignalBus { private get; set; }
    [Inject] internal AimTicker UiController { private get; set; }
    [Inject] internal GameStateHolder GameStateController { private get; set; }
    [Inject] internal ScreenNavigator2 ShortCutService { private get; set; }
    [Inject] internal EnabledState InputState { private get; set; }
    [Inject] internal CameraController CameraController { private get; set; }

    public IDispatchableCommand Inject(object dependency)
    {
        // The as-cast turns any dependency that is not a ByteValueSerializer into null, so Execute
        // needs a ByteValueSerializer to have been injected.
        _dependency = dependency as ByteValueSerializer;
        return this;
    }

    public void Execute()
    {
        GameStateController.Set(GameStateResult.Won);
        CameraController.ndb(true);
        UiController.ResumeFiring();
        ShortCutService.SetShortCutPolicy(ShortCutMode.OnlyEsc);
        InputState.IsEnabled = false;
        // VictoryCommand is built from the factory inside the callback rather than up front, so it
        // exists only if StartSupernova invokes that callback.
        SignalBus.StartSupernova(_dependency.value, () =>
        {
            ICommand victoryCommand = CommandFactory.Build<VictoryCommand>();
            victoryCommand.Execute();
        });
    }
}
