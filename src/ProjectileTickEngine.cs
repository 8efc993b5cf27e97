/*
 * Moves active projectile entities each physics tick in a straight line from a stored start point
 * at a stored velocity. A projectile expires when it passes its maximum range or time limit, or
 * when its lifetime flag is set. A locked projectile is retargeted once first: its start point is
 * shifted by the vector from its left position to the target's predicted position. Its node
 * fields, despite their names, hold the motion, timing, range and source components.
 */
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using Svelto.ECS;
using Svelto.DataStructures;
using Simulation.Hardware.Weapons;
using UnityEngine;

internal sealed class ProjectileTickEngine : IPhysicallyTickable, ITickableBase, IQueryableNodeEngine, IEngine
{
	private IEngineNodeDB nodesDatabase;

	[Inject]
	internal RigidbodyRegistry TargetProvider { get; private set; }

	public IEngineNodeDB nodesDB
	{
		set
		{
			nodesDatabase = value;
		}
	}

	public void PhysicsTick(float deltaSec)
	{
		FasterReadOnlyListCast<INode, EngineNode> nodes = GetNodesDB().QueryNodes<EngineNode>();
		for (int i = 0; i < nodes.Count; i++)
		{
			TickProjectile(nodes[i]);
		}
	}

	private void TickProjectile(EngineNode node)
	{
		Transform t = node.identity.Transform;
		ActivationStateComponent activation = node.target;
		// Inactive objects and projectiles not switched on are skipped, and their state is left
		// unchanged.
		if (t.gameObject.activeInHierarchy && activation.GetIsOn())
		{
			ProjectileMotion motion = node.color;
			IDualRange timing = node.speed;
			IRangeSetting range = node.cooldown;
			CubeInfoSource source = node.shield;
			// Distance is measured before any retarget shift, from the old start point.
			float distance = Vector3.Distance(motion.GetStartPosition(), t.position);
			if (activation.GetIsLocked())
			{
				// The launch time is stored in RangeMax and then reset to now, so elapsed restarts
				// at 0. For example, if a projectile was launched at 10 s and locked at 12.5 s,
				// the target is extrapolated 2.5 s ahead along its velocity.
				float sinceStart = Time.timeSinceLevelLoad - timing.GetRangeMax();
				timing.SetRangeMax(Time.timeSinceLevelLoad);
				activation.SetIsLocked(false);
				Vector3 targetPosition = TargetProvider.Get(TargetType.Player, source.GetMachineId()).position;
				targetPosition += TargetProvider.Get(TargetType.Player, source.GetMachineId()).velocity * sinceStart;
				Vector3 launchPosition = motion.GetLeftPosition();
				Vector3 offset = targetPosition - launchPosition;
				motion.SetStartPosition(motion.GetStartPosition() + offset);
			}
			float elapsed = Time.timeSinceLevelLoad - timing.GetRangeMax();
			// Expires beyond max range, when elapsed exceeds the time limit held in RangeMin, or
			// when the lifetime flag is set. Values exactly at a limit do not expire.
			if (distance > range.maxRange || elapsed > timing.GetRangeMin() || node.lifetime.IsExpired())
			{
				Expire(node);
				return;
			}
			UpdateOwnerPositions(elapsed, node);
			// The position is recomputed as start plus velocity times elapsed each tick, not added
			// to the previous position.
			t.position = ComputePosition(elapsed, motion.GetStartPosition(), motion.GetControlPosition());
		}
	}

	private void UpdateOwnerPositions(float elapsed, EngineNode node)
	{
		ProjectileMotion motion = node.color;
		IProjectileItemData owner = node.owner;
		float time = elapsed;
		owner.SetStartPosition(ComputePosition(time, motion.GetStartPosition(), motion.GetControlPosition()));
		// The end point is one fixed step ahead, giving the owner the segment covered during the
		// next physics tick.
		owner.SetEndPosition(ComputePosition(time + Time.fixedDeltaTime, motion.GetStartPosition(), motion.GetControlPosition()));
	}

	private Vector3 ComputePosition(float time, Vector3 start, Vector3 velocity)
	{
		Vector3 displacement = velocity * time;
		return start + displacement;
	}

	private void Expire(EngineNode node)
	{
		int data = node.ID;
		// Observers receive the node ID before the projectile is switched off, and then the
		// lifetime flag is cleared.
		node.target.GetStateChanged().Dispatch(ref data);
		node.target.SetIsOn(false);
		node.lifetime.SetExpired(false);
	}

	private IEngineNodeDB GetNodesDB()
	{
		return nodesDatabase;
	}
}
