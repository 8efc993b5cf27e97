/*
 * Command that takes a FloatSerializable through Inject and, on Execute, notifies the injected
 * event source's listeners and then starts the countdown with the carried float. Inject must run
 * before Execute, and a dependency of any other type leaves the stored value null.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

sealed class ActionCommandExecutor : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    FloatSerializable _dependency;

    [Inject] public LobbyCountdownTicker PlayerActions { private get; set; }
    [Inject] public ISimpleEventSource CooldownTable { private get; set; }
    [Inject] internal ICommandFactory CommandFactory { private get; set; }

    public IDispatchableCommand Inject(object dependency)
    {
        _dependency = dependency as FloatSerializable;
        return this;
    }

    public void Execute()
    {
        CooldownTable.NotifySimpleListeners();
        PlayerActions.StartCountdown(_dependency.Value);
    }
}
