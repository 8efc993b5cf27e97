/*
 * Command whose Execute only raises the injected VoidEvent and carries no data.
 */
using Services;
using Mothership;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

sealed class SimpleCommand : IDispatchableCommand, ICommand
{
    [Inject]
    internal VoidEvent Service { private get; set; }

    public void Execute()
    {
        Service.Raise();
    }
}
