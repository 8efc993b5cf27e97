/*
 * Command that takes a PositionSyncData through Inject, registers a player target from its code,
 * and then starts a rigidbody freeze with the same data.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class WeaponHitCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	private PositionSyncData syncData;

	[Inject]
	public RigidbodyFreezeEngine HitRegistry { private get; set; }

	[Inject]
	public TargetRegistryService WeaponTargeting { private get; set; }

	public WeaponHitCommand()
	{
	}

	public IDispatchableCommand Inject(object dependency)
	{
		// Other dependency types become null and make Execute throw.
		syncData = dependency as PositionSyncData;
		return this;
	}

	public void Execute()
	{
		// The second argument is the code doubled, so a code of 5 is registered with 10.
		WeaponTargeting.RegisterTarget(Simulation.Hardware.Weapons.TargetType.Player, syncData.Code, syncData.Code * 2);
		HitRegistry.StartRigidbodyFreeze(syncData);
	}
}
