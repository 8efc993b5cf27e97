/*
 * Engine that, when a SceneNode is added, looks up weapon stats by the item key of the node's item
 * descriptor and copies the aeroflak values into the node's input stats block and buff stats.
 * Removing a node does nothing.
 */
using System;
using AssemblyCSharp;
using Svelto.ECS;
using Svelto.ECS.Internal;

internal sealed class AeroflakDamageEngine : WeaponStatsLoader, INodesEngine, INodeEngine, IEngine
{
	public AeroflakDamageEngine() {}

	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(SceneNode)
		};
	}

	public void Add(INode node)
	{
		// The as cast yields null for any other node type, and the next line would then
		// dereference it.
		SceneNode sceneNode = node as SceneNode;
		WeaponStatsData weaponStatsData = this.weaponStats[ItemKeys.ToItemKey(sceneNode.ItemHolder.itemDescriptor)];
		this.ApplyNodeStats(sceneNode, weaponStatsData);
	}

	private void ApplyNodeStats(SceneNode node, WeaponStatsData stats)
	{
		IStatsBlock statsBlock = node.Input;
		WeaponBuffStats buffStats = node.Stats;
		this.ApplyWeaponStats(statsBlock, buffStats, stats);
	}

	private void ApplyWeaponStats(IStatsBlock statsBlock, WeaponBuffStats buffStats, WeaponStatsData wsd)
	{
		// The four aeroflak values go into the level, strength, agility and endurance slots, in
		// that order.
		statsBlock.SetLevel(wsd.aeroflakProximityDamage);
		statsBlock.SetStrength(wsd.aeroflakDamageRadius);
		statsBlock.SetAgility(wsd.aeroflakExplosionRadius);
		statsBlock.SetEndurance(wsd.aeroflakGroundClearance);
		buffStats.buffMaxStacks = wsd.aeroflakBuffMaxStacks;
		buffStats.buffDamagePerStack = wsd.aeroflakBuffDamagePerStack;
		buffStats.buffStackExpireTime = wsd.aeroflakBuffTimeToExpire;
	}

	public void Remove(INode node) {}
}
