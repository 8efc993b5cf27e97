/*
 * Sets the shield lifetime on each ConfigurableNode as it is added, always taking the value from
 * the medium shield module's weapon stats. Removal does nothing.
 */
#region Using Directives

using System;
using Svelto.ECS;
using Svelto.ECS.Internal;

#endregion

sealed class ShieldModuleEngine : WeaponStatsLoader, INodesEngine, INodeEngine, IEngine
{
    public Type[] AcceptedNodes()
    {
        return new[] {
            typeof(ConfigurableNode)
        };
    }

    public void Add(INode node)
    {
        // AcceptedNodes lists only ConfigurableNode, so the engine expects every node added here
        // to be of that type.
        ConfigurableNode configurableNode = node as ConfigurableNode;
        var stats = weaponStats[ItemKeys.ToItemKey(ItemCategory.ShieldModule, ItemSize.Medium)];
        ApplyShieldLifetime(configurableNode, stats);
    }

    public void Remove(INode node)
    {
    }

    void ApplyShieldLifetime(ConfigurableNode node, WeaponStatsData stats)
    {
        node.adkData.SetFloat(stats.shieldLifetime);
    }
}
