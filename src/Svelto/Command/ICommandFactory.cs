namespace Svelto.Command
{
    /// <summary>
    /// Builds a new command, with its dependencies injected, ready to Execute.
    /// </summary>
    public interface ICommandFactory
    {
        TCommand Build<TCommand>() where TCommand : ICommand;
    }
}
