/*
 * Command that passes a SerializedState, given through Inject, to the battle state observable when
 * it executes.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class DispatchCommand2 : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    private BattleStateObservable _dispatcher;
    private SerializedState _state;

    [Inject]
    internal BattleStateObservable Dispatcher
    {
        private get { return _dispatcher; }
        set { _dispatcher = value; }
    }

    public IDispatchableCommand Inject(object dependency)
    {
        // A dependency that is not a SerializedState leaves the stored state null.
        _state = dependency as SerializedState;
        return this;
    }

    public void Execute()
    {
        // The state is passed by ref, so Dispatch can replace the stored state.
        Dispatcher.Dispatch(ref _state);
    }
}
