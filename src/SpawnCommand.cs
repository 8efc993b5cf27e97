/*
 * Command that takes a record payload and, on Execute, raises events on the injected combat hub
 * for that record's index.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class SpawnCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	public SpawnCommand()
	{
	}

	[Inject]
	public CombatEventHub Spawner
	{
		private get
		{
			return this.spawner;
		}
		set
		{
			this.spawner = value;
		}
	}

	public IDispatchableCommand Inject(object payload)
	{
		this.record = (payload as CompactRecord);
		return this;
	}

	public void Execute()
	{
		this.Spawner.RaiseFloat(this.record.index, this.record.offset);
		// With an offset of 3 the loop calls RaiseD twice and then RaiseE once; an offset below 1
		// skips both.
		int num = (int)this.record.offset;
		for (int i = 1; i <= num; i++)
		{
			if (i == num)
			{
				this.Spawner.RaiseE(this.record.index);
			}
			else
			{
				this.Spawner.RaiseD(this.record.index);
			}
		}
	}

	private CombatEventHub spawner;

	private CompactRecord record;
}
