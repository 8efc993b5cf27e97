/*
 * Starts a cloak on a machine from either of two events and stamps the current time on a matching
 * session node. Machine nodes subscribe to their audio activation confirmation. Player nodes
 * subscribe to their position's enabled-changed event. Both handlers look up the machine through
 * the node database and call `ActivateCloak`. That method dispatches the machine ID through the
 * inventory and writes `Time.time` into the session node keyed by the item's category and size.
 * `nodesDB` must be set before any event fires, because every handler queries it.
 */
using System;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;

internal sealed class CloakModuleEngine : INodesEngine, IQueryableNodeEngine, INodeEngine, IEngine
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IEngineNodeDB nodesDb;

    public CloakModuleEngine()
    {
    }

    private IEngineNodeDB GetNodesDB()
    {
        return this.nodesDb;
    }

    public IEngineNodeDB nodesDB
    {
        set {
            this.nodesDb = value;
        }
    }

    public Type[] AcceptedNodes()
    {
        return new Type[]{typeof(MachineNode4), typeof(PlayerNode10)};
    }

    public void Add(INode node)
    {
        if (node is MachineNode4)
        {
            MachineNode4 machineNode = node as MachineNode4;
            // Confirmed activation arrives with a node ID, which `OnActivationConfirmed` resolves
            // back to this machine.
            machineNode.audio.activationConfirmed.subscribers += this.OnActivationConfirmed;
        }
        else if (node is PlayerNode10)
        {
            PlayerNode10 playerNode = node as PlayerNode10;
            playerNode.Position.EnabledChanged().subscribers += this.OnCloakEquipped;
        }
    }

    public void Remove(INode node)
    {
        if (node is MachineNode4)
        {
            MachineNode4 machineNode = node as MachineNode4;
            machineNode.audio.activationConfirmed.subscribers -= this.OnActivationConfirmed;
        }
    }

    private void OnCloakEquipped(CloakEquipEvent equipEvent, int playerId)
    {
        FasterReadOnlyListCast<INode, MachineNode4> machines = this.GetNodesDB().QueryNodes<MachineNode4>();
        for (int i = 0; i < machines.Count; i++)
        {
            MachineNode4 machine = machines[i];
            // Only the first machine that matches the player ID and holds a cloak module is
            // activated; `break` stops the search after it.
            if (machine.movement.GetMachineId() == playerId && machine.itemHolder.itemDescriptor.itemCategory == ItemCategory.CloakModule)
            {
                this.ActivateCloak(machine);
                break;
            }
        }
    }

    private void OnActivationConfirmed(IActivatable activatable, int nodeId)
    {
        MachineNode4 machine;
        // An ID with no `MachineNode4` is ignored.
        if (this.GetNodesDB().TryQueryNode<MachineNode4>(nodeId, out machine))
        {
            this.ActivateCloak(machine);
        }
    }

    private void ActivateCloak(MachineNode4 machine)
    {
        int machineId = machine.ID;
        machine.inventory.GetItemIdDispatcher().Dispatch(ref machineId);
        ItemDescriptor descriptor = machine.itemHolder.itemDescriptor;
        // The session node is found by a key derived from the held item's category and size, so
        // machines with the same kind of item share one node.
        int itemKey = ItemKeys.ToItemKey(descriptor.itemCategory, descriptor.itemSize);
        SessionNode sessionNode;
        // With no session node under that key, the ID is still dispatched but no time is recorded.
        if (this.GetNodesDB().TryQueryNode<SessionNode>(itemKey, out sessionNode))
        {
            sessionNode.sessionInfo.SetScalar(UnityEngine.Time.time);
        }
    }
}
