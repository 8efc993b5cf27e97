/*
 * Animates beam projectiles on each physics tick and runs their fade-out. Add stores each node by
 * ID and subscribes to its activation changes, and any activation change starts dissipation.
 * PhysicsTick stretches, spins and widens the beam of each active node and advances its
 * dissipation, until a reset deactivates the projectile. Remove undoes Add. On each node, movement
 * holds the visuals, health holds the start position and identity holds the transform.
 */
using System;
using System.Collections.Generic;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.Ticker.Legacy;
using UnityEngine;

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

    /// <summary>
    /// Dictionary.Add throws when a node with the same ID is already registered, so an ID must be
    /// removed before it is added again.
    /// </summary>
    public void Add(INode node)
    {
        EntityNode entity;
        if (node is EntityNode)
        {
            entity = node as EntityNode;
            this.projectiles.Add(entity.ID, entity);
            entity.camera.GetStateChanged().subscribers += new Action<ActivationStateComponent, int>(this.OnActivationChanged);
        }
        return;
    }

    /// <summary>
    /// Null nodes and nodes whose object is inactive in the hierarchy are skipped, so a projectile
    /// reset by AdvanceDissipation is left alone until it is active again.
    /// </summary>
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
            if (!value.identity.Transform.gameObject.activeInHierarchy)
            {
                continue;
            }
            this.ScaleToTarget(value);
            this.UpdateMaterialLength(value);
            this.SpinBeam(value, deltaTime);
            this.WidenBeam(value, deltaTime);
            this.AdvanceDissipation(value, deltaTime);
        }
        return;
    }

    /// <summary>
    /// A new delegate over the same method and instance compares equal, so this removes the
    /// subscription made in Add.
    /// </summary>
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

    /// <summary>
    /// Stretches the beam along its local z to the straight-line distance from the launch point. A
    /// projectile 12 units from its start gets a z scale of 12.
    /// </summary>
    private void ScaleToTarget(EntityNode node)
    {
        float distance;
        ProjectileVisuals visuals = node.movement;
        ProjectileMotion motion = node.health;
        Transform projectileTransform = node.identity.Transform;
        Vector3 origin = motion.GetStartPosition();
        Vector3 position = projectileTransform.position;
        distance = Vector3.Distance(origin, position);
        Vector3 localScale = visuals.GetBeamTransform().localScale;
        localScale.z = distance;
        visuals.GetBeamTransform().localScale = localScale;
        return;
    }

    /// <summary>
    /// Adds spin speed times frame time to the z angle. For example, 180 degrees per second over
    /// 0.02 s adds 3 degrees; ResetProjectile sets the angle back to 0.
    /// </summary>
    private void SpinBeam(EntityNode node, float deltaTime)
    {
        Transform transforms = node.movement.GetBeamTransform();
        Quaternion quaternion = transforms.localRotation;
        Vector3 vector3 = quaternion.eulerAngles;
        vector3.z = vector3.z + node.movement.GetSpinSpeed() * deltaTime;
        quaternion.eulerAngles = vector3;
        transforms.localRotation = quaternion;
        return;
    }

    /// <summary>
    /// Grows the x and y scale by the same amount on each tick with no upper bound. Only
    /// ResetProjectile restores the scale.
    /// </summary>
    private void WidenBeam(EntityNode node, float deltaTime)
    {
        ProjectileVisuals visuals = node.movement;
        Vector3 localScale = visuals.GetBeamTransform().localScale;
        localScale.x = localScale.x + node.movement.GetWidenSpeed() * deltaTime;
        localScale.y = localScale.y + node.movement.GetWidenSpeed() * deltaTime;
        visuals.GetBeamTransform().localScale = localScale;
        return;
    }

    /// <summary>
    /// Feeds distance times the length factor to a material float, so the material tracks the beam
    /// length. A distance of 10 and a factor of 0.5 give 5.
    /// </summary>
    private void UpdateMaterialLength(EntityNode node)
    {
        float distance;
        ProjectileVisuals visuals = node.movement;
        ProjectileMotion motion = node.health;
        Transform projectileTransform = node.identity.Transform;
        Vector3 origin = motion.GetStartPosition();
        Vector3 position = projectileTransform.position;
        distance = Vector3.Distance(origin, position);
        visuals.GetBeamMaterial().SetFloat(StringLookup.Lookup(1458819843), distance * visuals.GetMaterialLengthFactor());
        return;
    }

    /// <summary>
    /// Proceeds only while dissipating and after the delay, which is measured against a time stored
    /// on the node. The step is divided by the beam length, so longer beams fade more slowly: speed
    /// 10, a 0.02 s frame and a distance of 20 give 0.01 per tick.
    /// </summary>
    private void AdvanceDissipation(EntityNode node, float deltaTime)
    {
        float elapsed;
        float distance;
        float step;
        ProjectileVisuals visuals = node.movement;
        elapsed = Time.timeSinceLevelLoad - node.network.GetRangeMax();
        if (!visuals.IsDissipating())
        {
            return;
        }
        if (elapsed <= visuals.GetDissipationDelay())
        {
            return;
        }
        // The reset happens on the tick after progress reaches 1, so the full value is shown for
        // one tick first.
        if (visuals.GetDissipationProgress() >= 1f)
        {
            this.ResetProjectile(node);
            return;
        }
        ProjectileMotion motion = node.health;
        Transform projectileTransform = node.identity.Transform;
        Vector3 origin = motion.GetStartPosition();
        Vector3 position = projectileTransform.position;
        distance = Vector3.Distance(origin, position);
        step = visuals.GetDissipationSpeed() * deltaTime / distance;
        visuals.SetDissipationProgress(visuals.GetDissipationProgress() + step);
        // The clamp keeps the material value at no more than 1. This also caps the infinite step
        // that a positive step over a zero distance would produce.
        if (visuals.GetDissipationProgress() > 1f)
        {
            visuals.SetDissipationProgress(1f);
        }
        visuals.GetBeamMaterial().SetFloat(StringLookup.Lookup(1458819956), visuals.GetDissipationProgress());
        return;
    }

    /// <summary>
    /// Any activation change of a registered node starts dissipation. An id that is not in the
    /// dictionary throws KeyNotFoundException.
    /// </summary>
    private void OnActivationChanged(ActivationStateComponent component, int id)
    {
        this.StartDissipation(this.projectiles[id]);
        return;
    }

    /// <summary>
    /// Returns the projectile to its look before firing. It clears the trail, hides the object,
    /// shows again the two parts that StartDissipation hid, zeroes both material values and the
    /// progress, and restores the scale, the spin angle and the trail time.
    /// </summary>
    private void ResetProjectile(EntityNode node)
    {
        node.movement.GetTrail().Clear();
        node.identity.Transform.gameObject.SetActive(false);
        node.movement.GetFirstHiddenPart().SetActive(true);
        node.movement.GetSecondHiddenPart().SetActive(true);
        node.movement.SetDissipationProgress(0f);
        node.movement.GetBeamMaterial().SetFloat(StringLookup.Lookup(1458819956), 0f);
        node.movement.GetBeamMaterial().SetFloat(StringLookup.Lookup(1458819843), 0f);
        node.movement.SetDissipationProgress(0f);
        node.movement.SetDissipating(false);
        node.movement.GetBeamTransform().localScale = node.movement.GetResetScale();
        Quaternion quaternion = node.movement.GetBeamTransform().localRotation;
        Vector3 vector3 = quaternion.eulerAngles;
        vector3.z = 0f;
        quaternion.eulerAngles = vector3;
        node.movement.GetBeamTransform().localRotation = quaternion;
        node.movement.GetTrail().time = node.movement.GetTrailTime();
        return;
    }

    /// <summary>
    /// Hides two parts and scales the trail time by the factor; for example, a trail time of 0.5
    /// with a factor of 0.4 gives 0.2. AdvanceDissipation picks the node up on later ticks once the
    /// delay has passed.
    /// </summary>
    private void StartDissipation(EntityNode node)
    {
        ProjectileVisuals visuals = node.movement;
        visuals.GetFirstHiddenPart().SetActive(false);
        visuals.GetSecondHiddenPart().SetActive(false);
        visuals.SetDissipating(true);
        visuals.GetTrail().time = visuals.GetTrailTime() * visuals.GetDissipatingTrailFactor();
        return;
    }
}
