/*
 * Command that takes a record payload through Inject and, on Execute, calls RaiseE on the injected
 * combat hub with that record's index.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class DespawnCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	public DespawnCommand()
	{
	}

	[Inject]
	public CombatEventHub Despawner
	{
		private get
		{
			return this.despawner;
		}
		set
		{
			this.despawner = value;
		}
	}

	public IDispatchableCommand Inject(object payload)
	{
		// A payload of any other type becomes null here, and Execute then throws.
		this.record = (payload as CompactRecord);
		return this;
	}

	public void Execute()
	{
		this.Despawner.RaiseE(this.record.index);
	}

	private CombatEventHub despawner;

	private CompactRecord record;
}
