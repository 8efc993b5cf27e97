/*
 * Keeps shield nodes by ID and reacts when a node's spawn source fires. Add subscribes OnFired to
 * the node's PositionChanged event and stores the node, and Remove undoes both. On a fire event,
 * OnFired spawns a projectile between the node's light position and the source position. It then
 * passes the node ID through four owner dispatchers and, for the local player only, sends an
 * energy value on the channel.
 */
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class CollisionEngine : INodesEngine, INodeEngine, IEngine
{
    [Inject]
    internal ProjectileSpawner2 CollisionSolver { get; private set; }

    public Type[] AcceptedNodes()
    {
        return new Type[]
        {
            typeof(ShieldNode)
        };
    }

    public void Add(INode node)
    {
        ShieldNode shield = node as ShieldNode;
        shield.Spawn.PositionChanged().subscribers += new Action<FireSource, int>(OnFired);
        shields.Add(shield.ID, shield);
    }

    public void Remove(INode node)
    {
        ShieldNode shield = node as ShieldNode;
        // A new delegate over the same method and target still matches the one added in Add, so
        // this unsubscribes it.
        shield.Spawn.PositionChanged().subscribers -= new Action<FireSource, int>(OnFired);
        shields.Remove(shield.ID);
    }

    public CollisionEngine(EnergyChannel channel)
    {
        this.energyChannel = channel;
    }

    private void OnFired(FireSource source, int nodeId)
    {
        ShieldNode shield;
        // Events for IDs that are no longer stored are ignored.
        if (this.shields.TryGetValue(nodeId, out shield))
        {
            Vector3 vector = WeaponAimUtility.GetTransformPosition(shield.Lights);
            Vector3 vector2 = source.GetPosition();
            this.CollisionSolver.SpawnProjectile(shield, ref vector, ref vector2);
            shield.Owner.GetFirstIntDispatcher().Dispatch(ref nodeId);
            shield.Owner.GetSecondIntDispatcher().Dispatch(ref nodeId);
            shield.Owner.GetThirdIntDispatcher().Dispatch(ref nodeId);
            shield.Owner.GetFourthIntDispatcher().Dispatch(ref nodeId);
            if (shield.AiControl.IsLocalPlayer())
            {
                float num = shield.Hud.GetValue();
                if (shield.Input.GetItemCategory() == ItemCategory.Chaingun)
                {
                    // For a chaingun the channel gets zero instead of the HUD value.
                    num = 0f;
                }
                this.energyChannel.Dispatch(ref num);
            }
        }
    }

    private Dictionary<int, ShieldNode> shields = new Dictionary<int, ShieldNode>();

    private EnergyChannel energyChannel;
}
