/*
 * Dispatchable command whose Inject ignores its argument and returns the same instance, and whose
 * Execute does no work.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class NoOpCommand : Svelto.Command.Dispatcher.IDispatchableCommandWithDependency
{
	[Inject]
	public TargetLockTracker InputProvider { private get; set; }
	
	[Inject]
	public TargetRegistryService InputEvents { private get; set; }
	
	[Inject]
	public TargetIdIndex InputMap { private get; set; }
	
	[Inject]
	public PoolRegistry InputState { private get; set; }
	
	public Svelto.Command.Dispatcher.IDispatchableCommand Inject(object d)
	{
		return this;
	}
	
	public void Execute()
	{
	}
}
