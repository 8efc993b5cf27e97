/*
 * Animates a mech's legs in a stepping gait. Legs are split into rows by z position and given step
 * groups in a zigzag, and a shared timer cycles which group may step. Each Tick advances the timer
 * and step interval, updates audio, then updates legs in list order through their visibility,
 * airborne, step-trigger, foot-position and foot-rotation states. Per-leg state lives in each
 * leg's legGraphics and legData, which those methods read and write in that fixed order. AddLeg
 * and RemoveLeg rebuild every group assignment each time.
 */
using Simulation;
using Svelto.DataStructures;
using System.Collections.Generic;
using UnityEngine;

sealed class LegGaitController
{
    MechAudioController audio;

    MechLegEffectPlayer effects;

    float stepTimer;

    int currentStepGroup;

    /// <summary>
    /// Groups run from 0 to this value inclusive; ResetStepGroups sets it to 1.
    /// </summary>
    int maxStepGroup;

    /// <summary>
    /// Upper bound for stepInterval, in the same units as the deltaTime passed to Tick.
    /// </summary>
    float maxStepInterval = 0.5f;

    float stepInterval = 0.3f;

    FasterList<CubeMechLeg> legs = new FasterList<CubeMechLeg>();

    public LegGaitController(GameObject root)
    {
        audio = new MechAudioController(root);
        effects = new MechLegEffectPlayer();
    }

    public void AddLeg(CubeMechLeg leg)
    {
        legs.Add(leg);
        // A new leg starts with its foot at the jump-retracted position rather than on the ground.
        leg.footPosition = leg.jumpingRetractedPosition;
        leg.legData.yyh(true);
        leg.legData.yyn(false);
        AssignStepGroups();
    }

    public void RemoveLeg(CubeMechLeg leg)
    {
        StopLegEffects(leg);
        legs.Remove(leg);
        // Audio loops stop only when the last leg is gone.
        if (legs.Count == 0)
            audio.StopLoops();

        AssignStepGroups();
    }

    void StopLegEffects(CubeMechLeg leg)
    {
        effects.StopFallEffect(leg);
    }

    void ResetStepGroups()
    {
        maxStepGroup = 1;
    }

    /// <summary>
    /// Takes each run of adjacent legs in the list that share a z as one row, and numbers its legs
    /// with a counter that wraps past maxStepGroup and carries over to the next row. Direction
    /// flips after a row of two or more legs, or after two single-leg rows in a row. Example with
    /// maxStepGroup 1 and rows [L,R],[L,R]: the first row gets L0 R1 and returns 0, then the second
    /// row runs in reverse, giving R0 L1, so diagonal legs share a group.
    /// </summary>
    void AssignStepGroups()
    {
        int group = 0;
        bool ascending = true;
        bool previousRowSingle = false;

        ResetStepGroups();

        for (int i = 0; i < legs.Count; i++)
        {
            List<CubeMechLeg> row = GetRow(i);
            group = AssignRow(row, group, ascending);

            if (previousRowSingle || row.Count > 1)
            {
                ascending = !ascending;
                previousRowSingle = false;
            }
            else
            {
                previousRowSingle = true;
            }

            // Skips the rest of this row; the loop's i++ then lands on the first leg of the next
            // row.
            i += row.Count - 1;
        }
    }

    /// <summary>
    /// Numbers the legs left to right by x when ascending and right to left otherwise, and returns
    /// the counter so the next row continues from it.
    /// </summary>
    int AssignRow(List<CubeMechLeg> row, int group, bool ascending)
    {
        if (ascending)
        {
            for (int i = 0; i < row.Count; i++)
            {
                row[i].legGraphics.aacr = group;
                if (++group > maxStepGroup)
                    group = 0;
            }
        }
        else
        {
            for (int i = row.Count - 1; i >= 0; i--)
            {
                row[i].legGraphics.aacr = group;
                if (++group > maxStepGroup)
                    group = 0;
            }
        }
        return group;
    }

    List<CubeMechLeg> GetRow(int start)
    {
        // Collects consecutive legs from start whose z is within 0.001 of the first leg's, stops
        // at the first leg that differs, then sorts them by x; the start leg is always included.
        float rowZ = legs[start].position.z;
        List<CubeMechLeg> row = new List<CubeMechLeg>();
        row.Clear();

        for (int i = start; i < legs.Count; i++)
        {
            CubeMechLeg leg = legs[i];
            if (Mathf.Abs(leg.position.z - rowZ) < 0.001f)
                row.Add(leg);
            else
                break;
        }

        row.Sort(CompareByX);
        return row;
    }

    public void Tick(float deltaTime)
    {
        // The timer and interval update before the legs, so each leg's step check sees this tick's
        // group.
        UpdateStepTimer(deltaTime);
        audio.UpdateLegs(legs);

        for (int i = 0; i < legs.Count; i++)
        {
            CubeMechLeg leg = legs[i];
            // This returns rather than skips, so legs after the first one with a null T get no
            // update this tick.
            if (leg.T == null)
                return;

            UpdateLeg(leg, deltaTime);
        }
    }

    /// <summary>
    /// When the timer reaches the interval it resets to zero, dropping any overshoot, and advances
    /// to the next group with wraparound. Legs in that group are marked grounded, which allows them
    /// to step. Other legs are cleared unless a step is in flight (aack), so that step is not cut
    /// off.
    /// </summary>
    void UpdateStepTimer(float deltaTime)
    {
        UpdateStepInterval();

        stepTimer += deltaTime;
        if (stepTimer >= stepInterval)
        {
            stepTimer = 0f;
            if (++currentStepGroup > maxStepGroup)
                currentStepGroup = 0;

            for (int i = 0; i < legs.Count; i++)
            {
                MovementState graphics = legs[i].legGraphics;
                if (graphics.aacr == currentStepGroup)
                    graphics.isGrounded = true;
                else if (!graphics.aack)
                    graphics.isGrounded = false;
            }
        }
    }

    /// <summary>
    /// Each leg's stride is its radius times its stride percentage, and maxSpeed is the largest of
    /// every leg's yxh and maxSpeed. The interval is the shortest stride over that speed, clamped
    /// between the longest running-leg stride over the same speed and maxStepInterval, then cut to
    /// 60% with three groups. Example: strides 0.6 and 0.9, speed 3, and the 0.9 leg running give
    /// 0.2 clamped to [0.3, 0.5], which is 0.3.
    /// </summary>
    void UpdateStepInterval()
    {
        float maxSpeed = 0f;
        float minStride = float.MaxValue;
        float minInterval = 0f;

        for (int i = 0; i < legs.Count; i++)
        {
            CubeMechLeg leg = legs[i];
            maxSpeed = Mathf.Max(Mathf.Max(maxSpeed, leg.legData.yxh), leg.maxSpeed);
            float stride = leg.validLegRadius * leg.percentageOfStrideLength;
            minStride = Mathf.Min(minStride, stride);
            if (leg.runningAnimationHeight > 0f)
                minInterval = Mathf.Max(stride, minInterval);
        }

        minInterval /= maxSpeed;
        stepInterval = Mathf.Clamp(minStride / maxSpeed, minInterval, maxStepInterval);
        if (maxStepGroup == 2)
            stepInterval *= 0.6f;
    }

    void UpdateLeg(CubeMechLeg leg, float deltaTime)
    {
        // With yxw set every movement step is skipped, but the trail below is still updated.
        // Airborne runs before the step trigger, because the retract step it starts (aack) changes
        // what the trigger and foot position do.
        if (!leg.legData.yxw)
        {
            UpdateVisibility(leg);
            UpdateAirborne(leg, deltaTime);
            UpdateStepTrigger(leg);
            UpdateFootPosition(leg, deltaTime);
            UpdateFootRotation(leg);
        }

        // The trail shows only while the long-jump force is positive, yym holds and yxg is above
        // 0.8.
        effects.SetTrailActive(leg, leg.legMovement.longJumpForce > 0f && leg.legData.yym() && leg.legData.yxg > 0.8f);
    }

    /// <summary>
    /// While yyg is false, pitch and roll are the angles between the ground tangents along the
    /// leg's forward and side axes and their horizontal projections, each signed by the way it
    /// leans. The ground rotation is blended toward the unrotated foot by the foot's vertical gap
    /// to its target times the sign of the long-jump force. Quaternion.Lerp clamps t, so a negative
    /// force keeps the full ground tilt and a gap of 1 or more gives the rest rotation.
    /// </summary>
    void UpdateFootRotation(CubeMechLeg leg)
    {
        LegData data = leg.legData;
        if (!data.yyg())
        {
            Vector3 forward = leg.forward;
            Vector3 right = leg.right;
            Vector3 groundNormal = data.yxp;
            Vector3 sideTangent = Vector3.Cross(-right, groundNormal);
            Vector3 forwardTangent = Vector3.Cross(forward, groundNormal);
            Vector3 sideFlat = Vector3.ProjectOnPlane(sideTangent, Vector3.up);
            Vector3 forwardFlat = Vector3.ProjectOnPlane(forwardTangent, Vector3.up);
            float roll = Vector3.Angle(sideTangent, sideFlat);
            float pitch = Vector3.Angle(forwardTangent, forwardFlat);
            float rollSign = Mathf.Sign(Vector3.Dot(right, Vector3.Cross(-forward, sideFlat)));
            float pitchSign = Mathf.Sign(Vector3.Dot(forward, Vector3.Cross(-right, forwardFlat)));
            roll *= rollSign;
            pitch *= pitchSign;

            Quaternion groundRotation = Quaternion.Euler(pitch, leg.transform.eulerAngles.y + 90f, roll);
            // Zeroing the local rotation first makes rotation read the foot's rest orientation
            // from its parent.
            leg.actualFootTransform.localRotation = Quaternion.identity;
            Quaternion restRotation = leg.actualFootTransform.rotation;
            leg.actualFootTransform.rotation = Quaternion.Lerp(groundRotation, restRotation, Mathf.Abs((data.yxc - leg.footPosition).y) * Mathf.Sign(leg.legMovement.longJumpForce));
        }
        else if (leg.legMovement.longJumpForce > 0f)
        {
            leg.actualFootTransform.localRotation = Quaternion.identity;
        }
    }

    void UpdateVisibility(CubeMechLeg leg)
    {
        // IK is toggled only on the tick that isHidden changes.
        if (leg.wasHidden != leg.isHidden)
        {
            leg.wasHidden = leg.isHidden;
            leg.ik.enabled = !leg.isHidden;
        }
    }

    void UpdateStepTrigger(CubeMechLeg leg)
    {
        LegData data = leg.legData;
        MovementState graphics = leg.legGraphics;

        if (!leg.isHidden)
        {
            // A leg may step when the timer grounded it and it is not crouching, or whenever yym
            // and yyo both hold, whatever the timer says.
            if (graphics.isGrounded && !graphics.isCrouching || data.yym() && data.yyo())
            {
                if (NeedsLongStep(leg))
                {
                    StartStep(leg);
                }
                else if (NeedsShortStep(leg))
                {
                    // Flags a short step; MoveFoot gives such a step no upward arc.
                    graphics.aacl = true;
                    StartStep(leg);
                }
            }
        }
    }

    bool NeedsLongStep(CubeMechLeg leg)
    {
        LegData data = leg.legData;
        float distanceSqr = (data.yxc - leg.footPosition).sqrMagnitude;
        // 0.36 is 0.6 squared, so the foot must be more than 0.6 from its target.
        return distanceSqr > 0.36f && !data.yyo() && data.yym();
    }

    bool NeedsShortStep(CubeMechLeg leg)
    {
        float distanceSqr = (leg.legData.yxc - leg.footPosition).sqrMagnitude;
        // 0.0225 is 0.15 squared, so a gap of more than 0.15 triggers a short step.
        return distanceSqr > 0.0225f;
    }

    /// <summary>
    /// A step already in flight only gets a new target and keeps its start and timing. A new step
    /// lasts until the next group change, but at least animationTimeFastStep: with interval 0.3,
    /// timer 0.1 and fast step 0.15 it lasts 0.2. The start is stored in the body's local frame, so
    /// it moves with the body.
    /// </summary>
    void StartStep(CubeMechLeg leg)
    {
        MovementState graphics = leg.legGraphics;
        if (!graphics.aack)
        {
            graphics.timeScale = Mathf.Max(stepInterval - stepTimer, leg.animationTimeFastStep);
            graphics.distance = 0f;
            Vector3 localFoot = Quaternion.Inverse(leg.T.rotation) * (leg.footPosition - leg.position);
            graphics.aacs = localFoot;
        }

        graphics.aact = leg.legData.yxc;
        graphics.aack = true;
    }

    void UpdateFootPosition(CubeMechLeg leg, float deltaTime)
    {
        LegData data = leg.legData;
        // When yxs and yxt both hold, or yxw holds, the foot snaps to its target, with a fall
        // effect unless yxw.
        if (data.yxs && data.yxt || data.yxw)
        {
            leg.footPosition = data.yxc;
            if (!data.yxw)
                effects.PlayFallEffect(leg, leg.footPosition);
        }
        else
        {
            if (!leg.legEffects.atzg)
                effects.StopFallEffect(leg);

            MovementState graphics = leg.legGraphics;
            if (graphics.aack)
            {
                graphics.distance += deltaTime;
                // Example with a duration of 0.2 and ticks of 0.06: the foot moves at 0.06 and
                // 0.12, and at 0.18 the next tick would pass 0.2, so the step finishes there.
                if (graphics.distance < graphics.timeScale)
                {
                    if (graphics.distance + deltaTime > graphics.timeScale)
                        FinishStep(leg);
                    else
                        MoveFoot(leg);
                }
                else
                {
                    FinishStep(leg);
                }
            }
            else
            {
                // Counts time since the last step ended, since FinishStep zeroes it; divided by
                // stepInterval it indexes footHeightCurve2 for the idle bob.
                graphics.maxSpeedLimit += deltaTime;
                float height = 0f;
                if (leg.legData.yym())
                {
                    // A true yxv removes the bob, leaving the foot on its last target.
                    float runningFactor = leg.legData.yxv ? 0 : 1;
                    height = Mathf.Lerp(0f, leg.runningAnimationHeight, runningFactor * leg.legData.yxg);
                    height *= leg.footHeightCurve2.Evaluate(graphics.maxSpeedLimit / stepInterval);
                }

                leg.footPosition = graphics.aact + Vector3.up * height;
                leg.hipDirection = graphics.aacy;
            }
        }
    }

    /// <summary>
    /// Clears the grounded flag so the leg waits for its group's next turn, and sets elapsed time
    /// to the full duration. It also zeroes the idle counter and points the hip backward through
    /// aacy. The landing effect and the step or jump sound play only when aaco, isAiming and yxt
    /// are all unset and yym holds.
    /// </summary>
    void FinishStep(CubeMechLeg leg)
    {
        MovementState graphics = leg.legGraphics;
        LegData data = leg.legData;

        graphics.isGrounded = false;
        graphics.aack = false;
        graphics.aacl = false;
        graphics.distance = graphics.timeScale;
        graphics.maxSpeedLimit = 0f;
        graphics.aacy = -leg.forward;
        data.yyp(false);

        if (!graphics.aaco && !graphics.isAiming && data.yym() && !data.yxt && !graphics.aacl)
        {
            effects.PlayIdleEffect(leg, leg.footPosition);
            if (!data.yxv)
                audio.OnLegStep(leg, maxStepGroup, legs.Count);
            else
                audio.OnLegJump(leg, maxStepGroup, legs.Count);

            graphics.speed = data.yxh;
        }
    }

    void MoveFoot(CubeMechLeg leg)
    {
        MovementState graphics = leg.legGraphics;
        float progress = leg.footMovementCurve.Evaluate(graphics.GetNormalizedDistance());
        Vector3 start = leg.position + leg.T.rotation * graphics.aacs;
        // The foot moves from the stored step start, rebuilt from the body's current pose, so
        // progress follows the curve itself.
        Vector3 delta = (graphics.aact - start) * progress;
        Vector3 lift = Vector3.zero;

        // The foot moves along the straight line from start to target, plus an arc along leg.up
        // scaled by animationHeight and yxg. When the arc is off and yyo holds, the foot goes
        // straight to the target instead.
        if (!graphics.aacl && leg.legData.yym())
        {
            float height = Mathf.Lerp(0f, leg.animationHeight, leg.legData.yxg);
            lift = leg.up * height * leg.footHeightCurve.Evaluate(graphics.GetNormalizedDistance());
        }
        else if (leg.legData.yyo())
        {
            delta = graphics.aact - start;
        }

        leg.footPosition = start + delta + lift;
        leg.hipDirection = leg.transform.parent.forward;
    }

    /// <summary>
    /// The isAiming flag is consumed once: it plays the land effect, and with yxk it also picks a
    /// random vertical offset and plays the eject and impact effects. While the leg is shown and
    /// yym is false, the foot retracts toward a target chosen by yyg, yxk and yyf. Once yym holds
    /// again, crouching clears and a pending stomp effect plays.
    /// </summary>
    void UpdateAirborne(CubeMechLeg leg, float deltaTime)
    {
        MovementState graphics = leg.legGraphics;
        if (graphics.isAiming)
        {
            effects.PlayLandEffect(leg, leg.footPosition);
            graphics.isAiming = false;
            if (leg.legData.yxk)
            {
                // Random.Range with float bounds gives an offset anywhere from -1 to 1 along the
                // down axis.
                graphics.aada = Vector3.down * Random.Range(-1f, 1f);
                effects.PlayEjectEffect(leg, leg.footPosition);
                effects.PlayImpactEffect(leg, leg.legData.yxc);
            }
        }

        if (!leg.isHidden && !leg.legData.yym())
        {
            Vector3 target = Vector3.zero;
            if (leg.legData.yyg())
            {
                if (leg.legData.yxk)
                {
                    target = leg.longJumpingRetractedPositionTransform.position + graphics.aada;
                    if (graphics.isMoving)
                    {
                        graphics.aada = Vector3.zero;
                        graphics.isMoving = false;
                        graphics.isCrouching = false;
                    }

                    if (leg.legData.yyf)
                        target = leg.longJumpingFallingRetractedPositionTransform.position + graphics.aada;
                }
                else
                {
                    target = leg.jumpingRetractedPosition;
                }
            }
            else
            {
                target = leg.fallingRetractedPosition;
            }

            // The first tick off the ground starts a retract step from the foot's current place.
            // Long jumps use the slow step time, and other cases use half the fast step time.
            // Later ticks retarget a step in flight or hold the foot on the target.
            if (!graphics.isCrouching)
            {
                if (leg.legData.yxk)
                {
                    graphics.timeScale = leg.animationTimeSlowStep;
                    graphics.distance = 0f;
                }
                else
                {
                    graphics.distance = 0f;
                    graphics.timeScale = leg.animationTimeFastStep * 0.5f;
                }

                Vector3 localFoot = Quaternion.Inverse(leg.T.rotation) * (leg.footPosition - leg.position);
                graphics.aacs = localFoot;
                graphics.aact = target;
                graphics.aack = true;
                graphics.isCrouching = true;
            }
            else if (graphics.aack)
            {
                graphics.aact = target;
            }
            else
            {
                leg.footPosition = target;
                graphics.aact = target;
            }
        }
        else
        {
            if (graphics.aaco)
            {
                effects.PlayStompEffect(leg, leg.legData.yxc);
                graphics.aaco = false;
            }
            graphics.isCrouching = false;
        }
    }

    /// <summary>
    /// Sorts by increasing x, so the ascending pass in AssignRow starts at the lowest x.
    /// </summary>
    static int CompareByX(CubeMechLeg first, CubeMechLeg second)
    {
        Vector3 firstPosition = first.position;
        return firstPosition.x.CompareTo(second.position.x);
    }
}
