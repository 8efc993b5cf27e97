/*
 * Fills each added StatusNode's damage profile from loaded weapon stats. Add looks up the stats by
 * the item key of the node's Pivot item descriptor. It passes damageRadius to both the over-time
 * maximum setter and the maximum radius setter. The plasma starting radius scale goes to the time
 * ratio, and the plasma time to full damage goes to its own setter. Remove does nothing.
 */
using System;
using Svelto.ECS;
using Svelto.ECS.Internal;

internal sealed class WeaponStatsEngine : WeaponStatsLoader, INodesEngine, INodeEngine, IEngine
{
	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(StatusNode)
		};
	}

	public void Add(INode node)
	{
		StatusNode statusNode = node as StatusNode;
		WeaponStatsData statsData = base.weaponStats[ItemKeys.ToItemKey(statusNode.Pivot.itemDescriptor)];
		this.SetupInfiniteStats(statusNode, statsData);
	}

	public void Remove(INode node)
	{
	}

	private void SetupInfiniteStats(StatusNode node, WeaponStatsData statsData)
	{
		DamageProfile infiniteStats = node.Pose;
		this.SetupInfiniteStats(infiniteStats, statsData);
	}

	private void SetupInfiniteStats(DamageProfile profile, WeaponStatsData statsData)
	{
		profile.infiniteDamageOverTimeMaX(statsData.damageRadius);
		profile.infiniteDamageMaxRadius(statsData.damageRadius);
		profile.InfiniteDamageTimeRatio(statsData.plasmaStartingRadiusScale);
		profile.infiniteDamageTimeToFullDamage(statsData.plasmaTimeToFullDamage);
	}
}
