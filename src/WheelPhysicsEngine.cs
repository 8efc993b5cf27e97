/*
 * Drives wheeled-vehicle physics on each physics tick for every EntityNode4 in the node database.
 * For local-player or AI-driven nodes it first tracks how far the Rigidbody's centre of mass sits
 * from a force-point transform. Then, unless ammoData.disabled is set, it counts grounded wheels,
 * derives a slope friction scalar, blends sideways wheel friction with speed and applies the
 * pending forces. Every node's pending forces are zeroed at the end of each tick, used or not.
 * Steps pass state to each other through node components such as Stats, movementLimits and Ai.
 */
using Simulation;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class WheelPhysicsEngine : IPhysicallyTickable, IQueryableNodeEngine, ITickableBase, IEngine
{
    private CameraAlignmentTracker config;

    private IEngineNodeDB nodesDb;

    /// <summary>
    /// A single buffer for GetGroundHit, reused across all wheels and nodes.
    /// </summary>
    private WheelHit wheelHit = default(WheelHit);

    [Inject]
    internal CameraAlignmentTracker Config
    {
        private get
        {
            return this.config;
        }
        set
        {
            this.config = value;
        }
    }

    private IEngineNodeDB GetNodesDB()
    {
        return this.nodesDb;
    }

    public IEngineNodeDB nodesDB
    {
        set
        {
            this.nodesDb = value;
        }
    }

    public WheelPhysicsEngine()
    {
    }

    public void PhysicsTick(float time)
    {
        FasterReadOnlyListCast<INode, EntityNode4> nodesOfType = GetNodesDB().QueryNodes<EntityNode4>();
        for (int i = 0; i < nodesOfType.Count; i++)
        {
            EntityNode4 node = nodesOfType[i];
            // Other nodes skip all physics here but still have their pending forces cleared below.
            if (node.weaponConfig.IsLocalPlayer() || node.weaponConfig.IsAiDriven())
            {
                UpdateCenterOfMassData(node);
                // Disabled nodes keep centre-of-mass tracking but get no grounding, friction or
                // force updates.
                if (!node.ammoData.disabled)
                {
                    UpdateGroundedState(node);
                    UpdateCurrentFriction(node);
                    UpdatePhysics(node);
                }
            }
            // Because of this clearing, a queued force lasts one tick whether or not it was
            // applied.
            node.Skills.pendingForce = Vector3.zero;
            node.Skills.pendingVelocityChangeForce = Vector3.zero;
        }
    }

    private void UpdateCurrentFriction(EntityNode4 node)
    {
        float currentFrictionStiffness = node.Physics.stoppedFrictionStiffness;
        float motorTorque = 0f;
        // When the vehicle is stopped or turning, it keeps the stopped stiffness and zero motor
        // torque.
        if (!(node.Vision.stopped || node.Lifetime.turning))
        {
            // Example: maxSpeed 20 gives a reference speed of 7. At 3.5 m/s the ratio is 0.5, so
            // stopped stiffness 1 and moving stiffness 2 give 1.5. Speeds at or above 35% of
            // maxSpeed use the full moving value.
            float speedPerMaxSpeedRatio = node.movementData.rb.velocity.magnitude / (node.maxSpeedSettings.maxSpeed * 0.35f);
            speedPerMaxSpeedRatio = Mathf.Clamp01(speedPerMaxSpeedRatio);
            float frictionDifference = node.Physics.movingFrictionStiffness - node.Physics.stoppedFrictionStiffness;
            frictionDifference *= (speedPerMaxSpeedRatio);
            currentFrictionStiffness += frictionDifference;
            motorTorque = 0.000001f;
        }
        FasterList<WheelColliderData> wheels = node.Buffs.wheelColliders;
        for (int i = 0; i < wheels.Count; i++)
        {
            WheelCollider wheelCollider = wheels[i].wheelCollider;
            if (wheelCollider != null)
            {
                // WheelFrictionCurve is a struct, so it is copied, changed and assigned back.
                WheelFrictionCurve wheelFrictionCurve = wheelCollider.sidewaysFriction;
                wheelFrictionCurve.stiffness = currentFrictionStiffness;
                wheelCollider.sidewaysFriction = wheelFrictionCurve;
                wheelCollider.motorTorque = motorTorque;
            }
        }
    }

    private void UpdateCenterOfMassData(EntityNode4 node)
    {
        Vector3 worldCenterOfMass = node.movementData.rb.worldCenterOfMass;
        Vector3 originalWorldCenterOfMass = node.Ai.forcePointTransform.position;
        Vector3 axisDif = worldCenterOfMass - originalWorldCenterOfMass;
        // The force point is updated every tick, even when side and distance are left unchanged.
        SetForcePoint(node, axisDif);
        // Compares squared lengths. Example: a stored distance of 1 and a new offset of length 1.1
        // give 1.21 - 1 = 0.21, which is above 0.05, so side and distance are recomputed.
        float mag = axisDif.sqrMagnitude - node.centreOfMassDistance.distance * node.centreOfMassDistance.distance;
        if (Mathf.Abs(mag) > 0.05f)
        {
            UpdateMachineSideAndDistance(node, axisDif);
        }
    }

    private void UpdateGroundedState(EntityNode4 node)
    {
        FasterList<WheelColliderData> wheels = node.Buffs.wheelColliders;
        bool isGrounded = false;
        int groundedWheelCount = 0;
        for (int i = 0; i < wheels.Count; i++)
        {
            WheelCollider wheelCollider = wheels[i].wheelCollider;
            if (wheelCollider != null && wheelCollider.isGrounded)
            {
                isGrounded = true;
                groundedWheelCount++;
            }
        }
        GroundedState groundedInfo = node.Stats;
        groundedInfo.grounded = isGrounded;
        groundedInfo.groundedWheelCount = groundedWheelCount;
        // Must run after groundedWheelCount is written, because ApplySlopeFriction reads it.
        ApplySlopeFriction(node);
    }

    private void ApplySlopeFriction(EntityNode4 node)
    {
        FasterList<WheelColliderData> wheels = node.Buffs.wheelColliders;
        Vector3 averagedNormal = Vector3.zero;
        int groundedWheels = node.Stats.groundedWheelCount;

        for (int i = 0; i < wheels.Count; i++)
        {
            WheelCollider wheelCollider = wheels[i].wheelCollider;
            if (wheelCollider != null)
            {
                if (wheelCollider.GetGroundHit(out wheelHit))
                {
                    if (wheelHit.collider != null)
                    {
                        averagedNormal += wheelHit.normal;
                    }
                }
            }
        }
        // The sum of ground-hit normals is divided by the grounded count from UpdateGroundedState.
        averagedNormal /= groundedWheels;
        float slopeScalar = 1;
        SlopeSettings modelInfo = node.slopeSettings;
        float angle = Vector3.Angle(averagedNormal, Vector3.up);
        // Angles at or above angleWithMinFriction use minFrictionScalar, angles at or below
        // angleWithMaxFriction keep 1, and angles in between blend linearly. Example: limits of 20
        // and 40 degrees with minFrictionScalar 0.5 give a scalar of 0.75 at 30 degrees.
        if (angle >= node.slopeSettings.angleWithMinFriction)
        {
            slopeScalar = modelInfo.minFrictionScalar;
        }
        else if (angle > node.slopeSettings.angleWithMaxFriction)
        {
            float anglePercent =
                ((angle - modelInfo.angleWithMaxFriction)
                / (modelInfo.angleWithMinFriction - modelInfo.angleWithMaxFriction));
            slopeScalar =
                (anglePercent * modelInfo.minFrictionScalar
                 + (1f - anglePercent) * 1f);
        }
        node.movementLimits.currentSlopeScalar = slopeScalar;
    }

    private void SetForcePoint(EntityNode4 node, Vector3 axisDif)
    {
        // Only the vertical part of the offset is kept, so the force point is the transform
        // position raised or lowered by it.
        Vector3 horizontalForcePointOffset = new Vector3(0f, axisDif.y, 0f);
        node.Ai.forcePointOffset = horizontalForcePointOffset;
        node.Ai.forcePoint = node.Ai.forcePointTransform.position + node.Ai.forcePointOffset;
    }

    private void UpdateMachineSideAndDistance(EntityNode4 node, Vector3 axisDifferences)
    {
        float dot =
            Vector3.Dot(
                axisDifferences,
                node.movementData.rb.transform.right);
        float magnitude = axisDifferences.magnitude;
        // Offsets of 0.2 or less count as Middle whatever their direction. Beyond that, the dot
        // product with the body's right axis picks the side, with a dead zone of ±0.01 and a
        // positive value mapping to Left.
        if (magnitude > 0.2)
        {
            if (dot > 0.01f)
            {
                node.Equipment.machineSide = MachineSide.Left;
            }
            else if (dot < -0.01f)
            {
                node.Equipment.machineSide = MachineSide.Right;
            }
            else
            {
                node.Equipment.machineSide = MachineSide.Middle;
            }
        }
        else
        {
            node.Equipment.machineSide = MachineSide.Middle;
        }
        // This magnitude becomes the reference that UpdateCenterOfMassData compares against on the
        // next tick.
        node.centreOfMassDistance.distance = magnitude;
    }

    private void UpdatePhysics(EntityNode4 node)
    {
        // Both pending forces are scaled by the slope scalar from ApplySlopeFriction.
        Vector3 newForce = node.Skills.pendingForce * node.movementLimits.currentSlopeScalar;
        Vector3 newVelocityForce = node.Skills.pendingVelocityChangeForce * node.movementLimits.currentSlopeScalar;
        Rigidbody rb = node.movementData.rb;
        // With no grounded wheel, neither force is applied this tick.
        if (node.Stats.groundedWheelCount > 0)
        {
            // Both thresholds compare squared values: a force longer than 0.1 and a speed below
            // 0.1 m/s.
            if (newForce.sqrMagnitude > 0.01f)
            {
                // When pushing from a near standstill, every wheel's brake torque is cleared and a
                // tiny motor torque is set.
                if(rb.velocity.sqrMagnitude < 0.01f)
                {
                    FasterList<WheelColliderData> wheels = node.Buffs.wheelColliders;
                    for (int i = 0; i < wheels.Count; i++)
                    {
                        var wheelCollider = wheels[i].wheelCollider;
                        if (wheelCollider != null)
                        {
                            wheelCollider.brakeTorque = 0;
                            wheelCollider.motorTorque = 0.000001f;
                        }
                    }
                }
                if (node.Lifetime.turning)
                {
                    // Turning multiplies the positional force by 1.2.
                    newForce *= 1.2f;
                }
                // Applied at the force point, so any offset from the centre of mass also produces
                // torque.
                node.movementData.rb.AddForceAtPosition(newForce, node.Ai.forcePoint);
            }
            // VelocityChange ignores mass. This call runs whenever a wheel is grounded, even when
            // the positional force was too small to apply.
            node.movementData.rb.AddForce(newVelocityForce, ForceMode.VelocityChange);
        }
    }
}
