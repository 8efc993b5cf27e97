/*
 * Command that takes a SlotCountRecord through Inject and then sets the score stat for that
 * record's slot to its count through the injected updater.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class UpdateScoreStatCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	private SlotCountRecord slotCount;

	[Inject]
	public ArenaBuildStateBase StatUpdater { get; set; }

	public UpdateScoreStatCommand()
	{
	}

	public IDispatchableCommand Inject(object dependency)
	{
		// The as-cast yields null for other types, and Execute would then throw.
		slotCount = dependency as SlotCountRecord;
		return this;
	}

	public void Execute()
	{
		StatUpdater.UpdateStat(slotCount.GetSlotIndex(), InGameStatId.Score, slotCount.GetCount(), 0u, true);
	}
}
