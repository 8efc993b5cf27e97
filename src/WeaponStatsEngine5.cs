/*
 * Applies loaded weapon stats to each ComponentNode5 the ECS adds. It converts the item descriptor
 * into an item key, looks up the stats for that key, and writes three of their values into the
 * node's components. Removing a node does nothing.
 */
using System;
using Svelto.ECS;
using Svelto.ECS.Internal;

internal sealed class WeaponStatsEngine5 : WeaponStatsLoader, INodesEngine, INodeEngine, Svelto.ECS.IEngine
{
	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(ComponentNode5)
		};
	}

	public void Add(INode node)
	{
		ComponentNode5 weaponNode = node as ComponentNode5;
		WeaponStatsData weaponStatsData = this.weaponStats[ItemKeys.ToItemKey(weaponNode.itemHolder.itemDescriptor)];
		this.ApplyStats(weaponNode, weaponStatsData);
	}

	public void Remove(INode node)
	{
	}

	private void ApplyStats(ComponentNode5 weaponNode, WeaponStatsData weaponStatsData)
	{
		weaponNode.floatSetting.SetSettingValue(weaponStatsData.cooldownBetweenShots);
		weaponNode.healthData.SetValue(weaponStatsData.manaCost);
		weaponNode.audioData.SetValue(weaponStatsData.moduleRange);
	}
}
