namespace Svelto.Command.Dispatcher
{
    /// <summary>
    /// Runs the commands added for an event each time the event is dispatched. The data given to
    /// Dispatch reaches a command with a dependency through its Inject before it runs.
    /// </summary>
    public interface IEventDispatcher
    {
        void Add<TEvent>(TEvent eventKey, IDispatchableCommand command);
        void Dispatch<TEvent>(TEvent eventKey, params object[] data);
    }
}
