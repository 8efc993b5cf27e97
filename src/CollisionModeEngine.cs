/*
 * Switches the local player's Rigidbody between discrete and continuous collision detection, based
 * on how far it moves in one physics step. Add keeps only the ReferenceNode whose model is the
 * local player, and Remove clears it. PhysicsTick runs the check only while such a node is held.
 */
using Svelto.ECS;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class CollisionModeEngine : SingleNodeEngine<ReferenceNode>, IPhysicallyTickable, IQueryableNodeEngine, ITickableBase, IEngine
{
    public IEngineNodeDB GetNodeDb()
    {
        return this.nodesDb;
    }

    public void PhysicsTick(float time)
    {
        if (this.node != null)
        {
            this.UpdateCollisionMode(time);
        }
    }

    private void UpdateCollisionMode(float time)
    {
        Rigidbody rb = this.node.movement.rb;
        if (rb != null)
        {
            float magnitude = rb.velocity.magnitude;
            // d is the distance covered in this step. Example: 60 m/s with a 0.02 s step gives
            // 1.2, which is over 1, so Continuous is chosen; 30 m/s gives 0.6, so Discrete is
            // chosen.
            float d = magnitude * time;
            if (d > 1f)
            {
                // The mode is assigned only when it differs, so an unchanged state causes no
                // write.
                if (rb.collisionDetectionMode != CollisionDetectionMode.Continuous)
                {
                    rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
                }
            }
            else if (rb.collisionDetectionMode != CollisionDetectionMode.Discrete)
            {
                rb.collisionDetectionMode = CollisionDetectionMode.Discrete;
            }
        }
    }

    protected override void Add(ReferenceNode referenceNode)
    {
        if (referenceNode.modelRef.IsLocalPlayer())
        {
            this.node = referenceNode;
        }
    }

    protected override void Remove(ReferenceNode referenceNode)
    {
        // Compares references, so removing any other node leaves the held node in place.
        if (this.node == referenceNode)
        {
            this.node = null;
        }
    }

    public IEngineNodeDB nodesDB
    {
        set
        {
            this.nodesDb = value;
        }
    }

    private IEngineNodeDB nodesDb;

    private ReferenceNode node;
}
