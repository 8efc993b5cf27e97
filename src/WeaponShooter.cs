/*
 * Handles a shot from a non-local player against one segment of a target. It returns early unless
 * the target is registered and visible and the shooter is not local. Otherwise it places the shot
 * at the segment's world position and dispatches a SpawnDescriptor through ShotEvents. When
 * applyForce is set, it also pushes the target body against the shot direction. Any exception
 * during placement or dispatch is logged rather than rethrown.
 */
using System;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using UnityEngine;

internal sealed class WeaponShooter
{
	[Inject]
	internal TargetIdIndex Visibility { private get; set; }

	[Inject]
	internal TargetLockTracker TargetStatus { private get; set; }

	[Inject]
	internal RigidbodyRegistry TargetBodies { private get; set; }

	[Inject]
	internal TargetRegistryService TargetRegistry { private get; set; }

	[Inject]
	internal ClanSeasonObservable ShotEvents { private get; set; }

	public void Fire(TargetType targetType, CubeSegment segment, bool applyForce, ItemDescriptor item, int shooterId, Vector3 offset, Vector3 direction, int shotIndex)
	{
		if (!TargetRegistry.IsRegistered(targetType, segment.machineId))
		{
			return;
		}
		int shooterMachineId = TargetRegistry.GetTargetId(TargetType.Player, shooterId);
		bool isLocalShooter = TargetStatus.IsLocalTarget(TargetType.Player, shooterMachineId);
		int targetMachineId = TargetRegistry.GetTargetId(targetType, segment.machineId);
		bool isHidden = !Visibility.HasTarget(targetType, targetMachineId);
		// Local shooters return here, so isLocalShooter is always false in the descriptor below.
		if (isLocalShooter || isHidden)
		{
			return;
		}
		try
		{
			Rigidbody body = TargetBodies.Get(targetType, targetMachineId);
			// The grid cell is converted to a body-space offset, rotated by the body's rotation
			// and added to the body's position, and then offset is added in world space.
			Vector3 position = body.position + body.rotation * TargetGridMath.ToWorldPosition(segment.gridPosition, targetType) + offset;
			Quaternion rotation = Quaternion.LookRotation(direction);
			bool isEnemy = !TargetStatus.IsSameGroupAsLocal(TargetType.Player, shooterMachineId);
			SpawnDescriptor descriptor = new SpawnDescriptor(targetType, item, isEnemy, true, false, position, rotation, direction, applyForce, isLocalShooter, !isEnemy, body, shotIndex, true, false);
			ShotEvents.Dispatch(ref descriptor);
			if (applyForce)
			{
				// The force opposes direction and its magnitude equals the length of direction, so
				// a unit direction gives a push of magnitude 1.
				ApplyForce(body, -direction, position);
			}
		}
		catch (Exception exception)
		{
			Utility.Console.LogException(exception);
		}
	}

	private void ApplyForce(Rigidbody body, Vector3 force, Vector3 position)
	{
		ApplyForceCommand command = new ApplyForceCommand(body, force, force.magnitude, position);
		command.Execute();
	}
}
