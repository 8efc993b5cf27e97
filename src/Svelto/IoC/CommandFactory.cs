using System;
using Svelto.Command;

namespace Svelto.IoC
{
    /// <summary>
    /// Builds a new command at each call and fills its [Inject] members from the container.
    /// </summary>
    public class CommandFactory : ICommandFactory
    {
        [Inject]
        public IContainer container { private get; set; }

        public TCommand Build<TCommand>() where TCommand : ICommand
        {
            TCommand command = (TCommand)Activator.CreateInstance(typeof(TCommand), true);

            if (container != null)
                container.Inject(command);

            return command;
        }
    }
}
