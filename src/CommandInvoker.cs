/// <summary>
/// Builds a LoginCommand through the injected command factory and runs it at once.
/// </summary>
internal sealed class CommandInvoker
{
    [Svelto.IoC.InjectAttribute]
    private Svelto.Command.ICommandFactory commandFactory { get; set; }

    public void ExecuteCommand()
    {
        commandFactory.Build<LoginCommand>().Execute();
    }
}
