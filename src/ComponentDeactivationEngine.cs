/*
 * Hides weapon objects on state changes. When a WeaponNode2 is added, the engine subscribes
 * OnDeactivated to the weapon's state-changed event, and it unsubscribes when the node is removed.
 * The handler looks the node up by id in the node database and turns off its weapon GameObject. It
 * does not read the ActivationStateComponent it receives, so every notification hides the object.
 */
using UnityEngine;
using System.Diagnostics;
using Robocraft.GUI;
using Simulation;
using Svelto.ECS;
using Svelto.IoC;

internal sealed class ComponentDeactivationEngine : Svelto.ECS.SingleNodeEngine<WeaponNode2>, Svelto.ECS.IQueryableNodeEngine, Svelto.ECS.IEngine
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IEngineNodeDB nodesDatabase;

    public IEngineNodeDB GetNodeDatabase()
    {
        return nodesDatabase;
    }

    /// <summary>
    /// Set from outside the class. OnDeactivated queries through this database, so it must be
    /// assigned before any state change fires.
    /// </summary>
    public Svelto.ECS.IEngineNodeDB nodesDB
    { set { nodesDatabase = value; } }

    protected override void Add(WeaponNode2 node)
    {
        node.weaponData.GetStateChanged().subscribers += OnDeactivated;
    }

    protected override void Remove(WeaponNode2 node)
    {
        // Removes the same method group that Add attached, so a removed node stops calling into
        // this engine.
        node.weaponData.GetStateChanged().subscribers -= OnDeactivated;
    }

    private void OnDeactivated(ActivationStateComponent component, int nodeId)
    {
        WeaponNode2 node = GetNodeDatabase().QueryNode<WeaponNode2>(nodeId);

        // Skips SetActive when the object is already inactive in the hierarchy, for example
        // because a parent is off.
        if (node.weaponLink.Transform.gameObject.activeInHierarchy)
        {
            node.weaponLink.Transform.gameObject.SetActive(false);
        }
    }
}
