/*
 * Turns a shot payload into a spawn descriptor and dispatches it. Execute maps the shooting player
 * to a target id through the registry and checks that the id is in the target index. It then marks
 * the projectile by whether the shooter is outside the local player's group and aims it along the
 * shot direction.
 */
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;
using UnityEngine;

internal sealed class FireWeaponCommand2 : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	public FireWeaponCommand2()
	{
	}

	[Inject]
	public TargetLockTracker TargetChecker
	{
		private get
		{
			return this.targetChecker;
		}
		set
		{
			this.targetChecker = value;
		}
	}

	[Inject]
	public TargetIdIndex TargetIndex
	{
		private get
		{
			return this.targetIndex;
		}
		set
		{
			this.targetIndex = value;
		}
	}

	[Inject]
	public TargetRegistryService Weapons
	{
		private get
		{
			return this.weapons;
		}
		set
		{
			this.weapons = value;
		}
	}

	[Inject]
	public ClanSeasonObservable Dispatcher
	{
		private get
		{
			return this.dispatcher;
		}
		set
		{
			this.dispatcher = value;
		}
	}

	public IDispatchableCommand Inject(object payload)
	{
		this.shot = (payload as ShotData);
		return this;
	}

	public void Execute()
	{
		bool flag = this.Weapons.IsRegistered(TargetType.Player, this.shot.playerId);
		// A shot from a player missing from the registry, or whose target id is not indexed, is
		// dropped without dispatching anything.
		if (!flag)
		{
			return;
		}
		int num = this.Weapons.GetTargetId(TargetType.Player, this.shot.playerId);
		if (!this.TargetIndex.HasTarget(TargetType.Player, num))
		{
			return;
		}
		// True when the shooter is not in the local player's group; it becomes the descriptor's
		// third argument.
		bool flag2 = !this.TargetChecker.IsSameGroupAsLocal(TargetType.Player, num);
		Quaternion quaternion = Quaternion.LookRotation(this.shot.direction);
		SpawnDescriptor descriptor = new SpawnDescriptor(this.shot.targetType, this.shot.item, flag2, this.shot.isArmed, this.shot.isHoming, this.shot.position, quaternion, this.shot.direction, false, false, false, null, 0, true, true);
		this.Dispatcher.Dispatch(ref descriptor);
	}

	private TargetLockTracker targetChecker;

	private TargetIdIndex targetIndex;

	private TargetRegistryService weapons;

	private ClanSeasonObservable dispatcher;

	private ShotData shot;
}
