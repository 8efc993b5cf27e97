/*
 * Shared base for leg controllers. It keeps the leg list, registers legs with a gait controller,
 * and provides per-leg helpers for subclasses' UpdateLegs and UpdateLegsPhysics. UpdateLegVelocity
 * derives each leg's velocity from its previous position. ProbeGround casts up to two rays to find
 * ground, updating the leg's target and planted positions, its hold timer and groundDistance.
 */
using System.Collections.Generic;
using UnityEngine;
using Simulation;

internal abstract class LegControllerBase 
{
    /// <summary>
    /// Not assigned in this class; AddLeg and RemoveLeg call into it, so a subclass has to set it
    /// first.
    /// </summary>
    protected LegGaitController2 gaitController;
    protected bool groundProbeDisabled;

    protected List<CubeLeg> legs = new List<CubeLeg>();
    /// <summary>
    /// float.MaxValue means no ground was found; the field holds the result of the most recently
    /// probed leg only.
    /// </summary>
    protected float groundDistance = float.MaxValue;
    protected int groundLayerMask = PhysicsLayers.HoverMask;

    public abstract void UpdateLegs(float fixedDelta);
    public abstract void UpdateLegsPhysics(float dt);
    
    protected LegControllerBase()
    {
    }
    
    public virtual void AddLeg(CubeLeg leg)
    {
        leg.legData.isActive = false;
        legs.Add(leg);
        gaitController.AddLeg(leg);
    }

    public virtual void RemoveLeg(CubeLeg leg)
    {
        legs.Remove(leg);
        gaitController.RemoveLeg(leg);
    }

    public virtual void ResetLegs()
    {
    }
    
    protected void UpdateLegVelocity(CubeLeg leg, float dt)
    {
        // Finite difference over one step; e.g. moving 0.2 units with dt 0.02 gives a speed of 10.
        // dt must not be zero.
        leg.legData.direction = (leg.position - leg.legData.lastPosition) / dt;
        leg.legData.speed = leg.legData.direction.magnitude;
        leg.legData.lastPosition = leg.position;
        Debug.DrawRay(leg.forcePoint, leg.legData.direction, Color.yellow);                         // Current velocity - yellow            
    }
    
    protected void ProbeGround(CubeLeg leg, float dt)
    {
        if (!groundProbeDisabled)
        {
            Vector3 basePos;
            Vector3 footDownDirection;
            bool raycastHit;
            RaycastHit hit;

            // E.g. speed 5 with maxSpeed 10 gives 0.5; this ratio scales the lean of the first ray
            // and the tilt of the second.
            float speedRatio = Mathf.Clamp01(leg.legData.speed / leg.maxSpeed);

            basePos = leg.position + leg.forward * leg.footOffsetToLegBase;
            footDownDirection = leg.down;
            // Until the leg has held long enough, the ray leans along the leg's motion by up to
            // validLegRadius, so a moving foot searches ahead.
            if (!leg.legData.HasHeldLongEnough())
                footDownDirection += leg.legData.direction.normalized * leg.validLegRadius * speedRatio;

            raycastHit = ProbeGroundRay(leg, basePos, footDownDirection, leg.maxLegLength, out hit, dt);

            if (raycastHit)
            {
                leg.legData.SetTimerRunning(true);
                groundDistance = Vector3.Distance(basePos, hit.point);
                return;
            }


            // Check the other way against the slope
            basePos = leg.position + leg.forward * leg.footOffsetToLegBase * 0.25f;

            float dot = Vector3.Dot(leg.forward, leg.legData.direction);
            // Removes the velocity component along leg.forward. The axis is perpendicular to what
            // remains and to down, so the ray tilts by 45 degrees times speedRatio, e.g. 22.5
            // degrees at half speed.
            Vector3 forwardVelocity = leg.legData.direction - leg.forward * dot;
            Quaternion rot = Quaternion.AngleAxis(45.0f * speedRatio, Vector3.Cross(forwardVelocity.normalized, leg.down));
            footDownDirection = rot * leg.down;
            raycastHit = ProbeGroundRay(leg, basePos, footDownDirection, leg.maxLegLength, out hit, dt);
            if (raycastHit)
            {
                leg.legData.SetTimerRunning(true);
                // Unlike the first ray, this distance is measured from leg.position rather than
                // basePos.
                groundDistance = Vector3.Distance(leg.position, hit.point);
                return;
            }
        }

        // Reached when probing is disabled or both rays miss.
        leg.legData.SetTimerRunning(false);
        groundDistance = float.MaxValue;
    }
    
    bool ProbeGroundRay(CubeLeg leg, Vector3 basePos, Vector3 footDownDirection, float maxLegLength, out RaycastHit hit, float dt) 
    {
        Debug.DrawRay(basePos, footDownDirection * maxLegLength, Color.green);
            
        if (Physics.Raycast(basePos, footDownDirection, out hit, maxLegLength, groundLayerMask) && IsValidSurface(hit, footDownDirection))
        {
            // The target moves only while the leg graphic is active and unlocked, or when the
            // current target has drifted out of validLegRadius. Otherwise a hit keeps the target
            // but still counts as ground.
            if ((leg.legGraphics.IsActive && !leg.legGraphics.IsLocked) || !IsFootWithinRadius(leg, hit.point, leg.validLegRadius, dt))
            {
                // Leads the hit point by one step of the leg's velocity; plantedFootPosition
                // follows only once the hold time has passed.
                leg.legData.targetPosition = hit.point + leg.legData.direction * dt;
                if (leg.legData.HasHeldLongEnough())
                    leg.legData.plantedFootPosition = leg.legData.targetPosition;
            }
            return true;
        }
        return false;
    }

    bool IsFootWithinRadius(CubeLeg leg, Vector3 point, float radius, float dt)
    {
        // Takes the rest point, legData.distance below the foot base, moved ahead by one velocity
        // step, and compares its squared offset from the target with radius squared.
        return (leg.position + leg.forward * leg.footOffsetToLegBase + leg.down * leg.legData.distance - leg.legData.targetPosition + leg.legData.direction * dt).sqrMagnitude <= radius * radius;
    }

    bool IsValidSurface(RaycastHit hit, Vector3 footDownDirection) 
    {
        // Accepts normals that point against the ray or nearly perpendicular to it; normals facing
        // along the ray are rejected.
        float dot = Vector3.Dot(hit.normal, footDownDirection);
        return dot < 0.087156f; // only give collisions on surfaces that have a normal facing the direction of the leg
    }
}
