/*
 * Each physics step, reads a machine's aerofoil settings and input and turns them into forces and
 * torques on the machine's rigidbody. Add caches the node, its rigidbody and its transform, then
 * starts a task routine on the physics scheduler; Remove stops it. Each pass of Execute copies the
 * component's values into fields, which the Apply methods then read in a fixed order. Animate
 * writes speedRatio back to the component, so the value it writes is picked up by the next pass.
 * Several steps pass their vector through the injected GroundProbe with the ship's height before
 * applying it.
 */
using System.Collections;
using Simulation.Hardware.Movement.Aerofoil;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

/// <summary>
/// Applies the aerofoil forces of a machine to its rigidbody
/// </summary>
internal sealed class AerofoilForceEngine : SingleNodeEngine<MachineNode8>
{
    public AerofoilForceEngine()
    {
        // The routine is created once and only started in Add, so no forces are applied until a
        // node is added.
        _runner = TaskRunner.Instance.AllocateNewTaskRoutine().SetScheduler(StandardSchedulers.physicScheduler).SetEnumerator(Execute());
    }

    /// <summary>
    /// This engine keeps a single node: a second Add replaces the cached node, rigidbody and
    /// transform.
    /// </summary>
    protected override void Add(MachineNode8 node)
    {
        _node = node;
        _rigid = _node.Team.rb;
        _shipTransform = _node.Position.Transform;
        this._runner.Start();
    }

    protected override void Remove(MachineNode8 node)
    {
        this._runner.Stop();
        _node = null;
    }

    [Inject]
    internal SwayController GroundProbe { private get; set; }

    /// <summary>
    /// Runs once per physics step while a rigidbody is cached. Passes with no aerofoils apply
    /// nothing and yield at once.
    /// </summary>
    IEnumerator Execute()
    {
        while (_rigid != null)
        {
            IMachineAerofoilComponent machineAerofoilComponent = _node.Aerofoil;

            if (machineAerofoilComponent.numAerofoils <= 0)
            {
                yield return null;
                continue;
            }

            _rudderSpeed = machineAerofoilComponent.rudderSpeed;
            _barrelSpeed = machineAerofoilComponent.barrelSpeed;
            _speedRatio = machineAerofoilComponent.speedRatio;
            _elevationSpeed = machineAerofoilComponent.elevationSpeed;
            // Squaring the capacity ratio makes low ratios fall off fast: 0.5 gives 0.25.
            _liftSpeedRatioThreshold = Mathf.Pow(machineAerofoilComponent.liftCapacityRatio, 2f);
            // Flooring means a ratio below 1 gives 0, which turns off both lift and VTOL; a ratio
            // of 1.7 gives 1.
            _liftStability = Mathf.Floor(machineAerofoilComponent.liftCapacityRatio);
            _lateralForceOffset = machineAerofoilComponent.lateralForceOffset;
            _lateralForceCap = machineAerofoilComponent.lateralCapacityRatio;
            _thrust = machineAerofoilComponent.thrust;
            _rudder = machineAerofoilComponent.rudderCapacityRatio;
            _torqueCap = machineAerofoilComponent.stopperCapacityRatio;
            _bankSpeed = machineAerofoilComponent.bankSpeed;
            _rudder = machineAerofoilComponent.rudderCapacityRatio;
            _barrelOffset = machineAerofoilComponent.barrelOffset;
            _elevationOffset = machineAerofoilComponent.elevationOffset;
            _vtolVelocity = machineAerofoilComponent.vtolVelocity;
            _aDrag = machineAerofoilComponent.aDragParams;
            _inputVector = machineAerofoilComponent.aerofoilInput;

            Animate();
            ApplyBarrelRoll();
            ApplyUpForce();
            ApplyTorque();
            ApplyLift();
            ApplyDrag();
            ApplyThrust();
            ApplyVTOL();
            ApplyLateralForce();
            ApplyAngularVelocityDrag();

            yield return null;
        }
    }

    /// <summary>
    /// Maps forward speed onto 0..1 at 10 units per second: a forward speed of 5 gives 0.5, and 20
    /// or -20 both give 1.
    /// </summary>
    void Animate()
    {
        _node.Aerofoil.speedRatio = Mathf.Clamp01(Mathf.Abs(Vector3.Dot(_rigid.velocity, _shipTransform.forward) / 10f));
    }

    /// <summary>
    /// Rolls the ship towards a bank angle set by the horizontal input.
    /// </summary>
    void ApplyBarrelRoll()
    {
        Vector3 flatForward = Vector3.ProjectOnPlane(_shipTransform.forward, Vector3.up).normalized;
        Vector3 flatShipRight = Vector3.Cross(flatForward, -Vector3.up);

        Vector3 shipRight = _shipTransform.right;
        // Mathf.Clamp checks the lower bound first, so this works out as max(speedRatio, 0.75):
        // 0.5 gives 0.75 and 0.9 stays 0.9.
        float qualityBarrelRatio = Mathf.Clamp(_speedRatio, 0.75f, _speedRatio);

        float angle = Vector3.Dot(Vector3.Cross(_shipTransform.forward, flatShipRight), shipRight);
        float max = -_inputVector.x * 0.9f * qualityBarrelRatio;
        // The difference between the target and the current roll, scaled by the combined barrel
        // and rudder speed, sets the strength of the push.
        float diff = (max - angle) * qualityBarrelRatio * (_barrelSpeed + _rudderSpeed);

        Vector3 torque = _shipTransform.up * diff;

        Vector3 shipCenterOfMass = _rigid.worldCenterOfMass;

        Vector3 torqueOffset = shipRight * (_barrelOffset * 10f);
        // The two equal and opposite forces sit either side of the centre of mass along the right
        // axis. Together they form a couple, which turns the ship without adding any net linear
        // force. The lever arm is barrelOffset times 10.
        _rigid.AddForceAtPosition(torque, shipCenterOfMass + torqueOffset, ForceMode.Acceleration);
        _rigid.AddForceAtPosition(-torque, shipCenterOfMass - torqueOffset, ForceMode.Acceleration);
    }
    
    /// <summary>
    /// Pitches the ship towards an angle set by the vertical input, using the same couple as the
    /// barrel roll but offset along the forward axis.
    /// </summary>
    void ApplyUpForce()
    {
        Vector3 shipRight = _shipTransform.right;
        Vector3 planeNormal = Vector3.Cross(shipRight, Vector3.up).normalized;

        Vector3 wingUp = _shipTransform.up;
        float angle = Vector3.Dot(wingUp, planeNormal);
        Vector3 shipForward = _shipTransform.forward;
        // Adding 5 * forward shifts the sign test, so the input only reverses when the ship moves
        // backward faster than 5 units per second. A forward speed of -3 gives +2, so there is no
        // flip; -8 gives -3, which flips it.
        float maxAngle = (-_inputVector.y * Mathf.Sign(Vector3.Dot(_rigid.velocity + 5f * shipForward, shipForward))) * 0.85f * _speedRatio;
        float angleDiff = (angle - maxAngle) * _speedRatio * _elevationSpeed;
        Vector3 torque = wingUp * angleDiff;

        Vector3 shipCenterOfMass = _rigid.worldCenterOfMass;

        Vector3 torqueOffset = shipForward * (_elevationOffset * 10f);
        _rigid.AddForceAtPosition(torque, shipCenterOfMass + torqueOffset, ForceMode.Acceleration);
        _rigid.AddForceAtPosition(-torque, shipCenterOfMass - torqueOffset, ForceMode.Acceleration);
    }

    /// <summary>
    /// Sets a yaw-rate target from how far the right axis tilts out of the horizontal. It applies
    /// the gap between that target and the current angular velocity y, which damps the yaw towards
    /// the target. The target's sign follows the direction of forward travel.
    /// </summary>
    void ApplyTorque()
    {
        float rightDot = Vector3.Dot(Vector3.up, _shipTransform.right);
        float maxWingAngle = -1 * rightDot * _bankSpeed * Mathf.Sign(Vector3.Dot(_rigid.velocity, _shipTransform.forward));

        Vector3 torque = new Vector3(0, maxWingAngle - _rigid.angularVelocity.y, 0);
        _rigid.AddTorque(torque, ForceMode.Acceleration);
    }

    void ApplyLift()
    {
        // A level ship gives 1. A ship on its side still keeps 0.4 of its lift.
        float upwindDependance = Mathf.Clamp01(Mathf.Abs(_shipTransform.up.y) + 0.4f);
        // The lift cancels gravity in proportion to stability and speed: stability 1, speedRatio 1
        // and level flight exactly offset gravity.
        Vector3 lift = -Physics.gravity * (_liftStability * _speedRatio * upwindDependance);
        lift = GroundProbe.ComputeOffset(lift, _shipTransform.position.y);
        _rigid.AddForce(lift, ForceMode.Acceleration);
    }

    void ApplyDrag()
    {
        // Drag is worked out per local axis: sideways scaled by clamp01(rudder + lift threshold),
        // vertical by the lateral cap and forward by the stopper cap.
        Vector3 localVelocity = _shipTransform.InverseTransformVector(_rigid.velocity);
        Vector3 dragVelocity = new Vector3(-localVelocity.x * Mathf.Clamp01(_rudder + _liftSpeedRatioThreshold), -localVelocity.y * _lateralForceCap, -localVelocity.z * _torqueCap) * 0.05f;
        Vector3 dragForce = _shipTransform.TransformVector(dragVelocity);
        dragForce = GroundProbe.ComputeOffset(dragForce, _shipTransform.position.y);
        // VelocityChange removes 5% of each scaled component every step. With a local sideways
        // speed of 10 and a factor of 1, the step takes off 0.5.
        _rigid.AddForce(dragForce, ForceMode.VelocityChange);
    }

    void ApplyThrust()
    {
        Vector3 thrust = _shipTransform.forward * (_inputVector.z * _thrust * Mathf.Clamp01(_liftSpeedRatioThreshold + _rudder));
        thrust = GroundProbe.ComputeOffset(thrust, _shipTransform.position.y);
        // When the input or the thrust is zero, the product is zero and no force call is made.
        if (thrust.sqrMagnitude > 0f)
        {
            _rigid.AddForce(thrust, ForceMode.Acceleration);
        }
    }

    /// <summary>
    /// Weighted by 1 - speedRatio, so this vertical control is strongest when the ship is nearly
    /// still.
    /// </summary>
    void ApplyVTOL()
    {
        float inverseSpeedRatio = 1f - _speedRatio;
        float upwindDependance = Mathf.Abs(_shipTransform.up.y);
        float verticalVelocity = _rigid.velocity.y;
        float unclampedAcceleration = inverseSpeedRatio * _liftStability * upwindDependance * 30 * _inputVector.y;
        // Drives the vertical velocity towards the target and clamps it to ±vtolVelocity. With no
        // input the target is 0, so vertical motion is damped. Example: speedRatio 0, stability 1,
        // level, input 1 gives 30; at a vertical speed of 2 that leaves 28, which a vtolVelocity
        // of 10 clamps to 10.
        Vector3 acceleration = Vector3.up * Mathf.Clamp(unclampedAcceleration - verticalVelocity, -_vtolVelocity, _vtolVelocity);
        acceleration = GroundProbe.ComputeOffset(acceleration, _shipTransform.position.y);
        _rigid.AddForce(acceleration, ForceMode.Acceleration);
    }

    void ApplyLateralForce()
    {
        if (_lateralForceOffset != Vector3.zero)
        {
            // Grows with speed: an offset of magnitude 2 at speed 20 gives 2.
            float magnitude = _lateralForceOffset.magnitude * _rigid.velocity.magnitude * 0.05f;
            Vector3 shipCenterOfMass = _rigid.worldCenterOfMass;
            Vector3 wingUp = _shipTransform.up;
            // The offset is made unit length before it is mapped to world space, so it sets only
            // the direction of the lever arm and not its length.
            Vector3 worldCenterOfMassOffset = _shipTransform.TransformDirection(_lateralForceOffset.normalized);
            _rigid.AddForceAtPosition(wingUp * magnitude, shipCenterOfMass + worldCenterOfMassOffset, ForceMode.Acceleration);
            _rigid.AddForceAtPosition(wingUp * -magnitude, shipCenterOfMass - worldCenterOfMassOffset, ForceMode.Acceleration);
        }
    }

    /// <summary>
    /// Raises the rigidbody's angular drag to the largest configured value but never lowers it.
    /// </summary>
    void ApplyAngularVelocityDrag()
    {
        if (_aDrag != null)
        {
            float maxDrag = Mathf.Max(_aDrag);
            if (_rigid.angularDrag < maxDrag)
            {
                _rigid.angularDrag = maxDrag;
            }
        }
    }

    MachineNode8 _node;
    Rigidbody _rigid;
    float _rudderSpeed;
    float _speedRatio;
    float _barrelSpeed;
    Transform _shipTransform;
    float _elevationSpeed;
    float _liftSpeedRatioThreshold;
    float _liftStability;
    Vector3 _lateralForceOffset;
    float _lateralForceCap;
    float _thrust;
    float _torqueCap;
    float _bankSpeed;
    float _rudder;
    float _barrelOffset;
    float _elevationOffset;
    float _vtolVelocity;
    float[] _aDrag;
    Vector3 _inputVector;
    ITaskRoutine _runner;
}
