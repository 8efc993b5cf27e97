/*
 * ECS engine for ClanViewContext nodes that fires a projectile each time a node's spawn point
 * reports a position change. Add subscribes the handler, stores the node by ID and preallocates
 * the enemy or friendly projectile prefab. Remove drops the subscription and the stored node.
 */
using System;
using Svelto.ECS;
using Svelto.ECS.Internal;
using UnityEngine;
using Svelto.IoC;
using System.Collections.Generic;

internal sealed class ViewEngine : INodesEngine
{
    ProjectileSpawner2 positionSolver;
    EnergyChannel energyChannel;

    readonly Dictionary<int, ClanViewContext> nodes = new Dictionary<int, ClanViewContext>();

    public ViewEngine(EnergyChannel channel)
    {
        energyChannel = channel;
    }

    [Inject]
    internal ProjectileSpawner2 PositionSolver
    {
        get
        {
            return positionSolver;
        }
        private set
        {
            positionSolver = value;
        }
    }

    Type[] INodesEngine.AcceptedNodes(){ return new[] { typeof(ClanViewContext) }; }

    public void Add(INode node)
    {
        ClanViewContext canonNode = node as ClanViewContext;

        canonNode.Spawn.PositionChanged().subscribers += ReactOnLOSRefresh;
        // A second node with the same ID throws, because Dictionary.Add rejects duplicate keys.
        nodes.Add(canonNode.ID, canonNode);
        PositionSolver.PreallocateProjectiles(canonNode.AiControl.IsEnemy() ? canonNode.Fuel.GetEnemyProjectilePrefab() : canonNode.Fuel.GetFriendlyProjectilePrefab(), canonNode.Physics.itemDescriptor.itemCategory);
    }

    public void Remove(INode node)
    {
        ClanViewContext canonNode = node as ClanViewContext;

        canonNode.Spawn.PositionChanged().subscribers -= ReactOnLOSRefresh;
        nodes.Remove(canonNode.ID);
    }

    /// <summary>
    /// The event's hardwareID is the key into the stored nodes; unknown IDs are ignored.
    /// </summary>
    void ReactOnLOSRefresh(FireSource source, int hardwareID)
    {
        ClanViewContext canonNode;
        if (nodes.TryGetValue(hardwareID, out canonNode))
        {
            Vector3 hardPointPosition = WeaponAimUtility.GetTransformPosition(canonNode.Lights);

            Vector3 canonForward = canonNode.Camera.GetMountTransform()
                .forward;

            // Spawns from the hardpoint position along the mount's forward vector, then passes the
            // ID to the owner's four int dispatchers in order.
            PositionSolver.SpawnProjectile(canonNode, ref hardPointPosition, ref canonForward);
            canonNode.Owner.GetFirstIntDispatcher().Dispatch(ref hardwareID);
            canonNode.Owner.GetSecondIntDispatcher().Dispatch(ref hardwareID);
            canonNode.Owner.GetThirdIntDispatcher().Dispatch(ref hardwareID);
            canonNode.Owner.GetFourthIntDispatcher().Dispatch(ref hardwareID);
            // Only the local player's shots send the HUD value as an energy cost on the channel.
            if (canonNode.AiControl.IsLocalPlayer())
            {
                float energyCost = canonNode.Hud.GetValue();
                energyChannel.Dispatch(ref energyCost);
            }
        }
    }
}
