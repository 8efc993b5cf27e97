using System.Collections.Generic;
using Simulation;
using UnityEngine;

/// <summary>
/// Base of a machine's mech leg controllers: holds the legs and the machine's rigidbody, the jump's
/// timer and trigger, and the steps of a leg's update that the controllers run in their order:
/// target, step, foot placement, body force and graphics, then the jump's force.
/// </summary>
internal abstract class IBotComponent
{
    protected List<CubeMechLeg> legs = new List<CubeMechLeg>();
    protected Rigidbody machineRigidbody;
    protected WeaponTargetMap targetMap;
    protected float jumpDuration = 0.5f;
    protected float jumpTimer;
    protected bool jumpTriggered;
    /// <summary>
    /// The layers that the legs stand on.
    /// </summary>
    protected int groundLayerMask = PhysicsLayers.HoverMask;

    Vector3 machineVelocity;
    float machineMass;

    protected IBotComponent(Rigidbody machineRigidbody, WeaponTargetMap targetMap)
    {
        this.machineRigidbody = machineRigidbody;
        this.targetMap = targetMap;
    }

    public abstract void UpdateJumpState(float deltaTime);

    public abstract void UpdateLegs(float deltaTime);

    public virtual void AddLeg(CubeMechLeg leg)
    {
        legs.Add(leg);
    }

    /// <summary>
    /// Puts every foot back to its jumping retracted pose, in the air, as a new leg starts, so no leg
    /// steps from where it stood before the machine was moved (a teleport).
    /// </summary>
    public void ResetLegs()
    {
        for (int i = 0; i < legs.Count; i++)
        {
            CubeMechLeg leg = legs[i];
            leg.footPosition = leg.jumpingRetractedPosition;
            leg.legData.yyp(false);
            leg.legData.yyh(true);
            leg.legData.yyn(false);
        }
    }

    protected void CacheMachineValues()
    {
        machineVelocity = machineRigidbody.velocity;
        machineMass = machineRigidbody.mass;
    }

    /// <summary>
    /// The leg moves in the machine's horizontal direction; its foot aims below the hip, ahead by
    /// the share of the stride that the machine's speed gives.
    /// </summary>
    protected void UpdateLegTarget(CubeMechLeg leg)
    {
        Vector3 direction = machineVelocity;
        direction.y = 0f;
        leg.legData.moveDirection = direction;
        float speedRatio = leg.maxSpeed > 0f ? Mathf.Clamp01(direction.magnitude / leg.maxSpeed) : 0f;
        leg.legData.yxc = leg.position - leg.up * leg.legMovement.idealHeight
            + direction.normalized * (leg.validLegRadius * leg.percentageOfStrideLength * speedRatio);
    }

    /// <summary>
    /// A grounded foot that drifts out of its valid radius starts a step; a stepping foot moves to
    /// its target within the step's time and ends the step there.
    /// </summary>
    protected void UpdateLegStep(CubeMechLeg leg, float deltaTime)
    {
        LegData data = leg.legData;
        if (!data.yyo() && data.yym() && (data.yxc - leg.footPosition).magnitude > leg.validLegRadius)
        {
            data.yyp(true);
        }
        if (data.yyo())
        {
            float stepTime = leg.legGraphics.isSprinting ? leg.animationTimeFastStep : leg.animationTimeSlowStep;
            float stride = Mathf.Max(leg.validLegRadius, 0.01f);
            leg.footPosition = Vector3.MoveTowards(leg.footPosition, data.yxc, stride * deltaTime / Mathf.Max(stepTime, 0.01f));
            if (leg.footPosition == data.yxc)
            {
                data.yyp(false);
            }
        }
    }

    /// <summary>
    /// Probes the ground under the hip: the grounded ratio falls from 1 at the ideal height to 0
    /// past its range, and a leg with no ground within reach is in the air.
    /// </summary>
    protected void UpdateFootPlacement(CubeMechLeg leg)
    {
        LegData data = leg.legData;
        LegMovementData movement = leg.legMovement;
        float reach = movement.idealHeight + movement.idealHeightRange;
        RaycastHit hit;
        if (Physics.Raycast(leg.position, -leg.up, out hit, reach, groundLayerMask))
        {
            float range = Mathf.Max(movement.idealHeightRange, 0.01f);
            data.groundedRatio = 1f - Mathf.Clamp01((hit.distance - movement.idealHeight) / range);
            data.yxh = hit.distance;
            data.yyh(false);
            data.yyn(true);
            if (!data.yyo())
            {
                leg.footPosition = hit.point;
            }
        }
        else
        {
            data.groundedRatio = 0f;
            data.yyh(true);
            data.yyn(false);
            leg.footPosition = data.IsJumping() ? leg.jumpingRetractedPosition : leg.fallingRetractedPosition;
        }
    }

    /// <summary>
    /// A grounded leg holds its share of the machine at the ideal height with a damped spring, and
    /// resists sliding sideways.
    /// </summary>
    protected void UpdateLegBody(CubeMechLeg leg, float deltaTime)
    {
        LegData data = leg.legData;
        LegMovementData movement = leg.legMovement;
        if (!data.yym() || data.IsJumping() || legs.Count == 0)
        {
            return;
        }
        float share = machineMass / legs.Count;
        float upSpeed = Vector3.Dot(machineVelocity, leg.up);
        float lift = Mathf.Clamp((movement.idealHeight - data.yxh) * movement.maxUpwardsForce - upSpeed * movement.upwardsDampingForce,
            -movement.maxDampingForce, movement.maxUpwardsForce);
        float sideSpeed = Vector3.Dot(machineVelocity, leg.right);
        float lateral = Mathf.Clamp(-sideSpeed * movement.lateralDampForce, -movement.maxLateralForce, movement.maxLateralForce);
        Vector3 force = (leg.up * lift + leg.right * lateral) * share * data.groundedRatio;
        machineRigidbody.AddForceAtPosition(force, leg.position);
    }

    protected void UpdateLegGraphics(CubeMechLeg leg, float deltaTime)
    {
        MovementState graphics = leg.legGraphics;
        graphics.isGrounded = leg.legData.yym();
        graphics.isJumping = leg.legData.IsJumping();
        graphics.position = leg.footPosition;
        graphics.velocity = machineVelocity;
    }

    /// <summary>
    /// While the jump lasts, each jumping leg lifts its share of the machine to the jump height
    /// in the jump's time; a long jump adds its force along the move direction.
    /// </summary>
    protected void ApplyJump(float deltaTime)
    {
        if (jumpTimer <= 0f || legs.Count == 0)
        {
            return;
        }
        float share = machineRigidbody.mass / legs.Count;
        for (int i = 0; i < legs.Count; i++)
        {
            CubeMechLeg leg = legs[i];
            if (!leg.legData.IsJumping())
            {
                continue;
            }
            Vector3 force = leg.up * (2f * leg.legMovement.jumpHeight / (jumpDuration * jumpDuration)) * share;
            if (leg.legData.longJump)
            {
                force += leg.legData.moveDirection.normalized * leg.legMovement.longJumpForce * share;
            }
            machineRigidbody.AddForceAtPosition(force, leg.position);
        }
    }
}
