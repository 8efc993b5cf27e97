using System;
using Svelto.ECS;
using Svelto.ECS.Internal;

/// <summary>
/// Applies countdown, stun time and stun radius from the loaded stats to each added EmpModuleNode node.
/// </summary>
internal sealed class WeaponStatsEngine4 : WeaponStatsLoader, INodesEngine, INodeEngine, IEngine
{
	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(EmpModuleNode)
		};
	}

	public void Add(INode nodes)
	{
		EmpModuleNode node = nodes as EmpModuleNode;
		// Throws when the item has no entry in weaponStats.
		WeaponStatsData stats = weaponStats[ItemKeys.ToItemKey(node.itemHolder.itemDescriptor)];
		this.ApplyStats(node, stats);
	}

	public void Remove(INode nodes)
	{
	}

	private void ApplyStats(EmpModuleNode node, WeaponStatsData stats)
	{
		node.countdown.SetParam(stats.countdownTime);
		node.stunTime.SetPlayerHitTime(stats.stunTime);
		node.stunRadius.SetWarningRadius(stats.stunRadius);
	}
}
