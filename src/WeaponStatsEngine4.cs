using System;
using Svelto.ECS;
using Svelto.ECS.Internal;

/// <summary>
/// Applies countdown, stun time and stun radius from the loaded stats to each added cwb node.
/// </summary>
internal sealed class WeaponStatsEngine4 : WeaponStatsLoader, INodesEngine, INodeEngine, IEngine
{
	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(cwb)
		};
	}

	public void Add(INode nodes)
	{
		cwb node = nodes as cwb;
		// Throws when the item has no entry in weaponStats.
		WeaponStatsData stats = weaponStats[ItemKeys.ToItemKey(node.afop.itemDescriptor)];
		this.ApplyStats(node, stats);
	}

	public void Remove(INode nodes)
	{
	}

	private void ApplyStats(cwb node, WeaponStatsData stats)
	{
		node.afom.__n8f858a66622988eb39414740(stats.countdownTime);
		node.afon.__nec62ec2deeebd1221f1b7a6c(stats.stunTime);
		node.afoo.__n24f398f56f2448477a69963e(stats.stunRadius);
	}
}
