/*
 * Turns quantized player input into forces from each leg on one shared Rigidbody. Each frame,
 * UpdateLegs reads input and ticks the gait controller. Each physics step, UpdateLegsPhysics
 * re-splits mass, handles jumping and air stabilisation, then runs UpdateLeg for every leg, which
 * sets target height, probes ground and adds hover, damping, steering and auto-stop forces at that
 * leg's force point. Steering works in one of two frames fixed at construction: each leg's cube
 * face, or the directions given by the CameraAlignmentTracker. Leg locking is shared state: jumps,
 * stuns and alignment rectification lock legs, and a countdown in UpdateJump releases them.
 */
using UnityEngine;
using Svelto.ES.Legacy;
using Svelto.Observer.InterNamespace;
using Utility;
using Svelto.Observer;

internal sealed class CubeLegController : LegControllerBase, IAlignmentRectifierListener, IComponent
{
    /// <summary>
    /// Cleared by stuns and alignment rectification; while false, input is not read, ground is not
    /// probed, air stabilisation stops and the unlock countdown pauses.
    /// </summary>
    private bool controlsEnabled = true;
    private MachineInputData inputData;
    /// <summary>
    /// Each component is -1, 0 or 1: x is the horizontal axis (turning in face mode, movement along
    /// the target right in camera mode), y is up or down, z is forward or back, w is strafe left
    /// (+1) or right (-1).
    /// </summary>
    private Vector4 movementDirection;
    /// <summary>
    /// lastGroundedTime holds Time.realtimeSinceStartup seconds, cachedMass is the mass last split
    /// across legs, and autoStopTimer counts down from autoStopDuration before locked legs are
    /// released.
    /// </summary>
    private float lastGroundedTime = 0, cachedMass = 0, autoStopTimer = 0;
    /// <summary>
    /// Set while input is read and consumed by UpdateJump in the physics step; it is recomputed on
    /// every input read, so a request only lasts until the next read.
    /// </summary>
    private bool jumpRequested = false;
    private Rigidbody machineRigidbody;
    /// <summary>
    /// Makes the first physics step that finds legs return without applying anything.
    /// </summary>
    private bool physicsStarted = false;
    /// <summary>
    /// Air stabilisation tuning in degrees and seconds: strength is an angular acceleration of 90
    /// degrees per second squared, held for stabilizationDuration after leaving the ground, then
    /// faded out linearly over stabilizationFadeTime; threshold over strength gives a look-ahead
    /// time.
    /// </summary>
    private float stabilizationThreshold = 60f;
    private float stabilizationStrength = 90f;
    private float stabilizationDuration = 1f;
    private float stabilizationFadeTime = 1f;
    /// <summary>
    /// Seconds that legs stay locked after LockAllLegs before UpdateJump can release them; the
    /// countdown only runs while no jump is in progress and controls are on.
    /// </summary>
    private float autoStopDuration = .6f;
    private float downwardForceDamping = .5f;
    /// <summary>
    /// True selects face-relative steering, false selects camera-relative steering through
    /// alignmentTracker.
    /// </summary>
    private bool ignoreCamera = true;
    private CameraAlignmentTracker alignmentTracker;
    /// <summary>
    /// Refreshed from the tracker only in camera mode, so in face mode it stays false.
    /// </summary>
    private bool isTurningOrStrafing = false;
    /// <summary>
    /// Set on jump launch and by ResetLegs, and cleared only when an input read finds no upward
    /// input; while it is set, no leg force is applied.
    /// </summary>
    private bool isJumping;

    /// <summary>
    /// Camera mode is used only if the tracker reports camera control; OnMachineStunned is
    /// registered on the stun observer in both constructors.
    /// </summary>
    public CubeLegController(GameObject gameObj, MachineInputData directions, int index, CameraAlignmentTracker machinePhysics, MachineStunnedObserver observeAlignmentRectifier
)
    {
        // The Rigidbody found under gameObj receives every force, and the gait controller is built
        // on that Rigidbody's own GameObject.
        machineRigidbody = gameObj.GetComponentInChildren<Rigidbody>();
        inputData = directions;
        gaitController = new LegGaitController2(machineRigidbody.gameObject);
        groundLayerMask = index;
        alignmentTracker = machinePhysics;
        ignoreCamera = !machinePhysics.IsCameraControl();

        observeAlignmentRectifier.AddAction(OnMachineStunned);
    }

    /// <summary>
    /// Always uses face mode and leaves alignmentTracker null; ignoreCamera must stay true, since
    /// every tracker call sits behind ignoreCamera == false.
    /// </summary>
    public CubeLegController(GameObject gameObj, MachineInputData directions, int index, MachineStunnedObserver observeAlignmentRectifier
    )
    {
        machineRigidbody = gameObj.GetComponentInChildren<Rigidbody>();
        inputData = directions;
        gaitController = new LegGaitController2(machineRigidbody.gameObject);
        groundLayerMask = index;
        ignoreCamera = true;

        observeAlignmentRectifier.AddAction(OnMachineStunned);
    }

    /// <summary>
    /// Each added leg triggers a new mass split, so every leg carries total mass divided by the new
    /// count; a leg added while controls are disabled is locked to match the others.
    /// </summary>
    public override void AddLeg(Simulation.CubeLeg legData)
    {
        base.AddLeg((Simulation.CubeLeg) legData);
        DistributeMass();

        if (controlsEnabled == false)
        {
            LockLeg(legData.legData);
        }
    }

    /// <summary>
    /// Removing a leg re-splits mass over the legs that remain.
    /// </summary>
    public override void RemoveLeg(Simulation.CubeLeg legData)
    {
        base.RemoveLeg((Simulation.CubeLeg) legData);
        DistributeMass();
    }

    /// <summary>
    /// The frame-rate part of the update: input is read only while controls are enabled, and the
    /// gait controller ticks whenever at least one leg exists.
    /// </summary>
    public override void UpdateLegs(float deltaTime)
    {
        if (legs.Count > 0)
        {
            if (controlsEnabled)
            {
                UpdateInput();
            }
            gaitController.Tick(deltaTime);
        }
    }

    /// <summary>
    /// Order matters here: mass must be current before forces are built, UpdateJump can lock legs
    /// and set isJumping before UpdateLeg checks them, and the turning flag must be fresh before
    /// auto-stop state reads it.
    /// </summary>
    public override void UpdateLegsPhysics(float deltaTime)
    {
        if (legs.Count > 0)
        {
            // The first call that finds legs only sets physicsStarted, so forces begin on the
            // following step.
            if (physicsStarted == false)
            {
                physicsStarted = true;
                return;
            }

            CheckMassChanged();
            UpdateJump(deltaTime);

            if (controlsEnabled)
            {
                StabilizeInAir(deltaTime);
            }

            if (ignoreCamera == false)
            {
                isTurningOrStrafing = alignmentTracker.IsTurningOrStrafing();
            }

            for (int i = 0; i < legs.Count; i++)
            {
                UpdateLeg(legs[i], deltaTime);
            }
        }
    }

    /// <summary>
    /// Locks every leg and restarts the unlock timer; because isJumping stays true until an input
    /// read sees no upward input, leg forces stay off until then.
    /// </summary>
    public override void ResetLegs()
    {
        isJumping = true;
        LockAllLegs();
    }

    /// <summary>
    /// Stun on disables controls and locks legs; stun off only re-enables controls, and the legs
    /// are released later by the countdown in UpdateJump.
    /// </summary>
    private void OnMachineStunned(ref MachineStunnedData machineStunnedData)
    {
        if (machineStunnedData.isStunned)
        {
            DisableControls();
        }
        else
        {
            EnableControls();
        }
    }

    void IAlignmentRectifierListener.AlignmentRectifierStarted()
    {
        DisableControls();
    }

    /// <summary>
    /// Zeroes input and sets groundDistance to MaxValue, which GetHeightCorrection treats as far
    /// above target. Legs are locked without resetting autoStopTimer, so if the timer has already
    /// run out and no jump is in progress, the legs unlock on the first physics step after controls
    /// return.
    /// </summary>
    void DisableControls()
    {
        controlsEnabled = false;
        movementDirection = Vector4.zero;
        groundDistance = float.MaxValue;

        for (int i = 0; i < legs.Count; i++)
        {
            LockLeg(legs[i].legData);
        }
    }

    /// <summary>
    /// A stopped timer means ApplyLegForces adds no force for this leg and StabilizeInAir does not
    /// count it as touching ground.
    /// </summary>
    void LockLeg(CubeFaceTracker legData)
    {
        legData.SetTimerRunning(false);
        legData.isLocked = true;
    }

    void IAlignmentRectifierListener.AlignmentRectifierEnded()
    {
        EnableControls();
    }

    void EnableControls()
    {
        controlsEnabled = true;
    }

    /// <summary>
    /// The direction must be read first, because the jump request tests movementDirection.y.
    /// </summary>
    void UpdateInput()
    {
        ReadInputDirection();
        UpdateJumpRequest();
    }

    /// <summary>
    /// Cached values are refreshed before the force point is placed from the world centre of mass.
    /// A leg seen for the first time is initialised, target height is set before ground probing and
    /// velocity tracking, and forces are applied last.
    /// </summary>
    void UpdateLeg(Simulation.CubeLeg legData, float deltaTime)
    {
        legData.UpdateCachedValues();
        legData.UpdateForcePoint(machineRigidbody.worldCenterOfMass);

        if (legData.legData.isActive == false) InitialiseLeg(legData);

        UpdateTargetHeight(legData);

        if (controlsEnabled)
        {
            ProbeGround(legData, deltaTime);
        }

        UpdateLegVelocity(legData, deltaTime);

        ApplyLegForces(legData);
    }

    /// <summary>
    /// Starts tracking from rest: direction and distance are zero, and the start and previous foot
    /// positions both sit at the current exact foot position.
    /// </summary>
    void InitialiseLeg(Simulation.CubeLeg legData)
    {
        legData.legData.isActive = true;
        legData.legData.direction = Vector3.zero;
        legData.legData.distance = 0;
        legData.legData.startPosition =
        legData.legData.previousFootPosition = legData.exactFootPosition;
    }

    /// <summary>
    /// Auto-stop state is updated before the lock check. Forces are summed only for an unlocked leg
    /// with a running timer while no jump is in progress; such a leg with a stopped timer still
    /// gets AddForceAtPosition, with a zero vector.
    /// </summary>
    void ApplyLegForces(Simulation.CubeLeg legData)
    {
        UpdateAutoStopState(legData);

        if (legData.legData.isLocked == false && isJumping == false)
        {
            Vector3 force = Vector3.zero;
            if (legData.legData.IsTimerRunning())
            {
                force += ComputeHoverForce(legData);
                force += ComputeVerticalDamping(legData);
                force += ComputeSteeringForce(legData, movementDirection);
                force += ApplyAutoStop(legData);
                force += ComputeSwaggerForce(legData);
            }
            // Applying at the force point rather than the centre of mass lets uneven leg forces
            // produce torque on the body.
            machineRigidbody.AddForceAtPosition(force, legData.forcePoint
);
        }
    }

    /// <summary>
    /// Each axis becomes -1, 0 or 1 from the sign of an analog value or from a pair of buttons;
    /// when both buttons of a pair are held, up and strafe-left win. Nothing changes when inputData
    /// is null.
    /// </summary>
    void ReadInputDirection()
    {
        if (inputData != null)
        {
            movementDirection = Vector4.zero;
            if (inputData.horizontalAxis > 0)
            {
                movementDirection.x = 1;
            }

            else if (inputData.horizontalAxis < 0)
            {
                movementDirection.x = -1;
            }
            else
            {
                movementDirection.x = 0;
            }

            if (inputData.moveUpwards)
            {
                movementDirection.y = 1;
            }

            else if (inputData.moveDown)
            {
                movementDirection.y = -1;
            }
            else
            {
                movementDirection.y = 0;
            }

            if (inputData.forwardAxis > 0)
            {
                movementDirection.z = 1;
            }

            else if (inputData.forwardAxis < 0)
            {
                movementDirection.z = -1;
            }
            else
            {
                movementDirection.z = 0;
            }

            if (inputData.strafeLeft)
            {
                movementDirection.w = 1;
            }

            else if (inputData.strafeRight)
            {
                movementDirection.w = -1;
            }
            else
            {
                movementDirection.w = 0;
            }

            // In face mode, backward input flips x, so the turn direction is mirrored while
            // reversing: horizontal +1 with forward -1 becomes x = -1.
            if (ignoreCamera && movementDirection.z < -0.5f)
            {
                movementDirection.x = -movementDirection.x;
            }
        }
    }

    /// <summary>
    /// A jump is requested only when upward input is held, no jump is in progress and no leg is
    /// locked; one locked leg returns early and leaves the request false. Releasing upward input is
    /// the only place isJumping is cleared, so holding it after a jump requests nothing new.
    /// </summary>
    void UpdateJumpRequest()
    {
        jumpRequested = false;
        if (movementDirection.y > 0)
        {
            if (isJumping == false)
            {
                for (int i = 0; i < legs.Count; i++)
                {
                    if (legs[i].legData.isLocked) return;
                }
                jumpRequested = true;
            }
        }
        else isJumping = false;
    }

    /// <summary>
    /// Downward input selects the crouching height and anything else the normal height; the target
    /// feeds both the hover force and the vertical damping.
    /// </summary>
    void UpdateTargetHeight(Simulation.CubeLeg legData)
    {
        if (movementDirection.y < 0)
        {
            legData.legData.targetHeight = legData.movement.GetIdealCrouchingHeight();
        }
        else
        {
            legData.legData.targetHeight = legData.movement.GetIdealHeight();
        }
    }

    /// <summary>
    /// In face mode every leg is checked; in camera mode only an unlocked, non-jumping leg with a
    /// running timer is checked. A leg snaps when planar input is zero and no turning or strafing
    /// is reported, which records the foot start and body positions, and it unsnaps as soon as
    /// either one returns.
    /// </summary>
    void UpdateAutoStopState(Simulation.CubeLeg legData)
    {
        if ((ignoreCamera == false && legData.legData.isLocked == false && isJumping == false && legData.legData.IsTimerRunning()) || ignoreCamera)
        {
            Vector4 localM = movementDirection;
            localM.y = 0;
            if (legData.legData.isSnapped == false)
            {
                // With components limited to -1, 0 or 1, a sqrMagnitude below 0.1 means x, z and w
                // are all zero; y is cleared above so jump or crouch input is ignored.
                if (localM.sqrMagnitude < 0.1f && isTurningOrStrafing == false)
                {
                    legData.legData.isSnapped = true;
                    legData.legData.stopFootPosition = legData.legData.startPosition;
                    legData.legData.stopBodyPosition = machineRigidbody.position;
                }
            }
            else
            {
                if (localM.sqrMagnitude >= 0.1f || isTurningOrStrafing)
                {
                    legData.legData.isSnapped = false;
                }
            }
        }

    }

    /// <summary>
    /// The height correction is a fraction of up or down, so the result ranges from the full
    /// maximum upward force to the same force pointing down.
    /// </summary>
    Vector3 ComputeHoverForce(Simulation.CubeLeg legData)
    {
        Vector3 force = legData.movement.GetMaxUpwardsForce() * GetHeightCorrection(legData);

        float dot = Vector3.Dot(Vector3.up, force.normalized);
        dot = (dot + 1) / 2;
        if (dot < 0)
        {
            force -= (force * downwardForceDamping * Mathf.Abs(dot));
        }

        Debug.DrawRay(legData.forcePoint, force * 0.001f, Color.white);
        return force;
    }

    Vector3 ComputeVerticalDamping(Simulation.CubeLeg legData)
    {
        float desiredVelocity = Vector3.Dot(legData.legData.direction, legData.up);
        // The weight is 1 at target height and falls linearly to 0 once the ground distance is off
        // by targetHeight or more; for targetHeight 2 and groundDistance 1.5 it is 1 - 0.5/2 =
        // 0.75.
        float dot = 1f - (1 / legData.legData.targetHeight) * Mathf.Clamp(Mathf.Abs(groundDistance - legData.legData.targetHeight), 0, legData.legData.targetHeight);
        // The leg's velocity along up, times the damping factor, clamped to plus or minus the
        // maximum damping force.
        float createdVelocity = Mathf.Clamp(legData.movement.GetUpwardsDampingForce() * desiredVelocity, -legData.movement.GetMaxDampingForce(), legData.movement.GetMaxDampingForce());

        // Pointing along down, this opposes upward leg motion and pushes against downward motion,
        // and it weakens the farther the body is from target height.
        Vector3 force = legData.down * createdVelocity * dot;
        Debug.DrawRay(legData.forcePoint, force * 0.001f, Color.red);
        return force;
    }

    /// <summary>
    /// Full up below the band, proportional inside it, full down above it. With targetHeight 2 and
    /// range 0.5, distance 1.4 gives up, 1.8 gives 0.4 up, 2.2 gives 0.4 down, 2.6 gives down, and
    /// exactly 2 gives zero.
    /// </summary>
    Vector3 GetHeightCorrection(Simulation.CubeLeg legData)
    {
        if (groundDistance < (legData.legData.targetHeight - legData.movement.GetIdealHeightRange()))
        {
            return legData.up;
        }
        else if (groundDistance < legData.legData.targetHeight)
        {
            return legData.up * (legData.legData.targetHeight - groundDistance) / legData.movement.GetIdealHeightRange();
        }
        else if (groundDistance > (legData.legData.targetHeight + legData.movement.GetIdealHeightRange()))
        {
            return legData.down;
        }
        else if (groundDistance > legData.legData.targetHeight)
        {
            return legData.down * (groundDistance - legData.legData.targetHeight) / legData.movement.GetIdealHeightRange();
        }
        else return Vector3.zero;
    }

    Vector3 ComputeSteeringForce(Simulation.CubeLeg legData, Vector4 multipliers)
    {
        if (ignoreCamera)
        {
            return ComputeFaceSteeringForce(legData, multipliers);
        }
        else
        {
            return ComputeCameraSteeringForce(legData, multipliers);
        }
    }

    /// <summary>
    /// Face mode adds the move force only while the leg is not snapped; turning and yaw damping
    /// apply even when it is snapped.
    /// </summary>
    Vector3 ComputeFaceSteeringForce(Simulation.CubeLeg legData, Vector4 multipliers)
    {
        Vector3 force = Vector3.zero;
        Vector3 faceRight;
        Vector3 faceBack;

        GetFaceDirections(legData, out faceRight, out faceBack);

        #region Controls Based
        if (legData.legData.isSnapped == false)
        {
            force += ComputeFaceMoveForce(legData, multipliers, faceRight, faceBack);
        }
        force += ComputeFaceTurnForce(legData, multipliers, faceBack);
        force += ComputeRotationDamping(legData, multipliers, faceBack);
        // Tilts the summed direction down by 0.3 of the body's up while keeping its length: a
        // force of 10 along right becomes 10 along (right - 0.3 up) normalized. A zero sum stays
        // zero.
        force = ((force.normalized) - machineRigidbody.transform.up * .3f).normalized * force.magnitude;
        Debug.DrawRay(legData.forcePoint, force * .1f, Color.black);
        #endregion

        return force;
    }

    /// <summary>
    /// Acts only without turn input. Yaw rate in radians per second about the body's up is divided
    /// by 3, so 1.5 rad/s gives half the maximum turning force, and rates within 0.03 of zero give
    /// none. Both branches reduce to faceBack times the scaled force for a normal leg and its
    /// negation for a mirrored leg.
    /// </summary>
    Vector3 ComputeRotationDamping(Simulation.CubeLeg legData, Vector4 multipliers, Vector3 faceBack)
    {
        Vector3 force = Vector3.zero;
        if (Mathf.Abs(multipliers.x) <= .1f)
        {
            float angle = Vector3.Dot(machineRigidbody.angularVelocity, machineRigidbody.transform.up);
            float thresholdMultiplier = angle / 3;

            if (thresholdMultiplier > .01f)
            {
                if (legData.legData.isMirrored)
                {
                    force = ComputeForce(legData, faceBack, legData.movement.GetMaxTurningForce()) * -thresholdMultiplier;
                }
                else
                {
                    force = ComputeForce(legData, -faceBack, (legData.movement.GetMaxTurningForce())) * -thresholdMultiplier;
                }
            }
            else if (thresholdMultiplier < -.01f)
            {
                if (legData.legData.isMirrored)
                {
                    force = ComputeForce(legData, -faceBack, legData.movement.GetMaxTurningForce()) * thresholdMultiplier;
                }
                else
                {
                    force = ComputeForce(legData, faceBack, (legData.movement.GetMaxTurningForce())) * thresholdMultiplier;
                }
            }

        }

        return force;
    }

    /// <summary>
    /// Picks two of the leg's axes for its face: faceRight carries forward and back movement, and
    /// faceBack carries strafing and turning. For any face not listed both stay zero, so that leg's
    /// face-mode move and turn forces vanish.
    /// </summary>
    void GetFaceDirections(Simulation.CubeLeg legData, out Vector3 faceRight, out Vector3 faceBack)
    {
        faceRight = faceBack = Vector3.zero;
        switch (legData.legData.GetFace())
        {
            case CubeFace.Back:
                faceRight = legData.back;
                faceBack = legData.right;
                break;
            case CubeFace.Front:
                faceRight = legData.forward;
                faceBack = legData.left;
                break;
            case CubeFace.Left:
                faceRight = legData.right;
                faceBack = legData.forward;
                break;
            case CubeFace.Right:
                faceRight = legData.left;
                faceBack = legData.back;
                break;
        }
    }

    /// <summary>
    /// Forward input pushes along plus or minus faceRight, and without it friction opposes motion
    /// along faceRight. Strafe input pushes along faceBack; without strafe, friction acts there
    /// only if there is no turn input either.
    /// </summary>
    Vector3 ComputeFaceMoveForce(Simulation.CubeLeg legData, Vector4 multipliers, Vector3 faceRight, Vector3 faceBack)
    {
        Vector3 force = Vector3.zero;

        if (multipliers.z > .1f)
        {
            force += ComputeForce(legData, faceRight, legData.movement.GetMaxLateralForce());
        }
        else if (multipliers.z < -.1f)
        {
            force += ComputeForce(legData, -faceRight, legData.movement.GetMaxLateralForce()); ;
        }
        else
        {
            force += ComputeFrictionForce(legData, faceRight, legData.movement.GetLateralDampForce(), Color.magenta);
        }

        if (multipliers.w > .1f)
        {
            force += ComputeForce(legData, faceBack, legData.movement.GetMaxLateralForce());
        }
        else if (multipliers.w < -.1f)
        {
            force += ComputeForce(legData, -faceBack, legData.movement.GetMaxLateralForce());
        }
        else if (multipliers.x > -.1f && multipliers.x < .1f)
        {
            force += ComputeFrictionForce(legData, faceBack, legData.movement.GetLateralDampForce(), Color.magenta);
        }

        // Caps the combined push: forward and strafe at full force each sum to about 1.41 times
        // the maximum, which is scaled back to the maximum.
        if (force.sqrMagnitude > legData.movement.GetMaxLateralForce() * legData.movement.GetMaxLateralForce())
        {
            force = force.normalized * legData.movement.GetMaxLateralForce();
        }
        return force;
    }

    /// <summary>
    /// Turn input pushes along faceBack, with the sign flipped for mirrored legs, and is scaled by
    /// GetSpeedLimitMultiplier so that a yaw rate past 3 rad/s in the turning direction fades the
    /// force out.
    /// </summary>
    Vector3 ComputeFaceTurnForce(Simulation.CubeLeg legData, Vector4 multipliers, Vector3 faceBack)
    {
        Vector3 force = Vector3.zero;
        float angle = Vector3.Dot(machineRigidbody.angularVelocity, machineRigidbody.transform.up);
        float applyThreshold = GetSpeedLimitMultiplier(angle, multipliers.x, 3f);

        if (multipliers.x > .1f)
        {
            if (legData.legData.isMirrored)
            {
                force += ComputeForce(legData, faceBack, legData.movement.GetMaxTurningForce());
            }
            else
            {
                force += ComputeForce(legData, -faceBack, legData.movement.GetMaxTurningForce());
            }

        }
        else if (multipliers.x < -.1f)
        {
            if (legData.legData.isMirrored)
            {
                force += ComputeForce(legData, -faceBack, legData.movement.GetMaxTurningForce());
            }
            else
            {
                force += ComputeForce(legData, faceBack, legData.movement.GetMaxTurningForce());
            }
        }
        return force * applyThreshold;
    }

    /// <summary>
    /// Returns 1 below maxVelocity or when velocity opposes direction, and otherwise fades linearly
    /// to 0 over the next quarter of maxVelocity. With maxVelocity 3, a velocity of 3.375 in the
    /// same direction gives 1 - 0.375/0.75 = 0.5, and 3.75 or more gives 0.
    /// </summary>
    float GetSpeedLimitMultiplier(float velocity, float direction, float maxVelocity)
    {
        if (Mathf.Abs(velocity) < maxVelocity || velocity * direction < 0)
        { 
            return 1f;
        }
        else
        { 
            return 1f - Mathf.Clamp01((Mathf.Abs(velocity) - maxVelocity) / (maxVelocity * 0.25f));
        }
    }

    /// <summary>
    /// Camera mode sums the move, friction and alignment forces, then tilts them down the same way
    /// face mode does.
    /// </summary>
    Vector3 ComputeCameraSteeringForce(Simulation.CubeLeg legData, Vector4 multipliers)
    {
        Vector3 force = Vector3.zero;

        force += ComputeCameraMoveForce(legData, multipliers);
        force += ComputeCameraFriction(legData, multipliers);
        force += ComputeCameraAlignForce(legData, multipliers);
        force = ((force.normalized) - machineRigidbody.transform.up * .3f).normalized * force.magnitude;

        return force;
    }

    /// <summary>
    /// Forward input pushes along the tracker's target forward and horizontal input along its
    /// target right, each at the full maximum lateral force with no cap on the sum.
    /// </summary>
    Vector3 ComputeCameraMoveForce(Simulation.CubeLeg legData, Vector4 multipliers)
    {
        Vector3 force = Vector3.zero;
        Vector3 maxDesiredAngularVelocityUp = alignmentTracker.GetTargetForward();
        Vector3 maxDesiredAngularVelocityForward = alignmentTracker.GetTargetRight();

        if (multipliers.z > .1f)
        {
            force += ComputeForce(legData, maxDesiredAngularVelocityUp, legData.movement.GetMaxLateralForce());
        }
        else if (multipliers.z < -.1f)
        {
            force += ComputeForce(legData, -maxDesiredAngularVelocityUp, legData.movement.GetMaxLateralForce());
        }

        if (multipliers.x > .1f)
        {
            force += ComputeForce(legData, maxDesiredAngularVelocityForward, legData.movement.GetMaxLateralForce());
        }
        else if (multipliers.x < -.1f)
        {
            force += ComputeForce(legData, -maxDesiredAngularVelocityForward, legData.movement.GetMaxLateralForce());
        }

        return force;
    }

    /// <summary>
    /// Friction on an axis acts only when that input is zero and no turning or strafing is
    /// reported; front and back legs swap which of their axes serves as forward and which as
    /// lateral.
    /// </summary>
    Vector3 ComputeCameraFriction(Simulation.CubeLeg legData, Vector4 multipliers)
    {
        Vector3 force = Vector3.zero;
        if (multipliers.z < .1f && multipliers.z > -.1f && isTurningOrStrafing == false)
        {
            if (legData.legData.IsFrontOrBack())
            {
                force += ComputeFrictionForce(legData, legData.forward, legData.movement.GetLateralDampForce(), Color.magenta);
            }
            else
            {
                force += ComputeFrictionForce(legData, legData.left, legData.movement.GetLateralDampForce(), Color.magenta);
            }
        }

        if (multipliers.x < .1f && multipliers.x > -.1f && isTurningOrStrafing == false)
        {
            if (legData.legData.IsFrontOrBack())
            {
                force += ComputeFrictionForce(legData, legData.left, legData.movement.GetLateralDampForce(), Color.magenta);
            }
            else
            {
                force += ComputeFrictionForce(legData, legData.forward, legData.movement.GetLateralDampForce(), Color.magenta);
            }
        }
        return force;
    }

    /// <summary>
    /// Acts only when IsPitchAbove(1f) holds. A negative angle pushes the way a positive turn input
    /// does, and a positive angle the opposite way. Without horizontal input the force is scaled by
    /// |angle|/90 clamped to 1 (45 gives 0.5, 120 gives 1) and by the yaw speed limit; with
    /// horizontal input the full turning force applies.
    /// </summary>
    Vector3 ComputeCameraAlignForce(Simulation.CubeLeg legData, Vector4 multipliers)
    {
        Vector3 force = Vector3.zero;
        if (alignmentTracker.IsPitchAbove(1f))
        {
            Vector3 faceRight;
            Vector3 faceBack;

            GetFaceDirections(legData, out faceRight, out faceBack);
            float angle = alignmentTracker.GetSignedAngle();

            float multiplier = Mathf.Clamp01(Mathf.Abs(angle) / 90);
            float thresholdMultiplier = Vector3.Dot(machineRigidbody.angularVelocity, machineRigidbody.transform.up);
            multiplier *= GetSpeedLimitMultiplier(thresholdMultiplier, -angle, 3f);
            if (angle < 0)
            {
                if (legData.legData.isMirrored)
                {
                    force += ComputeForce(legData, faceBack, legData.movement.GetMaxTurningForce());
                }
                else
                {
                    force += ComputeForce(legData, -faceBack, (legData.movement.GetMaxTurningForce()));
                }
            }
            else if (angle > 0)
            {
                if (legData.legData.isMirrored)
                {
                    force += ComputeForce(legData, -faceBack, legData.movement.GetMaxTurningForce());
                }
                else
                {
                    force += ComputeForce(legData, faceBack, (legData.movement.GetMaxTurningForce()));
                }
            }

            if (Mathf.Abs(multipliers.x) < .1)
            {
                force *= multiplier;
            }
        }
        return force;
    }

    /// <summary>
    /// Scales the direction by the force magnitude.
    /// </summary>
    Vector3 ComputeForce(Simulation.CubeLeg legData, Vector3 direction, float force)
    {
        Vector3 appliedForce = direction * force;
        return appliedForce;
    }

    /// <summary>
    /// Projects the leg's direction onto the axis, scales it by the damping force and the
    /// speed-based multiplier, clamps it to the maximum damping force, and returns it along the
    /// negated axis so it opposes motion on that axis.
    /// </summary>
    Vector3 ComputeFrictionForce(Simulation.CubeLeg legData, Vector3 direction, float force, Color col)
    {
        float dot = Vector3.Dot(legData.legData.direction, direction);
        float multiplier = GetFrictionMultiplier(legData.maxSpeed, dot);
        float appliedForce = Mathf.Clamp(force * (dot * multiplier), -legData.movement.GetMaxDampingForce(), legData.movement.GetMaxDampingForce());
        Vector3 computedDirection = -direction * appliedForce;
        Debug.DrawRay(legData.forcePoint, computedDirection * 0.1f, Color.cyan);
        return computedDirection;
    }

    /// <summary>
    /// Below maxSpeed times mult (0.25 in face mode, 0.1 in camera mode) this returns mult, below
    /// 0.75 of maxSpeed it returns speed over that, and otherwise 1. For maxSpeed 10 in face mode:
    /// speed 1 gives 0.25, speed 5 about 0.67, speed 8 gives 1.
    /// </summary>
    float GetFrictionMultiplier(float maxSpeed, float currentSpeed)
    {
        float mult = .25f;
        if (ignoreCamera == false) { mult = .1f; }
        float value;
        float c2 = maxSpeed * .75f;
        float c = maxSpeed * mult;

        value = 1;
        float absSpeed = Mathf.Abs(currentSpeed);
        if (absSpeed < c)
        {
            value = mult;
        }
        else if (absSpeed < c2)
        {
            value = absSpeed / c2;
        }

        return value;
    }

    Vector3 ComputeAutoLevelForce(Simulation.CubeLeg legData)
    {
        Vector3 force = Vector3.zero;
        if (legData.legData.isSnapped == true)
        {
            Vector3 offset = legData.legData.stopFootPosition - legData.position;
            Debug.DrawLine(legData.position, legData.legData.stopFootPosition, Color.red);
            Debug.DrawLine(legData.position, legData.position + legData.right, Color.green);

            float horizontalOffset = Vector3.Dot(legData.right, offset);
            float hOverVRadius = horizontalOffset / legData.validLegRadius;

            float verticalOffset = Vector3.Dot(legData.forward, offset) - legData.footOffsetToLegBase;
            float vOverVRadius = verticalOffset / legData.validLegRadius;

            force = ((legData.right * hOverVRadius) + (legData.forward * vOverVRadius)) * legData.movement.GetMaxStoppedForce();
            Debug.DrawRay(legData.forcePoint, force * .1f, Color.black);
        }

        return force;
    }

    /// <summary>
    /// For a snapped leg, brakes the body directly with a velocity change and returns zero, so it
    /// adds nothing to the summed force. It is skipped when velocity points within about 37 degrees
    /// of the body's up or down. Each leg removes its share of at most maxStoppedForce times
    /// fixedDeltaTime times legCount: with force 20, step 0.02 and 4 legs the cap is 1.6, so a
    /// predicted speed of 1 gives -0.25 per leg, or -1 if all four are snapped.
    /// </summary>
    Vector3 ApplyAutoStop(Simulation.CubeLeg legData)
    {
        Vector3 force = Vector3.zero;
        if (legData.legData.isSnapped == true)
        {
            // Speed is predicted one fixed step ahead with gravity added, but the change is
            // applied along the current velocity direction.
            Vector3 futureVelocity = machineRigidbody.velocity + (Physics.gravity * Time.fixedDeltaTime);
            Vector3 direction = machineRigidbody.velocity.normalized;

            float dot = Vector3.Dot(direction, machineRigidbody.transform.up);
            if (Mathf.Abs(dot) < .8)
            {
                float futureMagnitude = futureVelocity.magnitude;
                float maxStopDistance = legData.movement.GetMaxStoppedForce() * Time.fixedDeltaTime * legs.Count;

                float localMagnitude = Mathf.Max(futureMagnitude - maxStopDistance, 0);
                float value = (localMagnitude - futureMagnitude) / legs.Count;
                machineRigidbody.AddForce(value * direction, ForceMode.VelocityChange);
            }
        }

        return force;
    }

    Vector3 ComputeAutoStopForce(Simulation.CubeLeg legData)
    {
        Vector3 force = Vector3.zero;
        if (legData.legData.isSnapped == true)
        {
            Vector3 maxDesiredAngularVelocityUp = alignmentTracker.GetTargetForward();
            Vector3 maxDesiredAngularVelocityForward = alignmentTracker.GetTargetRight();

            CancelPlanarVelocity(legData);

            float horizontalOffset = Vector3.Dot(maxDesiredAngularVelocityForward, (legData.legData.stopBodyPosition - machineRigidbody.position));
            float verticalOffset = Vector3.Dot(maxDesiredAngularVelocityUp, (legData.legData.stopBodyPosition - machineRigidbody.position));

            float hOverVRadius = horizontalOffset / legData.validLegRadius;
            float vOverVRadius = verticalOffset / legData.validLegRadius;
            if (Mathf.Abs(hOverVRadius) > 1 || Mathf.Abs(vOverVRadius) > 1)
            {
                legData.legData.stopBodyPosition = machineRigidbody.position; //old point passed final validLegRadius, remake it at new rb position
                return force;
            }

            if (Mathf.Abs(horizontalOffset) < legData.validLegRadius)
            {
                hOverVRadius *= hOverVRadius;
            }

            if (Mathf.Abs(verticalOffset) < legData.validLegRadius)
            {
                vOverVRadius *= vOverVRadius;
            }
            force = ((maxDesiredAngularVelocityForward * hOverVRadius) + (maxDesiredAngularVelocityUp * vOverVRadius)) * legData.movement.GetMaxNewStoppedForce();
        }

        return force;
    }

    void CancelPlanarVelocity(Simulation.CubeLeg legData)
    {
        Vector3 rbFixForce;
        Vector3 maxDesiredAngularVelocityUp = alignmentTracker.GetTargetForward();
        Vector3 maxDesiredAngularVelocityForward = alignmentTracker.GetTargetRight();
        Vector3 lastPos = machineRigidbody.velocity;

        float angularVelocityForwardOnCurrent = Vector3.Dot(maxDesiredAngularVelocityForward, lastPos);
        float angularVelocityUpOnCurrent = Vector3.Dot(maxDesiredAngularVelocityUp, lastPos);

        rbFixForce = (maxDesiredAngularVelocityForward * angularVelocityForwardOnCurrent) + (maxDesiredAngularVelocityUp * angularVelocityUpOnCurrent);
        rbFixForce *= -legData.stoppedVelocityScale;

        machineRigidbody.AddForce(rbFixForce, ForceMode.VelocityChange);
    }

    Vector3 ComputeSwaggerForce(Simulation.CubeLeg legData)
    {
        Vector3 swaggerForce = Vector3.zero;

        if (legData.legData.isSnapped == false && legData.legData.IsTimerRunning() == false)
        {
            swaggerForce = legData.T.rotation * legData.swaggerDirection.normalized * legData.movement.GetSwaggerForce();
        }

        return swaggerForce;
    }

    /// <summary>
    /// A launch needs no locked leg, a pending request and HasHeldLongEnough on every leg. It locks
    /// all legs, averages their jump heights and adds v = sqrt(2gh) along the body's up: height 2
    /// with gravity 9.81 gives about 6.26.
    /// </summary>
    void UpdateJump(float dt)
    {
        bool autoStop = false;
        bool canJump = true;

        for (int i = 0; i < legs.Count; i++)
        {
            autoStop  |= legs[i].legData.isLocked;
            canJump &= legs[i].legData.HasHeldLongEnough();
        }

        if (autoStop == false)
        {
            if (jumpRequested && canJump)
            {
                jumpRequested = false;
                isJumping = true;
                LockAllLegs();
                float averageMaxPower = 0;

                for (int i = 0; i < legs.Count; i++)
                {
                    averageMaxPower += legs[i].movement.GetJumpHeight();
                }

                float eachMaxPower = (averageMaxPower / legs.Count);

                float v = Mathf.Sqrt(2 * eachMaxPower * Physics.gravity.magnitude);
                machineRigidbody.AddForce(machineRigidbody.transform.up * v, ForceMode.VelocityChange);
            }
        }
        else if (isJumping == false && controlsEnabled)
        {
            // With any leg locked, no jump in progress and controls on, the timer counts down and
            // all legs unlock together at zero; after a jump this begins only once upward input is
            // released.
            autoStopTimer -= dt;
            if (autoStopTimer <= 0)
            {
                for (int i = 0; i < legs.Count; i++)
                {
                    legs[i].legData.isLocked = false;
                }
            }
        }
    }

    /// <summary>
    /// Every full lock restarts the unlock countdown at autoStopDuration.
    /// </summary>
    void LockAllLegs()
    {
        autoStopTimer = autoStopDuration;
        for (int i = 0; i < legs.Count; i++)
        {
            legs[i].legData.isLocked = true;
        }
    }

    /// <summary>
    /// The body counts as grounded while any leg timer runs, and that records the real time. Once
    /// airborne, stabilisation acts until stabilizationDuration plus stabilizationFadeTime seconds
    /// after that time; before the first grounding, the time is measured from startup.
    /// </summary>
    void StabilizeInAir(float dt)
    {
        //Stabilizing rotation
        bool onGround = false;
        for (int i = 0; i < legs.Count; i++)
        {
            if (legs[i].legData.IsTimerRunning())
            {
                onGround = true;
                break;
            }
        }

        if (onGround == false && machineRigidbody != null)
        {
            float time = Time.realtimeSinceStartup - lastGroundedTime;
            if (time < stabilizationDuration + stabilizationFadeTime)
            {
                Vector3 torque = Vector3.zero;
                Vector3 respectiveForceVectorDenominator;
                Vector3 localRotation = machineRigidbody.transform.localRotation.eulerAngles;

                float multiplier;
                float rotationThreshold;
                Vector3 angularVelocity;
                Vector3 respectiveThresholdVectorNumerator;

                // Yaw is ignored, and pitch and roll are mapped from 0..360 to -180..180, so a
                // tilt of 350 becomes -10.
                localRotation.y = 0;
                if (localRotation.x > 180)
                {
                    localRotation.x -= 360;
                }
                if (localRotation.z > 180)
                {
                    localRotation.z -= 360;
                }

                // Angular velocity is turned into local axes in degrees per second so that it
                // matches the euler angles.
                angularVelocity = Quaternion.Inverse(machineRigidbody.transform.rotation) * (machineRigidbody.angularVelocity * Mathf.Rad2Deg);
                angularVelocity.y = 0;

                respectiveThresholdVectorNumerator = -localRotation;

                respectiveForceVectorDenominator = Vector3.zero;
                multiplier = stabilizationStrength;
                // After the full-strength period the strength fades linearly; because time stays
                // below the total, the multiplier stays above zero and the division below stays
                // defined.
                if (time > stabilizationDuration)
                {
                    multiplier *= 1 - Mathf.Clamp01((time - stabilizationDuration) / stabilizationFadeTime);
                }
                // Threshold over strength is a look-ahead time, 60/90 or about 0.67 s at full
                // strength, which grows as the strength fades.
                rotationThreshold = stabilizationThreshold / multiplier;
                Vector3 respectiveThresholdVectorDenominator = angularVelocity;

                // For pitch and roll, torque brakes the angular velocity if the rotation predicted
                // over the look-ahead exceeds the remaining tilt, and otherwise pushes toward
                // upright. With tilt 20 and a rate of 10 deg/s, 6.7 < 20, so it rights; with a
                // rate of -40, the prediction -26.7 exceeds 20, so it brakes.
                for (int i = 0; i < 3; i++)
                {
                    if (i != 1)
                    {
                        respectiveForceVectorDenominator[i] = rotationThreshold;
                        respectiveThresholdVectorDenominator[i] *= respectiveForceVectorDenominator[i];
                        if (Mathf.Abs(respectiveThresholdVectorDenominator[i]) > Mathf.Abs(respectiveThresholdVectorNumerator[i]))
                        {
                            torque[i] = -multiplier * dt * Mathf.Sign(respectiveThresholdVectorDenominator[i]);
                        }
                        else
                        {
                            torque[i] = multiplier * dt * Mathf.Sign(respectiveThresholdVectorNumerator[i]);
                        }
                    }
                }

                // Torque is in degrees per second of angular velocity, converted to radians and
                // applied as a relative velocity change.
                machineRigidbody.AddRelativeTorque(torque * Mathf.Deg2Rad, ForceMode.VelocityChange);
            }
        }
        else
        {
            lastGroundedTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Comparing rounded masses ignores small drift: 100.2 to 100.4 keeps the split, while 100.4 to
    /// 100.6 redistributes.
    /// </summary>
    void CheckMassChanged()
    {
        if (Mathf.RoundToInt(machineRigidbody.mass) != Mathf.RoundToInt(cachedMass))
        {
            DistributeMass();
        }
    }

    /// <summary>
    /// Gives each leg an equal share, so 400 mass over 4 legs puts 100 on each; with no legs the
    /// loop never runs and the quotient goes unused.
    /// </summary>
    void DistributeMass()
    {
        if (machineRigidbody != null)
        {
            cachedMass = machineRigidbody.mass;
            float forcePart = cachedMass / legs.Count;
            for (int i = 0; i < legs.Count; i++)
            {
                Simulation.CubeLeg legData = legs[i];
                legData.legData.mass = forcePart;
            }
        }
    }
}
