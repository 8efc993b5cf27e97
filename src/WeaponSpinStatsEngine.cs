/*
 * ECS engine that accepts WeaponSpinNode3 nodes. When a node is added, it looks up weaponStats by
 * the node's item key and copies the spin-up, spin-down and initial cooldown times into the node's
 * spin stats component. Removing a node does nothing.
 */
using System;
using Simulation.Hardware.Weapons;
using Svelto.ECS;
using Svelto.ECS.Internal;

internal sealed class WeaponSpinStatsEngine : WeaponStatsLoader, INodesEngine, INodeEngine, IEngine
{
	public Type[] AcceptedNodes()
	{
		return new Type[] { typeof(WeaponSpinNode3) };
	}

	public void Add(INode node)
	{
		// The node is expected to be a WeaponSpinNode3, the only type AcceptedNodes lists.
		WeaponSpinNode3 spinNode = node as WeaponSpinNode3;
		WeaponStatsData stats = weaponStats[ItemKeys.ToItemKey(spinNode.SpinConfig.itemDescriptor)];
		ApplyStats(spinNode, stats);
	}

	public void Remove(INode node)
	{
	}

	private void ApplyStats(WeaponSpinNode3 node, WeaponStatsData stats)
	{
		CopySpinStats(node.SpinStats, stats);
	}

	private void CopySpinStats(IWeaponSpinStatsComponent component, WeaponStatsData stats)
	{
		component.spinUpTime = stats.spinUpTime;
		component.spinDownTime = stats.spinDownTime;
		component.spinInitialCooldown = stats.spinInitialCooldown;
	}
}
