using System.Collections.Generic;

namespace Svelto.Command.Dispatcher
{
    /// <summary>
    /// Keeps, for each event value, the commands added for it, in the order they were added. A
    /// command with a dependency gets the first datum dispatched (null when none was given).
    /// </summary>
    public class EventDispatcher : IEventDispatcher
    {
        public void Add<TEvent>(TEvent eventKey, IDispatchableCommand command)
        {
            List<IDispatchableCommand> commands;

            if (_commands.TryGetValue(eventKey, out commands) == false)
            {
                commands = new List<IDispatchableCommand>();
                _commands.Add(eventKey, commands);
            }

            commands.Add(command);
        }

        public void Dispatch<TEvent>(TEvent eventKey, params object[] data)
        {
            List<IDispatchableCommand> commands;

            if (_commands.TryGetValue(eventKey, out commands) == false)
                return;

            object dependency = data != null && data.Length > 0 ? data[0] : null;

            foreach (IDispatchableCommand command in commands.ToArray())
            {
                IDispatchableCommandWithDependency withDependency = command as IDispatchableCommandWithDependency;

                if (withDependency != null)
                    withDependency.Inject(dependency);

                command.Execute();
            }
        }

        readonly Dictionary<object, List<IDispatchableCommand>> _commands = new Dictionary<object, List<IDispatchableCommand>>();
    }
}
