/*
 * Takes a slot index through Inject; Execute then notifies the listener and raises an id change
 * for that slot.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class RefreshSlotCommand : IInjectableCommand<int>, ICommand
{
	[Inject]
	internal IInventoryProvider Target { private get; set; }

	[Inject]
	internal WeaponEventBridge Inventory { private get; set; }

	public ICommand Inject(int obj)
	{
		_slot = obj;
		return this;
	}

	public void Execute()
	{
		// Target must implement INotificationListener; otherwise the as cast yields null and the
		// call throws.
		INotificationListener listener = Target as INotificationListener;
		listener.NotifyHealth(_slot);
		Inventory.RaiseIdChanged(_slot);
	}

	private int _slot;
}
