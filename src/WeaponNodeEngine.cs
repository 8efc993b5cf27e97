/*
 * Initialises each ComponentNode as it is added, looking up its weapon stats by its descriptor's
 * item key. InitialiseComponent is given those stats but sets the component's source value to
 * 1000.
 */
using System;
using Svelto.ECS;
using Svelto.ECS.Internal;

internal sealed class WeaponNodeEngine : WeaponStatsLoader, INodesEngine
{
    public WeaponNodeEngine()
    {
    }

    public Type[] AcceptedNodes()
    {
        return new[] {typeof(ComponentNode)};
    }

    public void Add(INode node)
    {
        var componentNode = node as ComponentNode;
        var stats = weaponStats[ItemKeys.ToItemKey(componentNode.Config.itemDescriptor)];
        InitialiseComponent(componentNode, stats);
    }

    public void Remove(INode node)
    {
    }

    void InitialiseComponent(ComponentNode node, WeaponStatsData stats)
    {
        node.Component.SetSourceValue(1000);
    }
}
