/*
 * Drives cube thruster movement for the machine part nodes in the node database in two passes. The
 * frame tick first resets each part's signed input value, then fills it from the keys for the
 * part's thrust or strafe face and switches particle effects on or off. The physics tick reads
 * that value back and pushes the part's rigidbody. For the local player under camera control it
 * instead combines camera-relative input, steering heading and pitch error into one force. Parts
 * act only when their machine has a stun node and is neither disabled nor stunned, and thrust is
 * scaled by a speed factor and a time-based acceleration ramp kept on each node.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.Ticker.Legacy;
using Svelto.IoC;

using UnityEngine;

sealed class CubeMovementEngine : ITickable, IPhysicallyTickable, IQueryableNodeEngine, ITickableBase, IEngine
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SwayController _motionSettings;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CameraAlignmentTracker _motionState;

    /// <summary>
    /// Per machine id, the number of enabled nodes whose thrust face is Left or Right.
    /// </summary>
    Dictionary<int, int> _sideFaceCounts;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IEngineNodeDB _nodesDB;

    public CubeMovementEngine()
    {
        _sideFaceCounts = new Dictionary<int, int>();
    }

    /// <summary>
    /// Supplies ComputeOffset, which adjusts each thrust vector by the part's height.
    /// </summary>
    [InjectAttribute]
    internal SwayController MotionSettings
    {
        private get { return _motionSettings; }
        set { _motionSettings = value; }
    }

    /// <summary>
    /// Source of the camera axes, the camera-control and strafing modes, and the signed angle and
    /// pitch error that the forces correct.
    /// </summary>
    [InjectAttribute]
    internal CameraAlignmentTracker MotionState
    {
        private get { return _motionState; }
        set { _motionState = value; }
    }

    public void Tick(float deltaTime)
    {
        GameNodeComponents metaCubeNode;
        int cnt;
        FasterReadOnlyListCast<INode, GameNodeComponents> nodesDB =
            this.GetNodesDB()
                .QueryNodes<GameNodeComponents
                >();
        // Cleared first so the counts describe only this tick; every machine seen gets an entry,
        // even one with no counting nodes.
        _sideFaceCounts.Clear();
        for (cnt = 0; cnt < nodesDB.Count; cnt++)
        {
            metaCubeNode = nodesDB[cnt];
            // Reset before input is read, so a node that skips input reading this tick carries no
            // stale value into the physics tick.
            metaCubeNode.Camera.received = 0f;
            if (!_sideFaceCounts.ContainsKey(metaCubeNode.EntityPart.GetMachineId()))
            {
                _sideFaceCounts.Add(metaCubeNode.EntityPart.GetMachineId(), 0);
            }

            if (!metaCubeNode.Trigger.disabled)
            {
                if (metaCubeNode.Transform
                        .GetThrustFace()
                    == CubeFace.Left ||
                    metaCubeNode.Transform
                            .GetThrustFace()
                        == CubeFace.Right)
                {
                    _sideFaceCounts[metaCubeNode.EntityPart.GetMachineId()]++;
                }
            }

            StunnableNode behaviourStatusNode;
            // Nodes whose machine id has no StunnableNode are skipped for both input and
            // particles, so their effects keep whatever state they had.
            if (this.GetNodesDB()
                .TryQueryNode<StunnableNode>(metaCubeNode.EntityPart.GetMachineId(),
                    out behaviourStatusNode))
            {
                if (!metaCubeNode.Trigger.disabled &&
                    !behaviourStatusNode.stunComponent.stunned)
                {
                    // Without camera control the strafe keys can override the thrust-face value.
                    // With it only the thrust face is read here, and the local player's force is
                    // built from raw input in the physics tick instead.
                    if (!MotionState.IsCameraControl())
                    {
                        ReadStrafeInput(metaCubeNode);
                    }
                    else
                    {
                        ReadFaceInput(metaCubeNode,
                            metaCubeNode.Transform
                                .GetThrustFace(),
                            true);
                    }

                    UpdateParticles(metaCubeNode);
                }
                else
                {
                    StopParticles(metaCubeNode);
                }
            }
        }
    }

    /// <summary>
    /// Consumes the received value that the last Tick left on each node, so input reading and force
    /// application happen in separate passes.
    /// </summary>
    void IPhysicallyTickable.PhysicsTick(float deltaTime)
    {
        FasterReadOnlyListCast<INode, GameNodeComponents> nodesDB =
            this.GetNodesDB()
                .QueryNodes<GameNodeComponents
                >();
        for (int cnt = 0; cnt < nodesDB.Count; ++cnt)
        {
            GameNodeComponents node = nodesDB[cnt];

            StunnableNode behaviourStatusNode;
            if (this.GetNodesDB()
                .TryQueryNode<StunnableNode>(node.EntityPart.GetMachineId(),
                    out behaviourStatusNode))
            {
                // Force goes only to parts that are on screen, enabled and not stunned, that have
                // a rigidbody, and that belong to the local player or an AI.
                if (!node.Network.offScreen &&
                    !node.Trigger.disabled &&
                    !behaviourStatusNode.stunComponent
                        .stunned &&
                    node.Audio.rb != null &&
                    (node.EntityPart.IsLocalPlayer() ||
                        node.EntityPart
                            .IsAI()))
                {
                    if (node.Input.isEnabled)
                    {
                        // Camera-relative force is limited to the local player; AI parts still use
                        // the single-direction path even under camera control.
                        if (MotionState.IsCameraControl() &&
                            node.EntityPart
                                .IsLocalPlayer())
                        {
                            ApplyCameraRelativeForce(node,
                                deltaTime);
                        }
                        else if (node.Camera.received != 0f)
                        {
                            ApplyDirectionalForce(node,
                                node.Camera
                                    .received);
                        }
                        else
                        {
                            // With no input this step, the force flag and stored direction are
                            // cleared and the acceleration ramp restarts, so the next push begins
                            // again from zero.
                            node.Ui.forceApplied =
                                false;
                            node.Ui
                                    .forceDirection =
                                UnityEngine
                                    .Vector3.zero;
                            if (node.Timer
                                    .GetAccelerationDelay()
                                > 0f)
                            {
                                node.Timer
                                        .accelerationPercent =
                                    0f;
                                node.Timer
                                        .startApplyForceTime =
                                    UnityEngine
                                        .Time
                                        .timeSinceLevelLoad;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds an input vector with x for forward/back, y for up/down and z for right/left; each is
    /// -1, 0 or 1, and opposite keys cancel. Input, turning and optional pitch thrust are then
    /// summed and handed to ApplyCombinedForce, which caps and ramps the total.
    /// </summary>
    void ApplyCameraRelativeForce(GameNodeComponents node, float deltaTime)
    {
        node.Ui.forceApplied = false;

        Vector3 force = Vector3.zero;
        CubeInput cubeInput = node.Animation.cubeInput;
        Vector3 input = Vector3.zero;
        if (cubeInput.Forward)
        {
            input.x += 1f;
        }

        if (cubeInput.Back)
        {
            input.x -= 1f;
        }

        if (cubeInput.Up)
        {
            input.y += 1f;
        }

        if (cubeInput.Down)
        {
            input.y -= 1f;
        }

        if (cubeInput.Right)
        {
            input.z += 1f;
        }

        if (cubeInput.Left)
        {
            input.z -= 1f;
        }

        Vector3 forward = MotionState.GetCameraForward();
        Vector3 right = MotionState.GetCameraRight();
        float characterRotation = MotionState.GetSignedAngle();
        SteeringNode bikeControlNode;
        // While a steering node reports steering, its heading replaces the camera angle, and the
        // camera axes are rotated about the rigidbody's up by the gap between the two. The analog
        // forward and strafe inputs replace x and z, while y keeps the key value. Example: heading
        // 30 with camera angle 10 rotates both axes by -20 degrees.
        if (this.GetNodesDB()
            .TryQueryNode<SteeringNode>(node.EntityPart.GetMachineId(),
                out bikeControlNode) &&
            bikeControlNode.steering
                .IsSteering())
        {
            characterRotation =
                bikeControlNode.steering
                    .GetHeading();
            float rotationDifference =
                characterRotation - MotionState.GetSignedAngle();
            Quaternion rotation =
                Quaternion.AngleAxis(-rotationDifference,
                    node.Audio.rb
                        .transform.up);
            forward = rotation * forward;
            right = rotation * right;
            input.x =
                bikeControlNode.steeringInput.GetForwardInput();
            input.z =
                bikeControlNode.steeringInput.GetStrafeInput();
        }

        force += ComputeInputForce(node,
            input,
            forward,
            right);
        force += ComputeTurningForce(node,
            characterRotation);
        // Pitch thrust and pitch damping are added only when vertical strafing is allowed.
        if (MotionState.AllowsVerticalStrafing())
        {
            force +=
                ComputePitchForce(node,
                    deltaTime);
            DampPitchRotation(node);
        }

        ApplyCombinedForce(node,
            force);
    }

    void ApplyDirectionalForce(GameNodeComponents node, float input)
    {
        node.Ui.forceApplied = false;
        Vector3 force;
        Transform t = node.Physics.Transform;
        Rigidbody rb = node.Audio.rb;
        // Input is the received value, normally -1 or 1 here because 0 takes the idle branch; -1
        // reverses the node's direction.
        Vector3 direction = node.Health.direction * input;
        float maxSpeed = node.Inventory.maxSpeed;
        // Speed is the velocity component along the push direction, clamped to 0..maxSpeed before
        // the curve, so moving against the push counts as zero speed.
        float speed =
            Vector3.Dot(rb.velocity,
                direction);
        float speedFactor =
            InterpolationMath.Evaluate(Mathf.Clamp(speed,
                0f,
                maxSpeed),
                maxSpeed,
                InterpollationCurve.SharpInverseSquare);
        force = direction * node.Health.GetForceMagnitude() * speedFactor;
        force =
            MotionSettings
                .ComputeOffset(force,
                    t.position.y);
        Debug.DrawRay(t.position,
            force * 0.01f,
            Color.green);
        // The flag is set when the magnitude exceeds 0.1, checked before the acceleration ramp
        // scales the force. A part therefore counts as pushing even while the ramp is near zero;
        // particles read this flag under camera control.
        if (force.sqrMagnitude > 0.01f)
        {
            node.Ui.forceApplied = true;
        }

        UpdateAcceleration(node,
            direction);
        force *= node.Timer.accelerationPercent;
        rb.AddForceAtPosition(force,
            t.position);
    }

    /// <summary>
    /// A linear ramp from 0 to 1 over the acceleration delay; a delay of zero or less leaves
    /// accelerationPercent unchanged. Example: delay 0.5 and 0.2 seconds since the start time give
    /// 0.4.
    /// </summary>
    void UpdateAcceleration(GameNodeComponents node, Vector3 direction)
    {
        if (node.Timer.GetAccelerationDelay() > 0f)
        {
            // A direction at or past 90 degrees from the previous one, or any direction after the
            // idle reset to zero, restarts the ramp.
            if (Vector3.Dot(direction,
                    node.Ui.forceDirection) <=
                0f)
            {
                node.Timer.startApplyForceTime =
                    Time.timeSinceLevelLoad;
            }

            node.Ui.forceDirection = direction;
            float elapsed =
                Time.timeSinceLevelLoad -
                node.Timer.startApplyForceTime;
            node.Timer.accelerationPercent =
                Mathf.Clamp01(elapsed /
                    node.Timer
                        .GetAccelerationDelay());
        }
    }

    /// <summary>
    /// Full thrust along the node's direction, height-adjusted by ComputeOffset before the scale is
    /// applied; a negative scale turns it into a pull.
    /// </summary>
    Vector3 ComputeThrust(GameNodeComponents node, float scale)
    {
        Transform t = node.Physics.Transform;
        Vector3 direction = node.Health.direction;
        Vector3 thrust = direction *
                         node.Health.GetForceMagnitude();
        thrust =
            MotionSettings
                .ComputeOffset(thrust,
                    t.position.y);
        thrust *= scale;
        Debug.DrawRay(t.position,
            thrust * 0.01f,
            Color.green);
        return thrust;
    }

    /// <summary>
    /// Caps the summed force at the node's force magnitude while keeping its direction. Example:
    /// magnitude 10 and a force of (30, 40, 0) becomes (6, 8, 0). The result is then scaled by the
    /// speed factor along that direction and by the acceleration ramp, and applied at the node's
    /// position.
    /// </summary>
    void ApplyCombinedForce(GameNodeComponents node, Vector3 force)
    {
        Transform transform = node.Physics.Transform;
        Rigidbody rigidbody = node.Audio.rb;
        // A near-zero sum normalises to zero, which gives zero speed and zero force and restarts
        // the ramp through UpdateAcceleration.
        Vector3 direction = force.normalized;
        float maxSpeed = node.Inventory.maxSpeed;
        float speed =
            Vector3.Dot(rigidbody.velocity,
                direction);
        float speedFactor =
            InterpolationMath.Evaluate(Mathf.Clamp(speed,
                0f,
                maxSpeed),
                maxSpeed,
                InterpollationCurve.SharpInverseSquare);
        if (force.sqrMagnitude >
            node.Health.GetForceMagnitude() *
            node.Health
                .GetForceMagnitude())
        {
            force = direction *
                node.Health.GetForceMagnitude()
                ;
        }

        force *= speedFactor;
        if (force.sqrMagnitude > 0.01f)
        {
            node.Ui.forceApplied = true;
        }

        UpdateAcceleration(node,
            direction);
        force *= node.Timer.accelerationPercent;
        rigidbody.AddForceAtPosition(force,
            transform.position);
    }

    /// <summary>
    /// Adds one axis contribution per input component. Forward uses the camera forward when
    /// sideways driving is allowed and the rigidbody's own forward otherwise. Right always uses the
    /// possibly steering-rotated right. Vertical uses the camera up or the world up.
    /// </summary>
    Vector3 ComputeInputForce(GameNodeComponents node, Vector3 input, Vector3 forward, Vector3 right)
    {
        Vector3 result = Vector3.zero;
        Vector3 direction = node.Health.direction;
        if (MotionState.AllowsSidewaysDriving())
        {
            result +=
                ComputeAxisForce(node,
                    direction,
                    forward,
                    input.x);
        }
        else
        {
            Transform transform = node.Audio.rb.transform;
            result +=
                ComputeAxisForce(node,
                    direction,
                    transform.forward,
                    input.x);
        }

        result += ComputeAxisForce(node, direction, right, input.z);
        if (MotionState.AllowsVerticalStrafing())
        {
            result +=
                ComputeAxisForce(node,
                    direction,
                    MotionState.GetCameraUp(),
                    input.y);
        }
        else
        {
            result +=
                ComputeAxisForce(node,
                    direction,
                    Vector3.up,
                    input.y);
        }

        return result;
    }

    Vector3 ComputeAxisForce(GameNodeComponents node, Vector3 direction, Vector3 axis, float input)
    {
        Vector3 result = Vector3.zero;
        float alignment = Vector3.Dot(axis, direction);
        // A thruster nearly perpendicular to the axis (absolute dot below 0.1) contributes
        // nothing.
        if (Mathf.Abs(alignment) < 0.1f)
        {
            return result;
        }

        // Mathf.Sign returns 1 for zero, so zero input passes the check but yields a zero-scaled
        // thrust. Parts other than MechWalker only push along their own direction; MechWalker
        // parts may also pull. Example: alignment 0.8 and input -1 give sign -1, so only a
        // MechWalker adds thrust, scaled by -0.8.
        float sign = Mathf.Sign(alignment * input);
        if (node.Score.type ==
            ControlKind
                .MechWalker ||
            sign > 0f)
        {
            result += ComputeThrust(node,
                alignment * input);

            Debug.DrawRay(node.Physics
                    .Transform.position,
                result * 0.01f,
                Color.green);
        }

        return result;
    }

    Vector3 ComputeTurningForce(GameNodeComponents node, float angle)
    {
        Vector3 result = Vector3.zero;
        float absAngle = Mathf.Abs(angle);
        if (MotionState.IsAngleAbove(angle,
            1f))
        {
            if (node.Transform
                .
                GetThrustFace() ==
                CubeFace.Left ||
                node.Transform
                    .
                    GetThrustFace() ==
                    CubeFace.Right)
            {
                // Works out to the absolute angle minus 5, clamped to 0..1. An angle of 5 or below
                // gives 0, 5.4 gives 0.4, and 6 or more gives full thrust.
                float strength = (absAngle - 5f) / 5f;
                strength *= 5f;
                strength =
                    Mathf.Clamp01(strength);
                float turnAngle = angle;
                float faceSign;
                // Left faces push for positive angles and Right faces for negative ones; the
                // opposite face contributes only on a MechWalker, as a pull. Example: angle -8 on
                // a Right face gives sign +1 and full thrust.
                if (node.Transform
                        .
                        GetThrustFace() ==
                    CubeFace.Left)
                {
                    faceSign = 1f;
                }
                else
                {
                    faceSign = -1f;
                }

                float sign =
                    Mathf.Sign(turnAngle *
                        faceSign);
                if (node.Score.type ==
                    ControlKind
                        .MechWalker ||
                    sign > 0f)
                {
                    result += ComputeThrust(node,
                        strength *
                        sign);
                }
            }
        }

        return result;
    }

    Vector3 ComputePitchForce(GameNodeComponents node, float deltaTime)
    {
        Vector3 result = Vector3.zero;
        float absPitch =
            Mathf.Abs(MotionState.GetPitchDifference());
        // Below a pitch error of 0.085 no pitch thrust is produced, and only DampPitchRotation
        // acts.
        if (absPitch > 0.085f)
        {
            if (
                node.Transform.GetPitchFace()
                ==
                CubeFace.Up ||
                node.Transform.GetPitchFace() ==
                CubeFace.Down)
            {
                Rigidbody rigidbody = node.Audio.rb;
                float pitchDifference =
                    MotionState.GetPitchDifference();
                // Targets an angular speed about the local x axis that is proportional to the
                // error, then finds the angular acceleration needed to reach it within one step of
                // deltaTime.
                float targetAngularSpeed = -5f * pitchDifference;
                float angularSpeed =
                    rigidbody
                        .transform
                        .InverseTransformVector(rigidbody.angularVelocity)
                        .x;
                float angularAcceleration =
                    (targetAngularSpeed - angularSpeed) / deltaTime;
                Vector3 angularAccelerationVector =
                    rigidbody
                        .transform
                        .right *
                    angularAcceleration;
                // Turns that acceleration into world torque through the inertia tensor: the
                // acceleration is rotated into the tensor's principal frame, scaled, and rotated
                // back.
                Quaternion rotation =
                    rigidbody
                        .transform
                        .rotation *
                    rigidbody
                        .inertiaTensorRotation;
                Vector3 torque =
                    rotation *
                    Vector3.Scale(rigidbody
                            .inertiaTensor,
                        Quaternion.Inverse(rotation) *
                        angularAccelerationVector);
                // The force is the torque divided by the distance from the centre of mass to this
                // part, then split evenly across the machine's faces with the same pitch face.
                // Example: 40 needed, 4 up faces and force magnitude 20 give 10 per face and
                // strength 0.5.
                float leverArm =
                    (rigidbody.worldCenterOfMass -
                        node.Physics
                            .Transform.position)
                    .magnitude;
                float requiredForce =
                    (torque /
                     leverArm)
                    .magnitude;
                int upFaceCount =
                    node.Effects.GetUpFaceCount()
                    ;
                int downFaceCount =
                    node.Effects.GetDownFaceCount()
                    ;
                int faceCount;
                if (node.Transform
                        .
                        GetPitchFace() ==
                    CubeFace.Up)
                {
                    faceCount = upFaceCount;
                }
                else
                {
                    faceCount =
                        downFaceCount;
                }

                int sharingCount = faceCount;
                float pitchSign = pitchDifference;
                float faceSign;
                if (node.Transform
                        .
                        GetPitchFace() ==
                    CubeFace.Up)
                {
                    faceSign = 1f;
                }
                else
                {
                    faceSign = -1f;
                }

                float sign =
                    Mathf.Sign(pitchSign *
                        faceSign);
                // Same sign rule as the other thrusts: Up faces push for a positive error and Down
                // faces for a negative one, unless the part is a MechWalker.
                if (node.Score.type ==
                    ControlKind
                        .MechWalker ||
                    sign > 0f)
                {
                    requiredForce *=
                        1f / sharingCount;
                    float strength =
                        requiredForce /
                        node.Health.GetForceMagnitude();
                    strength = Mathf.Clamp01(strength);
                    result += ComputeThrust(node,
                        strength *
                        sign);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Applies a velocity-change torque against the pitch rate, so the inertia tensor plays no
    /// part. Each part applies a 1/(up + down faces) share, which adds up to one full step across
    /// those faces; with no such faces the share is 0. Errors below 0.085 use the min range factor
    /// and errors below 0.17 the max range factor, while larger errors get no damping.
    /// </summary>
    void DampPitchRotation(GameNodeComponents node)
    {
        Rigidbody rigidbody = node.Audio.rb;
        float pitchVelocity =
            Vector3.Dot(rigidbody.angularVelocity,
                rigidbody
                    .transform
                    .right);
        if (node.Transform.GetPitchFace() == CubeFace.Up ||
            node.Transform.GetPitchFace() ==
            CubeFace.Down)
        {
            if (Mathf.Abs(pitchVelocity) >
                0.01f)
            {
                float pitchDifference =
                    MotionState.GetPitchDifference();
                float absPitch =
                    Mathf.Abs(pitchDifference);
                Vector3 torque =
                    Vector3.zero;
                int faceCount =
                    node.Effects.GetUpFaceCount()
                    +
                    node.Effects.GetDownFaceCount()
                    ;
                float share =
                    0f;
                if (faceCount > 0)
                {
                    share = 1f /
                            faceCount;
                }

                if (absPitch < 0.085f)
                {
                    torque = rigidbody
                                 .transform.right *
                             pitchVelocity *
                             -node.Spawn.GetMinRange() *
                             share;
                }
                else if (absPitch < 0.17f)
                {
                    torque = rigidbody
                                 .transform.right *
                             pitchVelocity *
                             -node.Spawn.GetMaxRange() *
                             share;
                }

                rigidbody
                    .AddTorque(torque,
                        ForceMode
                            .VelocityChange);
            }
        }
    }

    /// <summary>
    /// Strafe keys overwrite the thrust-face value instead of adding to it, and the later
    /// assignment wins. On a Left strafe face StrafeLeft beats a MechWalker's StrafeRight; on a
    /// Right face a MechWalker's StrafeLeft beats StrafeRight.
    /// </summary>
    void ReadStrafeInput(GameNodeComponents node)
    {
        ReadFaceInput(node,
            node.Transform
                .GetThrustFace(),
            true);
        if (node.Transform
                .GetStrafeFace() ==
            CubeFace.Left)
        {
            if (node.Score.type ==
                    ControlKind
                        .MechWalker &&
                node.Animation.cubeInput.StrafeRight)
            {
                node.Camera
                    .received = -1f;
            }

            if (node.Animation.cubeInput.StrafeLeft)
            {
                node.Camera
                    .received = 1f;
            }
        }
        else if (node.Transform
                     .
                     GetStrafeFace() ==
                 CubeFace.Right)
        {
            if (node.Animation.cubeInput.StrafeRight)
            {
                node.Camera
                    .received = 1f;
            }

            if (node.Score.type ==
                    ControlKind
                        .MechWalker &&
                node.Animation.cubeInput.StrafeLeft)
            {
                node.Camera
                    .received = -1f;
            }
        }
    }

    /// <summary>
    /// Each face gives +1 for its matching key, and MechWalker parts also get -1 from the opposite
    /// key, so pressing both yields 0. Both callers pass allowVertical as true, so Up and Down
    /// faces are always read.
    /// </summary>
    void ReadFaceInput(GameNodeComponents node, CubeFace face, bool allowVertical)
    {
        node.Camera.received = 0f;
        switch (face)
        {
            case CubeFace
                .Up:
                if (allowVertical ||
                    MotionState
                        .AllowsVerticalStrafing())
                {
                    if (node.Score.type ==
                            ControlKind
                                .MechWalker &&
                        node.Animation.cubeInput.Down)
                    {
                        node.Camera.received -= 1f;
                    }

                    if (node.Animation.cubeInput.Up)
                    {
                        node.Camera
                            .received += 1f;
                    }
                }

                break;
            case CubeFace
                .Down:
                if (allowVertical ||
                    MotionState
                        .AllowsVerticalStrafing())
                {
                    if (node.Animation.cubeInput.Down)
                    {
                        node.Camera
                            .received += 1f;
                    }

                    if (node.Score.type ==
                            ControlKind
                                .MechWalker &&
                        node.Animation.cubeInput.Up)
                    {
                        node.Camera.received -= 1f;
                    }
                }

                break;
            case CubeFace
                .Front:
                if (node.Animation.cubeInput.Forward)
                {
                    node.Camera.received += 1f;
                }

                if (node.Score.type ==
                        ControlKind
                            .MechWalker &&
                    node.Animation.cubeInput.Back)
                {
                    node.Camera.received -= 1f;
                }

                break;
            case CubeFace
                .Back:
                if (node.Animation.cubeInput.Back)
                {
                    node.Camera.received += 1f;
                }

                if (node.Score.type ==
                        ControlKind
                            .MechWalker &&
                    node.Animation.cubeInput.Forward)
                {
                    node.Camera.received -= 1f;
                }

                break;
            case CubeFace
                .Right:
                if (node.Animation.cubeInput.Right)
                {
                    node.Camera.received += 1f;
                }

                if (node.Score.type ==
                        ControlKind
                            .MechWalker &&
                    node.Animation.cubeInput.Left)
                {
                    node.Camera.received -= 1f;
                }

                break;
            case CubeFace
                .Left:
                if (node.Score.type ==
                        ControlKind
                            .MechWalker &&
                    node.Animation.cubeInput.Right)
                {
                    node.Camera.received -= 1f;
                }

                if (node.Animation.cubeInput.Left)
                {
                    node.Camera
                        .received += 1f;
                }

                break;
        }
    }

    void UpdateParticles(GameNodeComponents node)
    {
        bool isRepairing = true;
        // Effects go off when the part is off screen, has no input, pushed no force in the last
        // physics step under camera control, is input-disabled, or is disabled; the last test
        // compares against a constant true.
        bool particlesShouldBeDisabled =
            node.Network
                .offScreen ||
            (!MotionState
                 .IsCameraControl() &&
             node.Camera
                 .received ==
             0f) ||
            (MotionState
                 .IsCameraControl() &&
             !node.Ui.forceApplied) ||
            !node.Input
                .isEnabled ||
            node.Trigger.disabled ==
            isRepairing;
        for (int cnt = 0;
            cnt <
            node.Ai.GetParticleSystems().Length;
            ++cnt)
        {
            ParticleSystem particleSystem =
                node.Ai.GetParticleSystems()[
                    cnt];
            // The emission state array mirrors each particle system by index, so Play and Stop are
            // called only when the state changes.
            if (particleSystem != null)
            {
                if (particlesShouldBeDisabled)
                {
                    if (node.Ai
                        .GetEmissionStates()[
                            cnt])
                    {
                        particleSystem
                            .Stop();
                        node.Ai.GetEmissionStates()[
                                cnt] =
                            false;
                    }
                }
                else if (!node.Ai
                        .GetEmissionStates()[
                            cnt])
                {
                    particleSystem
                        .Play();
                    node.Ai.GetEmissionStates()[
                            cnt] =
                        true;
                }
            }
        }
    }

    /// <summary>
    /// Stops only the systems currently marked as emitting; Tick calls it when the machine is
    /// disabled or stunned.
    /// </summary>
    void StopParticles(GameNodeComponents node)
    {
        for (int cnt = 0;
            cnt <
            node.Ai.GetParticleSystems().Length;
            ++cnt)
        {
            ParticleSystem particleSystem =
                node.Ai.GetParticleSystems()[
                    cnt];
            if (particleSystem != null &&
                node.Ai.GetEmissionStates()[
                    cnt])
            {
                particleSystem.Stop();
                node.Ai.GetEmissionStates()[
                        cnt] =
                    false;
            }
        }
    }

    IEngineNodeDB GetNodesDB()
    {
        return _nodesDB;
    }

    /// <summary>
    /// Write-only, and the only place the node database is assigned; every query in this class goes
    /// through GetNodesDB.
    /// </summary>
    public IEngineNodeDB nodesDB
    {
        set { _nodesDB = value; }
    }
}
