/*
 * Command that hands the flags of a FlagListMessage to the injected ProgressTimer. Inject must run
 * before Execute and must be given a FlagListMessage, because a dependency of any other type is
 * stored as null.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class ApplyPayloadCommand3 : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    private FlagListMessage message;

    public ApplyPayloadCommand3()
    {
    }

    [Inject]
    internal ProgressTimer CommandDispatcher
    {
        private get;
        set;
    }

    public IDispatchableCommand Inject(object dependency)
    {
        this.message = dependency as FlagListMessage;
        return this;
    }

    public void Execute()
    {
        this.CommandDispatcher.ProcessFlags(this.message.GetFlags());
    }
}
