/*
 * A command that takes a CompactRecord through Inject and, when executed, passes it by reference
 * to the injected AnswerObservable.
 */
using System.Diagnostics;
using Svelto.Command.Dispatcher;

class DispatchCommand : IDispatchableCommandWithDependency
{
    [Svelto.IoC.Inject]
    internal AnswerObservable Dispatcher
    {
        private get
        {
            return _msgDispatcher;
        }
        set
        {
            _msgDispatcher = value;
        }
    }
    
	public IDispatchableCommand Inject(object dependency)
	{
		// A dependency of any other type leaves the command null through the as cast. Returning
		// this lets Inject be chained straight into Execute.
		_command = dependency as CompactRecord;
		return this;
	}

	public void Execute()
	{
		Dispatcher.Dispatch(ref _command);
	}

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    AnswerObservable _msgDispatcher;
    CompactRecord _command;
}
