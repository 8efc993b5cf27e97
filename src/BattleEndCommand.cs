/*
 * Ends a battle as a defeat. Execute records a Lost result, updates several injected controllers
 * and limits shortcuts to Esc, then passes the stored byte to ConnectionManager.StartSupernova
 * with a callback that builds and runs DefeatCommand2. Inject must run before Execute, because
 * Execute reads _parameters.value.
 */
using Simulation;

internal sealed class BattleEndCommand : Svelto.Command.Dispatcher.IDispatchableCommandWithDependency, Svelto.Command.ICommand, Svelto.Command.Dispatcher.IDispatchableCommand
{
    private ByteValueSerializer _parameters;

    [Svelto.IoC.Inject]
    internal Svelto.Command.ICommandFactory CommandFactoryProperty { private get; set; }

    [Svelto.IoC.Inject]
    internal ConnectionManager ConnectionProperty { private get; set; }

    [Svelto.IoC.Inject]
    internal AimTicker GameStateProperty { private get; set; }

    [Svelto.IoC.Inject]
    internal GameStateHolder ResultPresenterProperty { private get; set; }

    [Svelto.IoC.Inject]
    internal ScreenNavigator2 CursorControllerProperty { private get; set; }

    [Svelto.IoC.Inject]
    internal EnabledState FlagsStoreProperty { private get; set; }

    [Svelto.IoC.Inject]
    internal CameraController MatchControllerProperty { private get; set; }

    public Svelto.Command.Dispatcher.IDispatchableCommand Inject(object parameters)
    {
        // The as cast gives null for any argument that is not a ByteValueSerializer, and Execute
        // would then have no value to read.
        this._parameters = (parameters as ByteValueSerializer);
        return this;
    }

    public void Execute()
    {
        this.ResultPresenterProperty.Set(GameStateResult.Lost);
        this.MatchControllerProperty.ndb(false);
        this.GameStateProperty.ResumeFiring();
        this.CursorControllerProperty.SetShortCutPolicy(ShortCutMode.OnlyEsc);
        this.FlagsStoreProperty.IsEnabled = false;
        this.ConnectionProperty.StartSupernova(this._parameters.value, delegate ()
        {
            // DefeatCommand2 is built inside the callback, so it is created only when
            // StartSupernova invokes the delegate, not when Execute runs.
            Svelto.Command.ICommand command = this.CommandFactoryProperty.Build<DefeatCommand2>();
            command.Execute();
        });
    }
}
