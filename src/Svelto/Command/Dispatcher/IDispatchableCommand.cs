namespace Svelto.Command.Dispatcher
{
    /// <summary>
    /// A command that a dispatcher runs when the event it was added for is dispatched.
    /// </summary>
    public interface IDispatchableCommand : ICommand
    {
    }

    /// <summary>
    /// A dispatchable command that receives the event's data before it runs.
    /// </summary>
    public interface IDispatchableCommandWithDependency : IDispatchableCommand
    {
        IDispatchableCommand Inject(object dependency);
    }
}
