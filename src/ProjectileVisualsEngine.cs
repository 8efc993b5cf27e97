using System;
using System.Collections.Generic;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.Ticker.Legacy;
using UnityEngine;

/// <summary>
/// Stretches, spins, widens and fades beam projectiles each physics tick, and resets them once the
/// fade finishes.
/// </summary>
internal sealed class ProjectileVisualsEngine : Svelto.Ticker.Legacy.IPhysicallyTickable, INodesEngine, ITickableBase, INodeEngine, IEngine
{
    private Dictionary<int, EntityNode> projectiles;

    public ProjectileVisualsEngine()
    {
        this.projectiles = new Dictionary<int, EntityNode>();
        return;
    }

    public Type[] AcceptedNodes()
    {
        Type[] typeArray = new Type[1];
        typeArray[0] = typeof(EntityNode);
        return typeArray;
    }

    public void Add(INode node)
    {
        EntityNode entity;
        if (node is EntityNode)
        {
            entity = node as EntityNode;
            // Add throws on a duplicate id, so a node must be removed before the same id is added
            // again.
            this.projectiles.Add(entity.ID, entity);
            entity.camera.GetStateChanged().subscribers += new Action<ActivationStateComponent, int>(this.OnActivationChanged);
        }
        return;
    }

    public void PhysicsTick(float deltaTime)
    {
        Dictionary<int, EntityNode>.Enumerator enumerator = this.projectiles.GetEnumerator();
        while (enumerator.MoveNext())
        {
            EntityNode value = enumerator.Current.Value;
            if (value == null)
            {
                continue;
            }
            // Inactive projectiles are skipped, so a reset projectile stays frozen until it is
            // enabled again.
            if (!value.identity.Transform.gameObject.activeInHierarchy)
            {
                continue;
            }
            // The length scale is set before the material length so both use the same
            // origin-to-position distance in this tick.
            this.ScaleToTarget(value);
            this.UpdateMaterialLength(value);
            this.SpinBeam(value, deltaTime);
            this.WidenBeam(value, deltaTime);
            this.AdvanceDissipation(value, deltaTime);
        }
        return;
    }

    public void Remove(INode node)
    {
        EntityNode entity;
        if (node is EntityNode)
        {
            entity = node as EntityNode;
            this.projectiles.Remove(entity.ID);
            entity.camera.GetStateChanged().subscribers -= new Action<ActivationStateComponent, int>(this.OnActivationChanged);
        }
        return;
    }

    private void ScaleToTarget(EntityNode node)
    {
        float distance;
        ProjectileVisuals visuals = node.movement;
        ProjectileMotion motion = node.health;
        Transform projectileTransform = node.identity.Transform;
        Vector3 origin = motion.GetStartPosition();
        Vector3 position = projectileTransform.position;
        distance = Vector3.Distance(origin, position);
        Vector3 localScale = visuals.__nd09b27efa86c2b1da0adff7c().localScale;
        localScale.z = distance;
        visuals.__nd09b27efa86c2b1da0adff7c().localScale = localScale;
        return;
    }

    private void SpinBeam(EntityNode node, float deltaTime)
    {
        Transform transforms = node.movement.__nd09b27efa86c2b1da0adff7c();
        Quaternion quaternion = transforms.localRotation;
        Vector3 vector3 = quaternion.eulerAngles;
        vector3.z = vector3.z + node.movement.__nf9908f03d8e8b21d155eb263() * deltaTime;
        quaternion.eulerAngles = vector3;
        transforms.localRotation = quaternion;
        return;
    }

    private void WidenBeam(EntityNode node, float deltaTime)
    {
        ProjectileVisuals visuals = node.movement;
        Vector3 localScale = visuals.__nd09b27efa86c2b1da0adff7c().localScale;
        localScale.x = localScale.x + node.movement.__n674428e38c2346f7b0e81bde() * deltaTime;
        localScale.y = localScale.y + node.movement.__n674428e38c2346f7b0e81bde() * deltaTime;
        visuals.__nd09b27efa86c2b1da0adff7c().localScale = localScale;
        return;
    }

    private void UpdateMaterialLength(EntityNode node)
    {
        float distance;
        ProjectileVisuals visuals = node.movement;
        ProjectileMotion motion = node.health;
        Transform projectileTransform = node.identity.Transform;
        Vector3 origin = motion.GetStartPosition();
        Vector3 position = projectileTransform.position;
        distance = Vector3.Distance(origin, position);
        // Material length is distance times a factor, e.g. 10 units times 0.5 gives 5.
        visuals.__n329b46e932fb1249c4d8e308().SetFloat(StringLookup.Lookup(1458819843), distance * visuals.__n6412a72fab791d44a0e0bbbf());
        return;
    }

    private void AdvanceDissipation(EntityNode node, float deltaTime)
    {
        float elapsed;
        float distance;
        float step;
        ProjectileVisuals visuals = node.movement;
        // The fade starts only after the activation flag is set and the elapsed time passes a
        // delay. Once progress reaches 1, the next tick resets the projectile.
        elapsed = Time.timeSinceLevelLoad - node.network.GetRangeMax();
        if (!visuals.__na3f564b8ce2870dc5a9429fa())
        {
            return;
        }
        if (elapsed <= visuals.__n90a84027cce59727fb68a311())
        {
            return;
        }
        if (visuals.__n39141328c4dfecc961ce6848() >= 1f)
        {
            this.ResetProjectile(node);
            return;
        }
        ProjectileMotion motion = node.health;
        Transform projectileTransform = node.identity.Transform;
        Vector3 origin = motion.GetStartPosition();
        Vector3 position = projectileTransform.position;
        distance = Vector3.Distance(origin, position);
        // Progress per tick is speed times deltaTime divided by distance, so longer beams fade
        // more slowly; e.g. 2 × 0.02 / 4 gives 0.01. A distance of 0 would divide by zero.
        step = visuals.__naf8ba3f44c854d4c0c5ad0a7() * deltaTime / distance;
        visuals.__nda804b866172e0aa1e93b659(visuals.__n39141328c4dfecc961ce6848() + step);
        if (visuals.__n39141328c4dfecc961ce6848() > 1f)
        {
            visuals.__nda804b866172e0aa1e93b659(1f);
        }
        visuals.__n329b46e932fb1249c4d8e308().SetFloat(StringLookup.Lookup(1458819956), visuals.__n39141328c4dfecc961ce6848());
        return;
    }

    /// <summary>
    /// Throws if the id is not registered; the handler is removed in Remove to avoid that.
    /// </summary>
    private void OnActivationChanged(ActivationStateComponent component, int id)
    {
        this.StartDissipation(this.projectiles[id]);
        return;
    }

    /// <summary>
    /// Puts the node back to its starting look: hidden, child objects enabled, fade and length at
    /// 0, scale restored and spin cleared.
    /// </summary>
    private void ResetProjectile(EntityNode node)
    {
        node.movement.__n15dc60e21d08d1c2c89b8c77().Clear();
        node.identity.Transform.gameObject.SetActive(false);
        node.movement.__nc2cb07fedaf7484ac86ff2e9().SetActive(true);
        node.movement.__nf39413dd2f48bf903d8a2c42().SetActive(true);
        node.movement.__nda804b866172e0aa1e93b659(0f);
        node.movement.__n329b46e932fb1249c4d8e308().SetFloat(StringLookup.Lookup(1458819956), 0f);
        node.movement.__n329b46e932fb1249c4d8e308().SetFloat(StringLookup.Lookup(1458819843), 0f);
        node.movement.__nda804b866172e0aa1e93b659(0f);
        node.movement.__n4e9660f9a80953144e6ebda6(false);
        node.movement.__nd09b27efa86c2b1da0adff7c().localScale = node.movement.__n3e02df132525b0aa36dfbc57();
        Quaternion quaternion = node.movement.__nd09b27efa86c2b1da0adff7c().localRotation;
        Vector3 vector3 = quaternion.eulerAngles;
        vector3.z = 0f;
        quaternion.eulerAngles = vector3;
        node.movement.__nd09b27efa86c2b1da0adff7c().localRotation = quaternion;
        node.movement.__n15dc60e21d08d1c2c89b8c77().time = node.movement.__n0c9c950ef33b9d7cdbff5990();
        return;
    }

    private void StartDissipation(EntityNode node)
    {
        ProjectileVisuals visuals = node.movement;
        visuals.__nc2cb07fedaf7484ac86ff2e9().SetActive(false);
        visuals.__nf39413dd2f48bf903d8a2c42().SetActive(false);
        visuals.__n4e9660f9a80953144e6ebda6(true);
        visuals.__n15dc60e21d08d1c2c89b8c77().time = visuals.__n0c9c950ef33b9d7cdbff5990() * visuals.__nca5f8f27f97c2a98ed90975f();
        return;
    }
}
