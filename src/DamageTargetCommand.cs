/*
 * Treats a dispatched count value as a player id. If that id is not in the local player's group,
 * it toggles a buff on for it. In every case it then re-dispatches the id through the injected
 * observable.
 */
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class DamageTargetCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	private CountData countData;

	[Inject]
	internal TargetLockTracker HitService { private get; set; }

	[Inject]
	internal AiTeamService TargetService { private get; set; }

	[Inject]
	internal WeaponEventBridge WeaponService { private get; set; }

	[Inject]
	internal IntObservable3 Dispatcher { private get; set; }

	public IDispatchableCommand Inject(object value)
	{
		// An argument that is not CountData leaves countData null.
		this.countData = (value as CountData);
		return this;
	}

	public void Execute()
	{
		int id = this.countData.count;
		if (!this.HitService.IsSameGroupAsLocal(TargetType.Player, id))
		{
			this.WeaponService.RaiseBuffToggled(id, true);
		}
		this.Dispatcher.Dispatch(ref id);
	}
}
