/*
 * Simulates wheeled vehicle handling in a loop on Svelto's physics scheduler. Wheel and car nodes
 * arrive through Add and Remove, and wheels are grouped by the machine ID of their chassis. Each
 * loop pass first snapshots transforms, rigidbody state, inputs and wheel ground hits into node
 * fields. Simulate then turns those snapshots into steering, drive, braking, anti-roll, slip and
 * damping results queued as command structs, and ApplyForceChanges pushes the queued commands onto
 * rigidbodies and wheel colliders. A per-car dirty flag, set whenever wheels are added, removed or
 * disabled, makes the next Simulate recompute steering limits, averaged drive values, wheel
 * sorting and axle pairing before using them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Simulation;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

internal sealed class VehiclePhysicsEngine : INodesEngine, IQueryableNodeEngine, ICallBackOnAddEngine
{
    /// <summary>
    /// Supplies IsCameraControl, which switches local-player steering between keyboard-style
    /// limits, camera-driven input and camera-angle clamping in UpdateSteeringLimits, ReadInput and
    /// UpdateSteering.
    /// </summary>
    [Inject] internal CameraAlignmentTracker Context { private get; set; }

    /// <summary>
    /// Set by the ECS framework; every car-bundle query, wheel-node lookup and dirty-flag lookup in
    /// this class goes through the stored database.
    /// </summary>
    public IEngineNodeDB nodesDB { set { _nodesDB = value; } }

    readonly WaitForFixedUpdate _wait = new WaitForFixedUpdate();

    IEngineNodeDB _nodesDB;

    /// <summary>
    /// Scratch list shared by all cars: SortWheelsByDistance fills it for one car and
    /// PairTrailingWheels reads it straight after, so the two calls must stay adjacent and target
    /// the same car.
    /// </summary>
    FasterList<VehicleNode8> _sortedWheels;

    /// <summary>
    /// Wheel nodes per chassis machine ID, holding every wheel added for that car whether enabled
    /// or not; most per-car steps iterate this list.
    /// </summary>
    ThreadSafeDictionary<int, FasterList<VehicleNode8>> _leadWheelNodes;
    /// <summary>
    /// Per machine ID, wheels paired into axles by PairTrailingWheels and stored right then left,
    /// so the count is always even; AntiRollApply relies on that to step by two.
    /// </summary>
    ThreadSafeDictionary<int, FasterList<VehicleNode8>> _trailingWheelNodes;
    DistanceComparer                                    _wheelComparer;

    /// <summary>
    /// One input vector per car, filled by ReadPhysicsState in QueryNodes order and read by
    /// Simulate with the same index, so both calls must see the same car list within a pass; x is
    /// used as throttle and y as steering.
    /// </summary>
    FasterListThreadSafe<Vector3>     _carInputs;
    /// <summary>
    /// Command queues filled by Simulate and drained by ApplyForceChanges; Simulate clears them at
    /// its start, so each application carries only the current pass's requests.
    /// </summary>
    FasterList<ForceCommand>          _addForceAtPosRequests;
    FasterList<ForceCommand>          _addForceRequests;
    FasterList<WheelCommand>          _setWheelPropertyRequests;
    FasterList<TorqueCommand>         _applyTorqueChangeRequests;
    FasterList<SteerCommand>          _setWheelColliderSteering;
    PhysicsStepEnumerator             _physicsStep;
    /// <summary>
    /// Number of registered car bundles; the fixed-step task runs only while this is above zero.
    /// </summary>
    int                               _carCount;
    /// <summary>
    /// Fixed delta time captured at the start of each loop pass, so Simulate and
    /// PhysicsStepEnumerator use the same value.
    /// </summary>
    float _dt;
    ITaskRoutine _fixedStepTask;
    /// <summary>
    /// Cleared at the start of Simulate and set at its end, each time followed by a memory barrier.
    /// SyncWithFrame therefore only applies commands from a finished Simulate pass.
    /// </summary>
    volatile bool _jobResult;
    /// <summary>
    /// Set by SyncWithFrame after it applies a batch of commands.
    /// </summary>
    bool         _applyResult;

    public void Ready()
    {
        _sortedWheels               = new FasterList<VehicleNode8>(20);
        _leadWheelNodes             = new ThreadSafeDictionary<int, FasterList<VehicleNode8>>(20);
        _trailingWheelNodes         = new ThreadSafeDictionary<int, FasterList<VehicleNode8>>(20);
        _wheelComparer              = new DistanceComparer();
        _carInputs                  = new FasterListThreadSafe<Vector3>(new FasterList<Vector3>());
        _addForceAtPosRequests      = new FasterList<ForceCommand>(20);
        _addForceRequests           = new FasterList<ForceCommand>(20);
        _setWheelPropertyRequests   = new FasterList<WheelCommand>(20);
        _applyTorqueChangeRequests  = new FasterList<TorqueCommand>(20);
        _setWheelColliderSteering   = new FasterList<SteerCommand>(20);
        _physicsStep                = new PhysicsStepEnumerator(this);
        // The task is built here but not started; Add starts it when the first car bundle arrives,
        // and it runs FixedStepLoop on Svelto's physics scheduler.
        _fixedStepTask = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumerator(FixedStepLoop()).SetScheduler(StandardSchedulers.physicScheduler);
    }

    /// <summary>
    /// Routes wheel nodes to AddWheel and counts any other accepted node as a car. The
    /// post-increment test starts the fixed-step task only on the transition from zero cars to one.
    /// </summary>
    public void Add(INode car)
    {
        VehicleNode8 wheel = car as VehicleNode8;
        if (wheel != null)
            AddWheel(wheel);
        else if (_carCount++ == 0)
            _fixedStepTask.ThreadSafeStart(null, null);
    }

    /// <summary>
    /// Mirror of Add: wheel nodes go to RemoveWheel, and the task stops when the car count falls
    /// back to zero. For example, removing the last of two cars takes the count from 1 to 0 and
    /// stops it.
    /// </summary>
    public void Remove(INode car)
    {
        VehicleNode8 wheel = car as VehicleNode8;
        if (wheel != null)
            RemoveWheel(wheel);
        else if ((_carCount -= 1) == 0)
            _fixedStepTask.Stop();
    }

    /// <summary>
    /// Declares the two node types this engine receives; Add and Remove treat anything that is not
    /// a VehicleNode8 as a NodeBundle car.
    /// </summary>
    public Type[] AcceptedNodes() { return new Type[] {typeof(VehicleNode8), typeof(NodeBundle)}; }

    /// <summary>
    /// Files the wheel under its chassis machine ID, creating both the lead list and the trailing
    /// list on the first wheel of that machine. It then marks the car dirty, so the next Simulate
    /// re-sorts and re-pairs its wheels with the newcomer included.
    /// </summary>
    void AddWheel(VehicleNode8 entityEntityView)
    {
        int rbEntityID = entityEntityView.Chassis.GetMachineId();
        if (_leadWheelNodes.ContainsKey(entityEntityView.Chassis.GetMachineId()) == false)
        {
            _leadWheelNodes[rbEntityID]     = new FasterList<VehicleNode8>();
            _trailingWheelNodes[rbEntityID] = new FasterList<VehicleNode8>();
        }
        _leadWheelNodes[rbEntityID].Add(entityEntityView);

        MarkCarDirty(rbEntityID);

        // Subscribes to the disabled flag, so later enable or disable changes also mark the car
        // dirty; RemoveWheel unsubscribes the same handler.
        entityEntityView.Weapons.isPartDisabled.NotifyOnValueSet(OnWheelDisableChange);
    }

    /// <summary>
    /// Removes the wheel from its machine's lead list and drops the entry once it is empty, after
    /// which Simulate skips that car because TryGetValue fails.
    /// </summary>
    void RemoveWheel(VehicleNode8 entityEntityView)
    {
        int rbEntityID = entityEntityView.Chassis.GetMachineId();
        if (_leadWheelNodes.ContainsKey(entityEntityView.Chassis.GetMachineId()))
        {
            _leadWheelNodes[rbEntityID].UnorderedRemove(entityEntityView);
            if (_leadWheelNodes[rbEntityID].Count == 0)
                _leadWheelNodes.Remove(rbEntityID);
        }

        MarkCarDirty(rbEntityID);

        entityEntityView.Weapons.isPartDisabled.StopNotify(OnWheelDisableChange);
    }

    /// <summary>
    /// Handles a wheel's disabled flag changing. The ID is looked up as a wheel node, its parent
    /// car is marked dirty so averages and pairing are rebuilt, and the wheel's stored steering
    /// angle and collider steering angle are reset to zero.
    /// </summary>
    void OnWheelDisableChange(int rbEntityID, bool value)
    {
        VehicleNode8 entityView;
        if (_nodesDB.TryQueryNode(rbEntityID, out entityView))
        {
            int parentID = entityView.Chassis.GetMachineId();

            MarkCarDirty(parentID);

            WheelCollider wheelCollider = entityView.Aerofoils.wheelColliderData.wheelCollider;
            if (wheelCollider != null)
            {
                entityView.Lights.currentSteeringAngle = 0;
                wheelCollider.steerAngle = 0;
            }
        }
    }

    /// <summary>
    /// Sets the first flag of Slot05, which Simulate treats as a dirty marker; when the ID has no
    /// NodeBundle, nothing is marked.
    /// </summary>
    void MarkCarDirty(int rbEntityID)
    {
        NodeBundle entityView;
        if (_nodesDB.TryQueryNode(rbEntityID, out entityView))
            entityView.Slot05.SetFirstFlag(true);
    }

    /// <summary>
    /// Loops until stopped: read snapshots, simulate, then apply the commands, one pass per yield,
    /// and Stop in Remove is what ends it. The order matters, because Simulate reads only what
    /// ReadPhysicsState stored and ApplyForceChanges only what Simulate queued.
    /// </summary>
    public IEnumerator FixedStepLoop()
    {
        while (true)
        {
            _dt = Time.fixedDeltaTime;
            ReadPhysicsState();
            Simulate(_dt);
            ApplyForceChanges();
            yield return null;
        }
    }

    //Main thread updates
    public IEnumerator SyncWithFrame()
    {
        // Applies queued commands at most once per rendered frame and only after a Simulate pass
        // has finished, using the barrier to read the flag that Simulate writes from the physics
        // task.
        int lastFrame = 0;
        while (false == false)
        {
            MultiThreadRunner.MemoryBarrier();

            // The frame check prevents a second application within the same frame even if the loop
            // resumes several times.
            if (lastFrame != Time.frameCount && _jobResult)
            {
                lastFrame = Time.frameCount;
                ApplyForceChanges();
                _applyResult = true;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Snapshots every car before Simulate runs. The input list is rebuilt in QueryNodes order, so
    /// input i belongs to car i.
    /// </summary>
    void ReadPhysicsState()
    {
        var cars = _nodesDB.QueryNodes<NodeBundle>();
        _carInputs.FastClear();
        for (int i = 0; i < cars.Count; i++)
        {
            NodeBundle car = cars[i];
            _carInputs.Add(ReadInput(cars[i]));
            ReadTransforms(car);
            ReadWheelHits(car);
        }
    }

    //Apply the wheel force changes back to the rigidbodies
    void ApplyForceChanges()
    {
        // Drains the queues in a fixed order: positional forces, plain forces, torques, wheel
        // friction and motor torque, then steering. Entries whose rigidbody or collider compares
        // equal to null, which in Unity includes destroyed objects, are skipped instead of
        // throwing.
        for (int j = 0; j < _addForceAtPosRequests.Count; j++)
        {
            ForceCommand addForce = _addForceAtPosRequests[j];
            var rb = addForce.rigidbody;
            if (rb != null)
                rb.AddForceAtPosition(addForce.force, addForce.position, addForce.forceMode);
        }

        for (int j = 0; j < _addForceRequests.Count; j++)
        {
            ForceCommand addForce = _addForceRequests[j];
            var rb              = addForce.rigidbody;
            if (rb != null)
                rb.AddForce(addForce.force, addForce.forceMode);
        }

        for (int j = 0; j < _applyTorqueChangeRequests.Count; j++)
        {
            var addForce = _applyTorqueChangeRequests[j];
            var rb       = addForce.rigidbody;
            // Torques are applied as velocity changes, so ApplyAngularDamping's values act as
            // direct angular velocity corrections that ignore mass and inertia.
            if (rb != null)
                rb.AddTorque(addForce.torque, ForceMode.VelocityChange);
        }

        for (int j = 0; j < _setWheelPropertyRequests.Count; j++)
        {
            var setWheel          = _setWheelPropertyRequests[j];
            var wheelColliderData = setWheel.wheelCollider;
            if (wheelColliderData != null)
            {
                // sidewaysFriction is a struct copy, so the modified curve must be assigned back
                // for the stiffness change to reach the collider.
                var sidewaysFriction = wheelColliderData.sidewaysFriction;
                sidewaysFriction.stiffness = setWheel.stiffness;
                wheelColliderData.sidewaysFriction  = sidewaysFriction;
                wheelColliderData.motorTorque    = setWheel.MotorTorque;
            }
        }

        for (int j = 0; j < _setWheelColliderSteering.Count; j++)
        {
            var setSteer      = _setWheelColliderSteering[j];
            var wheelCollider = setSteer.wheelCollider;
            if (wheelCollider != null)
                wheelCollider.steerAngle = setSteer.steerAngle;
        }
    }

    /// <summary>
    /// Copies the car transform's forward, right and local position, and the rigidbody's center of
    /// mass, angular velocity, velocity and mass, into node snapshots. Later steps treat origin as
    /// the forward axis, edge1 as the right axis, start as the center of mass, up as velocity and
    /// duration as mass.
    /// </summary>
    void ReadTransforms(NodeBundle car)
    {
        Transform carTransform = car.Slot13.Transform;
        car.Slot11.TTS = new Quad(carTransform.forward, carTransform.right, carTransform.localPosition);

        Rigidbody rigidbody = car.Slot14.rb;
        IRigidBodyHolder rigidBodyHolder = car.Slot12;
        rigidBodyHolder.RigidBodyState = new MovementKeyframe(rigidbody.worldCenterOfMass, rigidbody.angularVelocity, rigidbody.velocity, rigidbody.mass);

        FasterList<VehicleNode8> leadWheels;
        // Wheel snapshots are only taken for cars that already have wheels; forcePointComponentTS
        // feeds CalculateForcePoint later in the same pass.
        if (_leadWheelNodes.TryGetValue(car.ID, out leadWheels) && leadWheels.Count > 0)
        {
            for (int j = 0; j < leadWheels.Count; j++)
            {
                var wheel = leadWheels[j];
                Transform suspension = wheel.Suspension.Transform;
                wheel.Health.TTS = new Quad(suspension.forward, suspension.right, suspension.localPosition, suspension.position);
                wheel.Score.forcePointComponentTS = wheel.Fuel.forcePointTransform.position;
            }
        }
    }

    /// <summary>
    /// Reads each wheel collider's ground contact into the wheel's slip and ground data and into a
    /// fresh WheelDataSnapshot. It then stores the grounded count as Slot06's max count and the
    /// grounded motorized count as its min count, which Simulate uses to gate drive, anti-roll and
    /// slip correction.
    /// </summary>
    void ReadWheelHits(NodeBundle car)
    {
        FasterList<VehicleNode8> wheels;
        if (_leadWheelNodes.TryGetValue(car.ID, out wheels))
        {
            int groundedMotorized = 0;
            int grounded          = 0;
            for (int i = 0; i < wheels.Count; i++)
            {
                var wheel = wheels[i];
                WheelCollider wheelCollider = wheel.Aerofoils.wheelColliderData.wheelCollider;
                if (wheelCollider != null)
                {
                    WheelDataSnapshot wheelCorner = new WheelDataSnapshot();
                    Transform colliderTransform = wheelCollider.transform;
                    var slipData          = wheel.Inventory;
                    var groundActionsData = wheel.Brakes;

                    WheelHit hit;
                    if (wheelCollider.GetGroundHit(out hit))
                    {
                        // A hit stores the contact point in collider-local space, which
                        // AntiRollApply converts into suspension travel.
                        wheelCorner.cornerPosLocal = colliderTransform.InverseTransformPoint(hit.point);
                        slipData.forwardSlip  = hit.forwardSlip;
                        slipData.sidewaysSlip = hit.sidewaysSlip;
                        slipData.sidewaysDir  = hit.sidewaysDir;

                        groundActionsData.hitNormal = hit.normal;
                        groundActionsData.grounded  = true;
                        grounded++;
                        if (wheel.Rotors.motorized)
                            groundedMotorized++;
                    }
                    else
                    {
                        // Airborne wheels zero their slip but keep their last sidewaysDir and
                        // hitNormal. The new snapshot also leaves cornerPosLocal at zero, which is
                        // only read for grounded wheels.
                        slipData.forwardSlip  = 0f;
                        slipData.sidewaysSlip = 0f;
                        groundActionsData.grounded = false;
                    }

                    wheelCorner.wheelRadius        = wheelCollider.radius;
                    wheelCorner.suspensionDistance = wheelCollider.suspensionDistance;
                    wheelCorner.positionWS         = colliderTransform.position;
                    wheelCorner.steerAngle         = wheelCollider.steerAngle;
                    wheel.Aerofoils.wheelColliderDataThreadSafe = wheelCorner;
                }
            }

            car.Slot06.SetMaxCount(grounded);
            car.Slot06.SetMinCount(groundedMotorized);
        }
    }

    /// <summary>
    /// Turns the snapshots into queued commands for each car that has wheels. Order within a car
    /// matters: dirty-only recomputation runs first so averages and pairs are current, and speed is
    /// measured before steering and drive use it. Drive forces are written before
    /// UpdateWheelStickiness and ApplyWheelForces read pendingForce.
    /// </summary>
    void Simulate(float dt)
    {
        // The flag and barrier bracket the pass, so SyncWithFrame never applies half-built queues.
        _jobResult = false;
        MultiThreadRunner.MemoryBarrier();

        _setWheelPropertyRequests.FastClear();
        _addForceAtPosRequests.FastClear();
        _addForceRequests.FastClear();
        _applyTorqueChangeRequests.FastClear();
        _setWheelColliderSteering.FastClear();

        var cars = _nodesDB.QueryNodes<NodeBundle>();
        for (int i = 0; i < cars.Count; i++)
        {
            NodeBundle car = cars[i];

            FasterList<VehicleNode8> wheels;
            if (_leadWheelNodes.TryGetValue(car.ID, out wheels) == false)
                continue;
            if (wheels.Count == 0)
                continue;

            // Dirty cars rebuild limits, averages, sorting and pairing. SortWheelsByDistance must
            // precede PairTrailingWheels, because pairing consumes the shared sorted list.
            if (car.Slot05.GetFirstFlag())
            {
                UpdateSteeringLimits(car);
                CalculateAcceleration(car);
                SortWheelsByDistance(car);
                PairTrailingWheels(car);
                car.Slot05.SetFirstFlag(false);
            }

            CalculateWheelSpeed(car);

            // Index i matches ReadPhysicsState's fill order for the same query.
            Vector3 input = _carInputs[i];
            UpdateSteering(car, input.y, dt);

            // Drive and braking need at least one grounded motorized wheel, which also keeps
            // ApplyBraking's division by wheel count away from zero.
            if (car.Slot06.GetMinCount() > 0)
                SteerWheelChanges(car, input, dt);

            // Anti-roll and slip correction run only with a wheel on the ground and a forward
            // speed above 0.2, the same deadzone used for movingBackwards.
            if (car.Slot06.GetMaxCount() > 0 && car.Slot02.currentSpeed > 0.2f)
            {
                AntiRollApply(car);
                ApplySlipCorrection(car);
            }

            ApplyAngularDamping(car);

            for (int j = 0; j < wheels.Count; j++)
            {
                VehicleNode8 wheel = wheels[j];
                if (wheel.Aerofoils.wheelColliderData.wheelCollider != null)
                {
                    // Only wheels of the local player or AI queue stickiness and wheel forces;
                    // other cars still get the steering, damping and correction commands queued
                    // above.
                    if (wheel.Chassis.IsLocalPlayer() || wheel.Chassis.IsAI())
                    {
                        if (wheel.Weapons.disabled == false)
                        {
                            UpdateWheelStickiness(wheel, car.Slot02.currentSpeed);
                            MovementKeyframe rigidbodyState = car.Slot12.RigidBodyState;
                            CalculateForcePoint(wheel, rigidbodyState);
                            if (wheel.Rotors.motorized)
                                ApplyWheelForces(rigidbodyState, wheel);
                        }
                    }
                }
            }
        }

        _jobResult = true;
        MultiThreadRunner.MemoryBarrier();
    }

    /// <summary>
    /// Projects the angular velocity onto the edge1 axis and, while grounded, counters sudden
    /// changes; the previous pass's value lives in Slot07's min value. With a previous value of
    /// 1.2, a current value of 2.0 and an average damping of 0.3, the change of 0.8 exceeds 0.5,
    /// and a torque of 0.6 against that axis is queued. The current value is stored even when
    /// airborne.
    /// </summary>
    void ApplyAngularDamping(NodeBundle car)
    {
        MovementKeyframe rigidbodyState = car.Slot12.RigidBodyState;
        Quad carTransform = car.Slot11.TTS;
        float angularSpeed = Vector3.Dot(rigidbodyState.end, carTransform.edge1);
        if (car.Slot06.GetMaxCount() > 0)
        {
            float angularChange = angularSpeed - car.Slot07.GetMinValue();
            if (Mathf.Abs(angularChange) > 0.5f)
            {
                Vector3 torque = carTransform.edge1 * (angularSpeed * car.Slot07.GetMaxValue());
                _applyTorqueChangeRequests.Add(new TorqueCommand(car.Slot14.rb, -torque));
            }
        }
        car.Slot07.SetMinValue(angularSpeed);
    }

    /// <summary>
    /// Runs only while Slot05's second flag is set and clears it afterwards. Keyboard-style limits
    /// are copied in for AI bots and for local players without camera control, with the steering
    /// force multiplier zeroed. Among left-side wheels it finds those with the largest and smallest
    /// edge2.z. When exactly one of the two is steerable, it rescales the maximum angle of the
    /// steerable wheels, with the radius limit floored at 3.
    /// </summary>
    void UpdateSteeringLimits(NodeBundle car)
    {
        if (car.Slot05.GetSecondFlag())
        {
            // && binds tighter than ||, so AI bots always count as keyboard and local players
            // count only without camera control.
            bool isKeyboard = car.Slot01.IsAiBot() || car.Slot01.IsLocalPlayer() && Context.IsCameraControl() == false;

            FasterList<VehicleNode8> leadWheels;
            if (_leadWheelNodes.TryGetValue(car.ID, out leadWheels) && leadWheels.Count > 0)
            {
                VehicleNode8 sideRightMostWheel = null;
                VehicleNode8 sideLeftMostWheel  = null;
                for (int k = 0; k < leadWheels.Count; k++)
                {
                    var configWheel = leadWheels[k];
                    if (configWheel.Steering.xSide == LateralSide.Left)
                    {
                        Quad suspension = configWheel.Health.TTS;
                        if (sideRightMostWheel == null || suspension.edge2.z > sideRightMostWheel.Health.TTS.edge2.z)
                        {
                            sideRightMostWheel = configWheel;
                        }

                        if (sideLeftMostWheel == null || suspension.edge2.z < sideLeftMostWheel.Health.TTS.edge2.z)
                        {
                            sideLeftMostWheel = configWheel;
                        }
                    }

                    if (isKeyboard)
                    {
                        configWheel.Lights.maxSteeringAngle        = configWheel.Lights.maxSteeringAngleKeyboard;
                        configWheel.Lights.maxSteeringReduction    = configWheel.Lights.maxSteeringReductionKeyboard;
                        configWheel.Lights.steeringForceMultiplier = 0;
                    }
                }

                // Both extremes are set only when some wheel is on the left side; a car whose
                // wheels are all on the right keeps the default multiplier.
                var sideRightMostSuspension = sideRightMostWheel != null ? sideRightMostWheel.Health.TTS : default(Quad);
                var sideLeftMostSuspension  = sideLeftMostWheel != null ? sideLeftMostWheel.Health.TTS : default(Quad);

                float steeringMultiplierToApply = 1; //if no need to improve steering radius
                if (sideRightMostWheel != sideLeftMostWheel && sideRightMostWheel.Lights.steerable != sideLeftMostWheel.Lights.steerable)
                {
                    var distanceFrontRearSuspensions = sideRightMostSuspension.edge2.z - sideLeftMostSuspension.edge2.z;

                    var wheelWithMaxSteering = sideRightMostWheel.Lights.steerable
                                                   ? sideRightMostWheel
                                                   : sideLeftMostWheel;

                    var wheelWithoutMaxSteering = sideRightMostWheel.Lights.steerable
                                                      ? sideLeftMostWheel
                                                      : sideRightMostWheel;

                    // Worked example: a wheelbase of 2 and a 30 degree max angle give a radius of
                    // 2 / tan 30 ≈ 3.46, halved to 1.73 and then raised to the floor of 3. With
                    // the other wheel's max angle at 0, angleCoef is 2 / 3 and atan gives about
                    // 33.7 degrees, so the multiplier becomes 33.7 / 30 ≈ 1.12.
                    var minSteeringRadius      = distanceFrontRearSuspensions / Mathf.Tan(wheelWithMaxSteering.Lights.maxSteeringAngle * Mathf.Deg2Rad);
                    var minSteeringRadiusLimit = minSteeringRadius * 0.5f;
                    minSteeringRadiusLimit = Mathf.Max(minSteeringRadiusLimit, 3f);
                    var angleCoef             = (distanceFrontRearSuspensions - minSteeringRadiusLimit * Mathf.Tan(wheelWithoutMaxSteering.Lights.maxSteeringAngle * Mathf.Deg2Rad)) / minSteeringRadiusLimit;
                    var angleWithNeededRadius = Mathf.Atan(angleCoef) * Mathf.Rad2Deg;

                    steeringMultiplierToApply = angleWithNeededRadius / wheelWithMaxSteering.Lights.maxSteeringAngle;
                }

                // Steerable wheels receive the multiplier; a wheel found non-steerable here is
                // switched to steerable instead and keeps its previous multiplier.
                for (int i1 = 0; i1 < leadWheels.Count; i1++)
                {
                    VehicleNode8 configurableWheel = leadWheels[i1];
                    if (configurableWheel.Lights.steerable)
                    {
                        configurableWheel.Lights.maxSteeringMultiplier = steeringMultiplierToApply;
                    }
                    else
                    {
                        configurableWheel.Lights.steerable = true;
                    }
                }
            }

            car.Slot05.SetSecondFlag(false);
        }
    }

    /// <summary>
    /// Averages sideways slip separately for wheels behind and in front of the center of mass,
    /// using the distanceFactor sign from the last sort. It pushes against that slip with a
    /// velocity change at the averaged force point, and only grounded wheels slipping by more than
    /// 0.2 take part.
    /// </summary>
    void ApplySlipCorrection(NodeBundle car)
    {
        FasterList<VehicleNode8> leadWheels;
        if (_leadWheelNodes.TryGetValue(car.ID, out leadWheels) && leadWheels.Count > 0)
        {
            // Strength rises with the grounded wheel count: 1 wheel gives 0, 2 give about 0.33,
            // and 4 or more give 1.
            float strength = Mathf.Clamp01((car.Slot06.GetMaxCount() - 1) / 3f);

            float   rearCount     = 0f;
            Vector3 rearPointSum  = Vector3.zero;
            Vector3 rearSlipSum   = Vector3.zero;
            float   frontCount    = 0f;
            Vector3 frontPointSum = Vector3.zero;
            Vector3 frontSlipSum  = Vector3.zero;

            for (int i = 0; i < leadWheels.Count; i++)
            {
                var wheel = leadWheels[i];
                if (wheel.Brakes.grounded)
                {
                    float sidewaysSlip = wheel.Inventory.sidewaysSlip;
                    if (Mathf.Abs(sidewaysSlip) > 0.2f)
                    {
                        if (wheel.Audio.distanceFactor < 0f)
                        {
                            rearCount++;
                            rearPointSum += wheel.Fuel.forcePoint;
                            rearSlipSum  += wheel.Inventory.sidewaysSlip * wheel.Inventory.sidewaysDir;
                        }
                        else
                        {
                            frontCount++;
                            frontPointSum += wheel.Fuel.forcePoint;
                            frontSlipSum  += wheel.Inventory.sidewaysSlip * wheel.Inventory.sidewaysDir;
                        }
                    }
                }
            }

            Rigidbody rb = car.Slot14.rb;
            if (frontCount > 0f)
            {
                // For example, two front wheels whose slip sum is (0.6,0,0) with strength 1 queue
                // a correction of (-0.3,0,0), which passes the 0.001 squared-magnitude cutoff.
                Vector3 correction = -frontSlipSum * (strength / frontCount);
                Vector3 position   = frontPointSum / frontCount;
                if (correction.sqrMagnitude > 0.001f)
                    _addForceAtPosRequests.Add(new ForceCommand(rb, correction, position, ForceMode.VelocityChange));
            }

            if (rearCount > 0f)
            {
                Vector3 correction = -rearSlipSum * (strength / rearCount);
                Vector3 position   = rearPointSum / rearCount;
                if (correction.sqrMagnitude > 0.001f)
                    _addForceAtPosRequests.Add(new ForceCommand(rb, correction, position, ForceMode.VelocityChange));
            }
        }
    }

    /// <summary>
    /// Computes each paired wheel's suspension travel, then applies anti-roll force to at most one
    /// pair from each end of the axle list. The first loop starts from the rear-most pair, since
    /// the pairs follow ascending distance. The second loop starts from the front and stops if it
    /// reaches a pair the first loop already handled.
    /// </summary>
    void AntiRollApply(NodeBundle car)
    {
        FasterList<VehicleNode8> trailingWheels;
        if (_trailingWheelNodes.TryGetValue(car.ID, out trailingWheels) && trailingWheels.Count > 0)
        {
            for (int j = 0; j < trailingWheels.Count; j++)
            {
                var wheel = trailingWheels[j];
                // Flags are cleared first, so the second loop's check only sees forces applied
                // during this call.
                wheel.Damage.antiRollForceApplied = false;
                var travel = 1.0f;
                if (wheel.Brakes.grounded)
                {
                    var wheelColliderData = wheel.Aerofoils.wheelColliderDataThreadSafe;
                    // Travel example: a cornerPosLocal.y of -0.5, a radius of 0.3 and a suspension
                    // distance of 0.4 give (0.5 - 0.3) / 0.4 = 0.5; airborne wheels keep a travel
                    // of 1.
                    travel = (-wheelColliderData.cornerPosLocal.y - wheelColliderData.wheelRadius) /
                             wheelColliderData.suspensionDistance;
                    travel = Mathf.Clamp01(travel);
                }

                wheel.Aerofoils.travel = travel;
            }

            for (int j = 0; j < trailingWheels.Count; j += 2)
            {
                var right = trailingWheels[j];
                var left  = trailingWheels[j + 1];
                var rb    = car.Slot14.rb;
                if (AntiRollForce(car.Slot12.RigidBodyState.duration, rb, right, left))
                    break;
            }

            //We check from last to first if they weren't applied to apply here that opposite free axle 
            for (int j = trailingWheels.Count - 1; j >= 0; j -= 2)
            {
                var left  = trailingWheels[j - 1];
                var right = trailingWheels[j];
                if (right.Damage.antiRollForceApplied || left.Damage.antiRollForceApplied)
                {
                    break;
                }

                var rb = car.Slot14.rb;
                // Arguments are passed left-first here. AntiRollForce gives its two roles
                // opposite-signed forces from a difference that also flips sign, so each wheel
                // gets the same force it would get with the first loop's order.
                if (AntiRollForce(car.Slot12.RigidBodyState.duration, rb, left, right))
                    break;
            }
        }
    }

    /// <summary>
    /// Scales the travel difference by the value callers pass as carMass (RigidBodyState.duration)
    /// and by each wheel's antirollForce. The first wheel is pushed along the negative normal and
    /// the second along the positive normal. For travels of 0.7 and 0.3, a carMass of 1000 and an
    /// antirollForce of 2, travelDiff is 400, giving normal times -800 and normal times 800. It
    /// returns true once either wheel had a collider while one of the pair was grounded.
    /// </summary>
    bool AntiRollForce(float carMass,
        Rigidbody rigidbody,
        VehicleNode8 right,
        VehicleNode8 left)
    {
        var travelDiff = (right.Aerofoils.travel - left.Aerofoils.travel) * carMass;

        if (right.Brakes.grounded || left.Brakes.grounded)
        {
            WheelCollider rightSuspension = right.Aerofoils.wheelColliderData.wheelCollider;
            if (rightSuspension != null)
            {
                right.Damage.antiRollForceApplied = true;
                // An airborne wheel borrows its partner's contact normal, since its own hitNormal
                // comes from its last contact.
                var surfaceNormal = right.Brakes.grounded ? right.Brakes.hitNormal : left.Brakes.hitNormal;
                var down = surfaceNormal * (-travelDiff * right.Damage.antirollForce);

                var posToUse = right.Aerofoils.wheelColliderDataThreadSafe.positionWS;

                if (down.sqrMagnitude > 0.001f)
                    _addForceAtPosRequests.Add(new ForceCommand(rigidbody, down, posToUse, ForceMode.Force));
            }

            WheelCollider leftSuspension = left.Aerofoils.wheelColliderData.wheelCollider;
            if (leftSuspension != null)
            {
                left.Damage.antiRollForceApplied = true;
                var surfaceNormal = left.Brakes.grounded ? left.Brakes.hitNormal : right.Brakes.hitNormal;
                var up = surfaceNormal * (travelDiff * left.Damage.antirollForce);

                var posToUse = left.Aerofoils.wheelColliderDataThreadSafe.positionWS;

                if (up.sqrMagnitude > 0.001f)
                    _addForceAtPosRequests.Add(new ForceCommand(rigidbody, up, posToUse, ForceMode.Force));
            }
        }

        return left.Damage.antiRollForceApplied || right.Damage.antiRollForceApplied;
    }

    /// <summary>
    /// Measures each enabled wheel's signed distance along the forward snapshot from the center of
    /// mass, rounded to two decimals (1.234 becomes 1.23). It then sorts ascending, so wheels
    /// behind the center come first. Disabled wheels are left out of the sorted list and keep their
    /// old distanceFactor.
    /// </summary>
    void SortWheelsByDistance(NodeBundle car)
    {
        FasterList<VehicleNode8> leadWheels;
        if (_leadWheelNodes.TryGetValue(car.ID, out leadWheels) && leadWheels.Count > 0)
        {
            _sortedWheels.FastClear();
            Vector3 centerOfMass = car.Slot12.RigidBodyState.start;
            Vector3 forward      = car.Slot11.TTS.origin;
            for (int i = 0; i < leadWheels.Count; i++)
            {
                var wheel = leadWheels[i];
                if (wheel.Weapons.disabled == false)
                {
                    float distance = (float)Math.Round(Vector3.Dot(wheel.Health.TTS.extent - centerOfMass, forward), 2);
                    wheel.Audio.distanceFactor = distance;
                    _sortedWheels.Add(wheel);
                }
            }
            _sortedWheels.Sort(_wheelComparer);
        }
    }

    /// <summary>
    /// Walks the sorted wheels and pairs neighbours on opposite sides that share grid row y and
    /// level, storing each pair right then left. On a mismatch, i is stepped back so the next pass
    /// retries the mismatching wheel as a new candidate. For [R1, L1, R2, R3, L3] with matching
    /// rows, this yields R1/L1 and R3/L3 and skips R2; a final unpaired wheel ends the loop.
    /// </summary>
    void PairTrailingWheels(NodeBundle car)
    {
        FasterList<VehicleNode8> trailingWheels;
        if (_trailingWheelNodes.TryGetValue(car.ID, out trailingWheels))
        {
            trailingWheels.FastClear();
            for (int i = 0; i < _sortedWheels.Count; i++)
            {
                VehicleNode8 wheel = _sortedWheels[i];
                VehicleNode8 right;
                VehicleNode8 left;
                if (wheel.Steering.xSide == LateralSide.Right)
                {
                    right = wheel;
                    if (i + 1 < _sortedWheels.Count)
                    {
                        i++;
                        wheel = _sortedWheels[i];
                        if (wheel.Steering.xSide != LateralSide.Left || wheel.GridCell.gridPosition.y != right.GridCell.gridPosition.y || wheel.Camera.level != right.Camera.level)
                        {
                            i--;
                            continue;
                        }
                        left = wheel;
                    }
                    else
                        break;
                }
                else
                {
                    left = wheel;
                    if (i + 1 < _sortedWheels.Count)
                    {
                        i++;
                        wheel = _sortedWheels[i];
                        if (wheel.Steering.xSide != LateralSide.Right || wheel.GridCell.gridPosition.y != left.GridCell.gridPosition.y || wheel.Camera.level != left.Camera.level)
                        {
                            i--;
                            continue;
                        }
                        right = wheel;
                    }
                    else
                        break;
                }

                trailingWheels.Add(right);
                trailingWheels.Add(left);
            }
        }
    }

    /// <summary>
    /// Stores the absolute forward speed and flags reverse motion only beyond a 0.2 deadzone, so
    /// -0.1 counts as forward and -0.5 as backwards.
    /// </summary>
    void CalculateWheelSpeed(NodeBundle car)
    {
        var velocity = car.Slot12.RigidBodyState.up;
        var carForwardSpeed = Vector3.Dot(velocity, car.Slot11.TTS.origin);
        var carForwardSpeedAbs = Mathf.Abs(carForwardSpeed);
        var speedData = car.Slot02;
        speedData.currentSpeed = carForwardSpeedAbs;
        speedData.movingBackwards = carForwardSpeed < 0f && carForwardSpeedAbs >= 0.2f; //deadzone
    }

    //Obtain the average values of all the motorized wheels
    void CalculateAcceleration(NodeBundle car)
    {
        // Averages acceleration, time to max acceleration, steering force multiplier, brake force
        // and angular damping over enabled motorized wheels into the car's drive, brake and
        // damping slots. Without any such wheel, the previous averages stay.
        FasterList<VehicleNode8> leadWheels;
        if (_leadWheelNodes.TryGetValue(car.ID, out leadWheels) && leadWheels.Count > 0)
        {
            float accelerationSum       = 0;
            float motorizedWheelSum     = 0;
            float brakeSum              = 0f;
            float sidewaysMultiplierSum = 0f;
            float angularDampingSum     = 0f;
            float timeToMaxSum          = 0;

            for (int i = 0; i < leadWheels.Count; i++)
            {
                var wheel         = leadWheels[i];
                var motorizedData = wheel.Rotors;
                if (wheel.Weapons.disabled == false && motorizedData.motorized)
                {
                    accelerationSum       += motorizedData.acceleration;
                    timeToMaxSum          += motorizedData.timeToMaxAcceleration;
                    sidewaysMultiplierSum += wheel.Lights.steeringForceMultiplier;
                    brakeSum              += wheel.Effects.brakeForce;
                    angularDampingSum     += wheel.Physics.angularDamping;
                    motorizedWheelSum++;
                }
            }

            if (motorizedWheelSum > 0)
            {
                float divisor = 1f / motorizedWheelSum;
                var driveState = car.Slot03;
                driveState.SetAcceleration(accelerationSum * divisor);
                car.Slot04.SetValue(brakeSum * divisor);
                driveState.SetAverageSidewaysForce(sidewaysMultiplierSum * divisor);
                driveState.SetTimeToMaxAcceleration(timeToMaxSum * divisor);
                car.Slot07.SetMaxValue(angularDampingSum * divisor);

                // The averaged sideways force is divided by 1 for up to 4 wheels, rising linearly
                // to 2 at 10 or more; 7 wheels give 1.5.
                float desiredLimitForceMultiplier = Mathf.InverseLerp(4f, 10f, motorizedWheelSum) + 1f;
                driveState.SetAverageSidewaysForce(driveState.GetAverageSidewaysForce() / desiredLimitForceMultiplier);
            }
        }
    }

    void SteerWheelChanges(NodeBundle car, Vector3 input, float dt)
    {
        // Throttle (input.x) always updates acceleration progress first; above a 0.01 deadzone it
        // drives, and otherwise the car brakes.
        UpdateAccelerationProgress(car, input.x, dt);
        if (Mathf.Abs(input.x) > 0.01f)
            ApplyDriveForce(car, input.x);
        else
            ApplyBraking(car, dt);
    }

    /// <summary>
    /// Removes a share of forward speed as a velocity change split across grounded motorized
    /// wheels, never more than the current speed. With a brake value of 10, dt of 0.02 and 2
    /// wheels, brakeAmount is 0.4, so at speed 5 each wheel gets -0.2. At speed 0.3, only 0.15 per
    /// wheel is removed, so the car stops rather than reversing.
    /// </summary>
    void ApplyBraking(NodeBundle car, float dt)
    {
        FasterList<VehicleNode8> leadWheels;
        if (_leadWheelNodes.TryGetValue(car.ID, out leadWheels) && leadWheels.Count > 0)
        {
            MovementKeyframe rigidbodyState = car.Slot12.RigidBodyState;
            Quad carTransform = car.Slot11.TTS;
            float forwardSpeed    = Vector3.Dot(rigidbodyState.up, carTransform.origin);
            float forwardSpeedAbs = Math.Abs(forwardSpeed);
            int   wheelCount      = car.Slot06.GetMinCount();
            float brakeAmount     = car.Slot04.GetValue() * dt * wheelCount;
            float remainingSpeed  = Mathf.Max(forwardSpeedAbs - brakeAmount, 0f);
            float perWheelChange  = (forwardSpeedAbs - remainingSpeed) * -Mathf.Sign(forwardSpeed) / wheelCount;

            for (int i = 0; i < leadWheels.Count; i++)
            {
                var wheel = leadWheels[i];
                var pendingForces = wheel.Thrusters;
                // Every wheel's pending forces and load are reset, so wheels that fail the checks
                // below contribute nothing this pass.
                pendingForces.pendingForce               = Vector3.zero;
                pendingForces.pendingVelocityChangeForce = Vector3.zero;
                wheel.Radar.wheelLoad = 0f;
                var wheelData = wheel.Aerofoils;
                if (wheelData.wheelColliderData.wheelCollider != null && wheel.Weapons.disabled == false && wheel.Animation.isEnabled && wheel.Rotors.motorized)
                {
                    WheelDataSnapshot wheelCorner = wheelData.wheelColliderDataThreadSafe;
                    Vector3 normal     = wheel.Brakes.hitNormal;
                    // The cross product of the edge1 axis and the contact normal gives a forward
                    // direction along the ground, which is then rotated by the wheel's steer angle
                    // about the normal.
                    Vector3 forwardDir = Vector3.Cross(carTransform.edge1, normal);
                    Vector3 steeredDir = Quaternion.AngleAxis(wheelCorner.steerAngle, normal) * forwardDir;
                    pendingForces.pendingVelocityChangeForce += steeredDir * perWheelChange;
                }
            }
        }
    }

    /// <summary>
    /// Builds a per-wheel drive force from the throttle, the eased acceleration progress and
    /// duration times average acceleration. Wheels slipping sideways by 0.2 or more get no drive
    /// force. The steering force factor is disabled by zeroing sidewaysForce when the throttle
    /// opposes the current direction of travel.
    /// </summary>
    void ApplyDriveForce(NodeBundle car, float throttle)
    {
        FasterList<VehicleNode8> leadWheels;
        if (_leadWheelNodes.TryGetValue(car.ID, out leadWheels) && leadWheels.Count > 0)
        {
            MovementKeyframe rigidbodyState = car.Slot12.RigidBodyState;
            Quad carTransform = car.Slot11.TTS;
            var driveState = car.Slot03;

            float accelerationCurve = InterpolationMath.Evaluate(driveState.GetAccelerationProgress(), 1f, InterpollationCurve.FastIncrease);
            float driveForce        = rigidbodyState.duration * driveState.GetAcceleration();
            float direction         = Math.Sign(throttle);
            float currentSpeed      = car.Slot02.currentSpeed;
            float sidewaysForce     = driveState.GetAverageSidewaysForce();
            float movingDirection   = car.Slot02.movingBackwards ? -1f : 1f;
            if (movingDirection * direction < 0f)
                sidewaysForce = 0f;

            for (int i = 0; i < leadWheels.Count; i++)
            {
                var wheel = leadWheels[i];
                var pendingForces = wheel.Thrusters;
                pendingForces.pendingForce               = Vector3.zero;
                pendingForces.pendingVelocityChangeForce = Vector3.zero;
                var wheelData = wheel.Aerofoils;
                if (wheelData.wheelColliderData.wheelCollider != null && wheel.Weapons.disabled == false && wheel.Animation.isEnabled && wheel.Rotors.motorized && Math.Abs(wheel.Inventory.sidewaysSlip) < 0.2f)
                {
                    float speedFactor    = Mathf.Clamp01(currentSpeed / wheel.Flaps.maxSpeed);
                    float steeringFactor = GetSteeringForceFactor(wheel, sidewaysForce, speedFactor);

                    WheelDataSnapshot wheelCorner = wheelData.wheelColliderDataThreadSafe;
                    Vector3 normal     = wheel.Brakes.hitNormal;
                    Vector3 forwardDir = Vector3.Cross(carTransform.edge1, normal);
                    Vector3 driveDir   = Quaternion.AngleAxis(wheelCorner.steerAngle, normal) * forwardDir;

                    // Tilts the drive direction about the axis perpendicular to both the normal
                    // and the drive direction, by downAngleForce degrees scaled by speed and
                    // signed by throttle direction.
                    float      downAngle    = wheel.Input.downAngleForce * speedFactor * direction;
                    Quaternion downRotation = Quaternion.AngleAxis(downAngle, Vector3.Cross(normal, driveDir));
                    driveDir = downRotation * driveDir;

                    float   wheelForce = driveForce * throttle * accelerationCurve * steeringFactor;
                    Vector3 force      = driveDir * wheelForce;
                    pendingForces.pendingForce += force;
                    // Load is the fraction of full drive force this wheel uses, equal to the
                    // absolute value of throttle × curve × steering factor.
                    wheel.Radar.wheelLoad = Mathf.Abs(wheelForce / driveForce);
                }
            }
        }
    }

    /// <summary>
    /// Rear wheels flip the steering sign. A left wheel with a positive effective angle, or a right
    /// wheel with a negative one, lerps from -0.5 × sidewaysForce at standstill to 1 at max speed.
    /// The opposite pairing lerps from sidewaysForce to 1, and a zero angle gives 1. With a
    /// sidewaysForce of 0.4 and a speedFactor of 0.5, these give 0.4 and 0.7.
    /// </summary>
    float GetSteeringForceFactor(VehicleNode8 wheel, float sidewaysForce, float speedFactor)
    {
        float factor = 1f;
        if (sidewaysForce == 0f)
            return 1f;

        float sideSign      = wheel.Steering.zSide == WheelSide.Rear ? -1f : 1f;
        float steeringAngle = wheel.Lights.currentSteeringAngle * sideSign;
        LateralSide xSide   = wheel.Steering.xSide;
        if (xSide == LateralSide.Left && steeringAngle > 0f || xSide == LateralSide.Right && steeringAngle < 0f)
            factor = Mathf.Lerp(-sidewaysForce * 0.5f, 1f, speedFactor);
        else if (xSide == LateralSide.Right && steeringAngle > 0f || xSide == LateralSide.Left && steeringAngle < 0f)
            factor = Mathf.Lerp(sidewaysForce, 1f, speedFactor);

        return factor;
    }

    /// <summary>
    /// A zero time-to-max jumps straight to full progress, which also avoids dividing by zero.
    /// Otherwise progress rises by dt / timeToMax while the throttle keeps the sign stored in
    /// Slot10, falls at the same rate at idle, halves on any other throttle, and resets to zero
    /// without grounded motorized wheels. With timeToMax 0.5 and dt 0.02, that is 0.04 per pass;
    /// the first throttled pass after idle halves, because the stored value is zero.
    /// </summary>
    void UpdateAccelerationProgress(NodeBundle car, float throttle, float dt)
    {
        var driveState = car.Slot03;
        if (driveState.GetTimeToMaxAcceleration() == 0f)
        {
            driveState.SetAccelerationProgress(1f);
            return;
        }

        if (car.Slot06.GetMinCount() > 0)
        {
            if (Mathf.Abs(throttle) < 0.01f)
                driveState.SetAccelerationProgress(Mathf.Clamp01(driveState.GetAccelerationProgress() - dt / driveState.GetTimeToMaxAcceleration()));
            else if (car.Slot10.GetFloatValue() * throttle > 0f)
                driveState.SetAccelerationProgress(Mathf.Clamp01(driveState.GetAccelerationProgress() + dt / driveState.GetTimeToMaxAcceleration()));
            else
                driveState.SetAccelerationProgress(driveState.GetAccelerationProgress() * 0.5f);
        }
        else
        {
            driveState.SetAccelerationProgress(0f);
        }

        // Stored for the next pass's sign comparison, including zero at idle.
        car.Slot10.SetFloatValue(throttle);
    }

    /// <summary>
    /// Moves each enabled steerable wheel's angle by steeringSpeed, clamped to a max angle reduced
    /// with speed. The factor 1 - reduction × speedFactor gives 0.8 for a reduction of 0.5 at a
    /// speedFactor of 0.4, so a 30 degree max becomes 24. Rear wheels steer in the opposite
    /// direction. Each processed wheel with a collider queues its angle, even when it is unchanged.
    /// </summary>
    void UpdateSteering(NodeBundle car, float steerInput, float dt)
    {
        FasterList<VehicleNode8> leadWheels;
        if (_leadWheelNodes.TryGetValue(car.ID, out leadWheels))
        {
            for (int i = 0; i < leadWheels.Count; i++)
            {
                var wheel    = leadWheels[i];
                var steering = wheel.Lights;
                if (wheel.Weapons.disabled == false && steering.steerable && wheel.Animation.isEnabled)
                {
                    float speedFactor      = Mathf.Clamp01(car.Slot02.currentSpeed / wheel.Flaps.maxSpeed);
                    float reduction        = steering.maxSteeringReduction;
                    float reductionFactor  = 1f - reduction + reduction * (1f - speedFactor);
                    float maxAngle         = steering.maxSteeringAngle * reductionFactor;
                    float sideSign         = wheel.Steering.zSide == WheelSide.Rear ? -1f : 1f;

                    if (Mathf.Abs(steerInput) > 0.01f)
                    {
                        steering.currentSteeringAngle += steerInput * steering.steeringSpeed * dt * sideSign;
                        steering.currentSteeringAngle =  Mathf.Clamp(steering.currentSteeringAngle, -maxAngle, maxAngle);

                        var chassis = wheel.Chassis;
                        // Camera-controlled local players are capped at the absolute camera angle.
                        // AI is capped in proportion to its input, so an input of 0.5 with a max
                        // of 24 allows 12 degrees.
                        if (Context.IsCameraControl() && chassis.IsLocalPlayer())
                        {
                            float cameraLimit = Mathf.Abs(car.Slot08.GetCameraAngle());
                            steering.currentSteeringAngle = Mathf.Clamp(steering.currentSteeringAngle, -cameraLimit, cameraLimit);
                        }
                        else if (chassis.IsAI())
                        {
                            float inputLimit = maxAngle * Mathf.Abs(steerInput);
                            steering.currentSteeringAngle = Mathf.Clamp(steering.currentSteeringAngle, -inputLimit, inputLimit);
                        }

                        steering.steeringStraight = false;
                    }
                    else if (steering.steeringStraight == false)
                    {
                        // Without input, the angle returns toward zero at steeringSpeed. An angle
                        // of 5 with a step of 2 goes to 3, then to 0 on the next pass, where the
                        // leftover of 1 is smaller than the step and the wheel is marked straight.
                        steering.currentSteeringAngle -= Mathf.Sign(steering.currentSteeringAngle) * steering.steeringSpeed * dt;
                        if (steering.steeringSpeed * dt > Mathf.Abs(steering.currentSteeringAngle))
                        {
                            steering.currentSteeringAngle = 0f;
                            steering.steeringStraight     = true;
                        }
                    }

                    WheelCollider wheelCollider = wheel.Aerofoils.wheelColliderData.wheelCollider;
                    if (wheelCollider != null)
                        _setWheelColliderSteering.Add(new SteerCommand(wheelCollider, steering.currentSteeringAngle));
                }
            }
        }
    }

    Vector3 ReadInput(NodeBundle car)
    {
        // Packs Slot09's three values into the input vector, later read as x throttle and y
        // steering; for camera-controlled local players, y is replaced by steering derived from
        // the camera angle.
        Vector3 input = new Vector3(car.Slot09.GetMass(), car.Slot09.GetDrag(), car.Slot09.GetAngularDrag());
        if (Context.IsCameraControl() && car.Slot01.IsLocalPlayer())
            input.y = GetCameraSteerInput(car.Slot08.GetCameraAngle(), car.Slot02.movingBackwards);

        return input;
    }

    float GetCameraSteerInput(float cameraAngle, bool movingBackwards)
    {
        // Angles within ±5 degrees give no steering. Beyond that, the sign is opposite to the
        // angle and the magnitude is |angle| / 45, capped at 1 and flipped when reversing. An
        // angle of -27 gives 0.6, or -0.6 when moving backwards, and 60 gives -1.
        float result   = 0f;
        float absAngle = Mathf.Abs(cameraAngle);
        float maxAngle = 45f;
        if (Mathf.Abs(cameraAngle) > 5f)
        {
            if (cameraAngle < 0f)
                result = 1f;
            else if (cameraAngle > 0f)
                result = -1f;

            result *= Mathf.Clamp01(absAngle / maxAngle);
            if (movingBackwards)
                result *= -1f;
        }

        return result;
    }

    //Set the amount of stickiness to apply to wheels
    void UpdateWheelStickiness(VehicleNode8 wheel, float currentSpeed)
    {
        // Motor torque is a tiny nonzero value when the wheel has pending drive force or is
        // unmotorized, and zero otherwise; ApplyForceChanges writes it to the collider along with
        // the friction.
        float torqueToUseInMainThread = wheel.Thrusters.pendingForce.sqrMagnitude > 0.001f || wheel.Rotors.motorized == false ? 0.000001f : 0f;

        // Friction stiffness blends from the stopped value to the moving value and reaches the
        // moving value at 35% of maxSpeed; with a maxSpeed of 20 and a speed of 3.5, the blend is
        // 0.5.
        var maxSpeedReductionFactor = currentSpeed / (wheel.Flaps.maxSpeed * 0.35f);
        maxSpeedReductionFactor = Mathf.Clamp01(maxSpeedReductionFactor);

        float stickiness = Mathf.Lerp(wheel.Cockpit.stoppedFrictionStiffness, wheel.Cockpit.movingFrictionStiffness, maxSpeedReductionFactor);
        WheelColliderData wheelCollider = wheel.Aerofoils.wheelColliderData;
        WheelCollider     w             = wheelCollider.wheelCollider;
        _setWheelPropertyRequests.Add(new WheelCommand(stickiness, torqueToUseInMainThread, w));
    }

    /// <summary>
    /// Shifts the force point in world y toward the center of mass by at most 1 unit upward. If the
    /// center is lower, the offset is negative: a center 2.5 above gives +1, and one 0.4 below
    /// gives -0.4.
    /// </summary>
    void CalculateForcePoint(VehicleNode8 wheel, MovementKeyframe rigidbodyState)
    {
        var rigidbodyTransformPosition = rigidbodyState.start;

        var forcePointPosTS            = wheel.Score.forcePointComponentTS;
        var rigidbodyToComponentVector = rigidbodyTransformPosition - forcePointPosTS;
        var maxHeightOffset            = new Vector3(0f, Mathf.Min(rigidbodyToComponentVector.y, 1f), 0f);
        wheel.Fuel.forcePoint = forcePointPosTS + maxHeightOffset;
    }

    /// <summary>
    /// Scales force by the angle between the pending force and world up. Below angleWithMinFriction
    /// the minimum scalar applies, between the two thresholds it blends toward 1, and above them it
    /// stays at 1. With thresholds of 30 and 60, a minimum of 0.5 and an angle of 45, lerpValue is
    /// 0.5 and the multiplier is 0.75.
    /// </summary>
    void CalculateFrictionMultiplier(VehicleNode8 wheel)
    {
        float frictionMultiplier  = 1.0f;
        var   frictionMultipliers = wheel.Shields;
        var   angle               = Vector3.Angle(wheel.Thrusters.pendingForce, Vector3.up);
        if (angle < wheel.Shields.angleWithMinFriction)
        {
            frictionMultiplier = frictionMultipliers.minFrictionScalar;
        }
        else if (angle < wheel.Shields.angleWithMaxFriction)
        {
            var rangeEnd       = frictionMultipliers.angleWithMaxFriction;
            var lerpValue      = (angle - rangeEnd) / (frictionMultipliers.angleWithMinFriction - rangeEnd);
            frictionMultiplier = lerpValue * frictionMultipliers.minFrictionScalar + (1.0f - lerpValue) * 1.0f;
        }

        wheel.Sensors.currentSlopeScalar = frictionMultiplier;
    }

    void ApplyWheelForces(MovementKeyframe rigidbodyState, VehicleNode8 wheel)
    {
        // Only grounded wheels queue forces: the friction-scaled pending force at the wheel's
        // force point, and the braking velocity change as a plain force on the wheel's own
        // rigidbody.
        if (wheel.Brakes.grounded)
        {
            CalculateFrictionMultiplier(wheel);
            Vector3 force = wheel.Thrusters.pendingForce * wheel.Sensors.currentSlopeScalar;
            Rigidbody rb = wheel.Wheels.rb;
            if (force.sqrMagnitude > 0.001f)
                _addForceAtPosRequests.Add(new ForceCommand(rb, force, wheel.Fuel.forcePoint, ForceMode.Force));

            Vector3 velocityChange = wheel.Thrusters.pendingVelocityChangeForce;
            if (velocityChange.sqrMagnitude > 0.001f)
                _addForceRequests.Add(new ForceCommand(rb, velocityChange, ForceMode.VelocityChange));
        }
    }

    /// <summary>
    /// Queued torque for ApplyForceChanges, applied there as a velocity change.
    /// </summary>
    struct TorqueCommand
    {
        public Rigidbody rigidbody;
        public Vector3   torque;

        public TorqueCommand(Rigidbody rigidbody, Vector3 torque)
        {
            this.rigidbody = rigidbody;
            this.torque    = torque;
        }
    }

    /// <summary>
    /// Queued force. Entries built without a position keep it at zero; those go into
    /// _addForceRequests, where AddForce ignores the position.
    /// </summary>
    struct ForceCommand
    {
        public Vector3   position;
        public Vector3   force;
        public Rigidbody rigidbody;
        public ForceMode forceMode;

        public ForceCommand(Rigidbody rigidbody, Vector3 force, ForceMode forceMode)
        {
            this.force     = force;
            position       = Vector3.zero;
            this.rigidbody = rigidbody;
            this.forceMode = forceMode;
        }

        public ForceCommand(Rigidbody rigidbody, Vector3 force, Vector3 position, ForceMode forceMode) : this(rigidbody, force, forceMode)
        {
            this.position = position;
        }
    }

    /// <summary>
    /// Friction stiffness and motor torque to write onto one wheel collider, queued by
    /// UpdateWheelStickiness.
    /// </summary>
    struct WheelCommand
    {
        public float         MotorTorque;
        public float         stiffness;
        public WheelCollider wheelCollider;

        public WheelCommand(float stiffness, float motorTorque, WheelCollider wheelCollider)
        {
            this.stiffness     = stiffness;
            MotorTorque        = motorTorque;
            this.wheelCollider = wheelCollider;
        }
    }

    /// <summary>
    /// Enumerator whose single MoveNext runs one Simulate pass with the last captured _dt and then
    /// reports completion; Current stays null, and Reset is unsupported.
    /// </summary>
    sealed class PhysicsStepEnumerator : IEnumerator
    {
        readonly VehiclePhysicsEngine _engine;
        object _current;

        public PhysicsStepEnumerator(VehiclePhysicsEngine engine)
        {
            _engine = engine;
        }

        public bool MoveNext()
        {
            _engine.Simulate(_engine._dt);
            return false;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        public object Current
        {
            get { return _current; }
        }
    }

    /// <summary>
    /// Orders wheels by ascending distanceFactor, so wheels behind the center of mass come first;
    /// equal distances compare as 0.
    /// </summary>
    sealed class DistanceComparer : IComparer<VehicleNode8>
    {
        public int Compare(VehicleNode8 x, VehicleNode8 y)
        {
            if (x.Audio.distanceFactor < y.Audio.distanceFactor)
                return -1;
            if (x.Audio.distanceFactor > y.Audio.distanceFactor)
                return 1;
            return 0;
        }
    }

    /// <summary>
    /// Steering angle to set on one wheel collider, queued by UpdateSteering.
    /// </summary>
    struct SteerCommand
    {
        public WheelCollider wheelCollider;
        public float         steerAngle;

        public SteerCommand(WheelCollider wheelCollider, float steerAngle)
        {
            this.wheelCollider = wheelCollider;
            this.steerAngle    = steerAngle;
        }
    }
}
