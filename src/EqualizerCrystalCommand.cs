/*
 * Dispatchable command that receives a TileState through Inject. When the state's kind is
 * Captured, it raises a closed event with equalizer-crystal target data, marked local when the
 * state's row equals the local group. It forwards the state to the dispatcher in every case.
 */
using Simulation.Hardware.Weapons;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class EqualizerCrystalCommand : IDispatchableCommandWithDependency
{
    [Inject]
    internal CommandRouter2 Dispatcher { private get; set; }
    [Inject]
    internal TargetLockTracker WeaponCatalog { private get; set; }
    [Inject]
    internal PlayerEventHub EventBus { private get; set; }

    private TileState _state;

    /// <summary>
    /// Must run before Execute. A dependency that is not a TileState leaves _state null, and
    /// Execute then fails on its first read.
    /// </summary>
    public IDispatchableCommand Inject(object dependency)
    {
        _state = dependency as TileState;
        return this;
    }

    public void Execute()
    {
        if (_state.Kind == AudioEventKind.Captured)
        {
            int localGroup = WeaponCatalog.GetLocalGroup();
            int row = _state.Row;
            bool isLocal = localGroup == row;
            WeaponTargetData data = new WeaponTargetData(0, row, isLocal, TargetType.EqualizerCrystal, null, null);
            EventBus.RaiseClosed(data);
        }
        // Runs after the optional event, so listeners of the closed event see it before the
        // dispatched state.
        Dispatcher.Dispatch(ref _state);
    }
}
