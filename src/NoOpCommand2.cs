/*
 * A dispatchable command whose Inject returns the same instance without storing the dependency,
 * and whose Execute performs no action.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

sealed class NoOpCommand2 : IDispatchableCommandWithDependency
{
	[Inject]
	public ShotResolver Session { private get; set; }

	[Inject]
	public WeaponTargetMap Profile { private get; set; }

	[Inject]
	public ICommandFactory CommandFactory { private get; set; }

	public IDispatchableCommand Inject(object dependency)
	{
		return this;
	}

	public void Execute()
	{
	}
}
