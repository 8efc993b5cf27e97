/*
 * Feeds a vehicle's aerofoil component from its aerofoil parts and its input. The vehicle node
 * (MachineNode8) and each aerofoil part (MovementNode) arrive through Add, and registering the
 * vehicle starts a task loop. Registering a part, or any change in a part's disabled state, sets
 * the component's updateRequired flag. The loop then recomputes counts, capacity ratios, blended
 * speeds, offsets and drag from how each enabled part is oriented against the rigidbody. On every
 * step that has aerofoils, it also writes the vehicle's analog input, rebuilt from the camera when
 * camera control is on. RegisterAerofoil reads this.vehicle, so the vehicle node has to be added
 * before any part.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Simulation.Hardware.Movement.Aerofoil;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.ECS.UnityShortHand;
using Svelto.Observer.IntraNamespace;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

internal class AerofoilForceController : INodesEngine, IQueryableNodeEngine
{
    /// <summary>
    /// Set by the IoC container; the getter is private, so only this engine reads the camera and
    /// steering modes.
    /// </summary>
    [Inject]
    internal CameraAlignmentTracker InputSource
    {
        private get
        {
            return this.inputSource;
        }

        set
        {
            this.inputSource = value;
        }
    }

    /// <summary>
    /// Returns the database handed in through the nodesDB setter; UpdateAerofoilParameters queries
    /// all MovementNode parts through it.
    /// </summary>
    public IEngineNodeDB GetNodesDB()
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

    /// <summary>
    /// Sends each node to its register method by type; a node that is neither type is ignored.
    /// </summary>
    public void Add(INode node)
    {
        if (node is MovementNode)
        {
            this.RegisterAerofoil(node as MovementNode);
            return;
        }
        if (node is MachineNode8)
        {
            this.RegisterVehicle(node as MachineNode8);
        }
    }

    public void Remove(INode node)
    {
        if (node is MovementNode)
        {
            this.UnregisterAerofoil(node as MovementNode);
            return;
        }
        if (node is MachineNode8)
        {
            this.UnregisterVehicle(node as MachineNode8);
        }
    }

    /// <summary>
    /// Tells the framework which node types to pass to Add and Remove.
    /// </summary>
    public Type[] AcceptedNodes()
    {
        return new Type[]
        {
            typeof(MovementNode),
            typeof(MachineNode8)
        };
    }

    /// <summary>
    /// Flags a full recompute so the new part is counted on the next loop step, and subscribes so
    /// that later disable or enable events flag it again.
    /// </summary>
    public void RegisterAerofoil(MovementNode node)
    {
        this.vehicle.Aerofoil.updateRequired = true;
        node.Chassis.isPartDisabled.NotifyOnValueSet(new Action<int, bool>(this.OnPartDisabledChanged));
    }

    /// <summary>
    /// Unsubscribes with a new delegate of the same method on this instance; .NET delegates with
    /// the same target and method compare equal.
    /// </summary>
    public void UnregisterAerofoil(MovementNode node)
    {
        node.Chassis.isPartDisabled.StopNotify(new Action<int, bool>(this.OnPartDisabledChanged));
    }

    /// <summary>
    /// The rigidbody mass is read once here and used as the divisor for every capacity ratio until
    /// the vehicle is registered again.
    /// </summary>
    public void RegisterVehicle(MachineNode8 node)
    {
        this.vehicle = node;
        this.vehicleMass = node.Team.rb.mass;
        this.updateTask.Start(null, null);
    }

    public void UnregisterVehicle(MachineNode8 node)
    {
        this.vehicle = null;
        this.updateTask.Stop();
    }

    /// <summary>
    /// Ignores which part changed and to what state; any change triggers a full recompute of all
    /// parts.
    /// </summary>
    private void OnPartDisabledChanged(int id, bool disabled)
    {
        this.vehicle.Aerofoil.updateRequired = true;
    }

    /// <summary>
    /// Runs once per task-runner step while the vehicle is registered. The recompute comes before
    /// the input pass, so numAerofoils is current when deciding whether to apply input. When
    /// numAerofoils is 0, aerofoilInput keeps its last value.
    /// </summary>
    [DebuggerHidden]
    private IEnumerator UpdateLoop()
    {
        while (true)
        {
            IMachineAerofoilComponent aerofoil = this.vehicle.Aerofoil;
            if (aerofoil.updateRequired)
            {
                this.UpdateAerofoilParameters();
                aerofoil.updateRequired = false;
            }
            if (aerofoil.numAerofoils > 0)
            {
                this.ApplyCameraInput();
            }
            yield return null;
        }
    }

    /// <summary>
    /// Works on a copy of the Vector4, so the input source is never changed. Without camera
    /// control, the raw input is copied unchanged into aerofoilInput.
    /// </summary>
    private void ApplyCameraInput()
    {
        IMachineAerofoilComponent aerofoil = this.vehicle.Aerofoil;
        Rigidbody rb = this.vehicle.Team.rb;
        Transform t = this.vehicle.Position.Transform;
        AnalogInputSource input = this.vehicle.Health;
        Vector4 analogInput = input.analogInput;
        if (this.InputSource.IsCameraControl())
        {
            Transform cameraT = UnityEngine.Camera.main.transform;
            // Speed along the vehicle's forward axis is clamped to [-1, 1], then negated when the
            // camera faces against the vehicle. For example, a velocity of 5 along forward gives
            // 1, or -1 with the camera looking backward.
            float forwardSpeed = Mathf.Clamp(Vector3.Dot(rb.velocity, t.forward), -1f, 1f) * Mathf.Sign(Vector3.Dot(cameraT.forward, t.forward));
            if (this.InputSource.AllowsSidewaysDriving())
            {
                // Cross(up, forward) gives the vehicle's horizontal right, and Cross(right, up)
                // gives its horizontal forward. For an unrotated vehicle these are (1,0,0) and
                // (0,0,1).
                Vector3 side = Vector3.Cross(Vector3.up, t.forward).normalized;
                Vector3 flatForward = Vector3.Cross(t.right, Vector3.up).normalized;
                Vector3 cameraForward = new Vector3(cameraT.forward.x, 0f, cameraT.forward.z).normalized;
                Vector3 right = cameraT.right;
                Vector3 cameraRight = new Vector3(right.x, 0f, right.z);
                // Camera-relative stick input becomes a world direction in the horizontal plane: z
                // pushes along the flattened camera forward and x along the flattened camera
                // right.
                Vector3 desired = analogInput.z * cameraForward + analogInput.x * cameraRight.normalized;
                Vector3 direction = desired.normalized;
                // Steering is how far the wanted direction points to the vehicle's side, nudged
                // toward the camera by a tenth of forwardSpeed. A direction straight to the
                // vehicle's right gives about 1.
                analogInput.x = Vector3.Dot(side, (direction + cameraForward * forwardSpeed * 0.1f).normalized);
                // Normalizing a zero vector yields zero, so with no stick input z is left as it
                // came in.
                if (direction.magnitude > 0.01f)
                {
                    // Adding half of flatForward before taking the sign makes sideways directions
                    // count as forward (+1). Only directions well behind the vehicle give -1; for
                    // example, straight back gives -1 + 0.5 = -0.5, so the sign is -1.
                    analogInput.z = Mathf.Sign(Vector3.Dot(flatForward, (direction + flatForward * 0.5f).normalized));
                }
            }
            else
            {
                // A 90 degree signed angle maps to full steer, negated. For example, 45 degrees
                // gives -0.5. The sign flips when moving backward; Mathf.Sign(0) is 1, so a
                // stationary vehicle steers as if moving forward.
                analogInput.x = -Mathf.Clamp(this.InputSource.GetSignedAngle() / 90f, -1f, 1f) * Mathf.Sign(Vector3.Dot(t.forward, rb.velocity));
            }
            if (this.InputSource.AllowsVerticalStrafing())
            {
                // Adds pitch from how far the camera looks up or down, scaled by 1.35 and
                // forwardSpeed, plus a constant 0.15, then clamps to [-1, 1]. With a level camera
                // at forwardSpeed 1, y rises by 0.15.
                analogInput.y = Mathf.Clamp(analogInput.y + (forwardSpeed * (Vector3.Dot(cameraT.forward, Vector3.up) * 1.35f) + 0.15f), -1f, 1f);
            }
        }
        aerofoil.aerofoilInput = analogInput;
    }

    /// <summary>
    /// A zero cached mass means no vehicle has been registered, and it would also zero every
    /// divisor below.
    /// </summary>
    private void UpdateAerofoilParameters()
    {
        if (this.vehicleMass == 0f)
        {
            return;
        }
        IMachineAerofoilComponent aerofoil = this.vehicle.Aerofoil;
        Rigidbody rb = this.vehicle.Team.rb;
        if (rb != null)
        {
            Transform t = rb.transform;
            int frontCount = 0;
            int rightCount = 0;
            int leftCount = 0;
            int backCount = 0;
            int liftCount = 0;
            int sideCount = 0;
            int aerofoilCount = 0;
            float barrelMass = 0f;
            float lateralMass = 0f;
            float liftMass = 0f;
            float elevationSpeed = 0f;
            float elevationOffset = 0f;
            float bankMass = 0f;
            float rudderMass = 0f;
            float rudderSpeed = 0f;
            float rudderSpeedHeavy = 0f;
            float bankSpeed = 0f;
            float bankSpeedHeavy = 0f;
            float elevationSpeedHeavy = 0f;
            float barrelSpeed = 0f;
            float barrelSpeedHeavy = 0f;
            float barrelOffset = 0f;
            float vtolVelocity = 0f;
            float vtolVelocityHeavy = 0f;
            float thrust = 0f;
            float thrustHeavy = 0f;
            float stopperMass = 0f;
            Vector3 positionSum = Vector3.zero;
            foreach (MovementNode node in this.GetNodesDB().QueryNodes<MovementNode>())
            {
                if (!node.Chassis.disabled)
                {
                    IAerofoilComponent aerofoilPart = node.Aerofoil;
                    Vector3 position = aerofoilPart.forceT.position;
                    // centerOfMass is in the rigidbody's local space, so every part position is
                    // converted with InverseTransformPoint before being compared with it.
                    Vector3 centerOfMass = rb.centerOfMass;
                    float maxCarryMass = node.Sensor.maxCarryMass;
                    // The 0.95 threshold on the absolute dot accepts axes within about 18 degrees
                    // either way. The first class is parts whose right axis lies along the
                    // vehicle's up. Only these parts add to positionSum and to the left, right,
                    // front and back counts.
                    if (Mathf.Abs(Vector3.Dot(aerofoilPart.forceT.right, t.up)) > 0.95f)
                    {
                        lateralMass += maxCarryMass;
                        bankSpeed += aerofoilPart.bankSpeed;
                        bankSpeedHeavy += aerofoilPart.bankSpeedHeavy;
                        bankMass += maxCarryMass;
                        elevationSpeed += aerofoilPart.elevationSpeed;
                        elevationSpeedHeavy += aerofoilPart.elevationSpeedHeavy;
                        positionSum += t.InverseTransformPoint(position);
                        if (t.InverseTransformPoint(position).x < centerOfMass.x)
                        {
                            leftCount++;
                        }
                        else
                        {
                            rightCount++;
                        }
                        if (t.InverseTransformPoint(position).z > centerOfMass.z)
                        {
                            frontCount++;
                        }
                        else
                        {
                            backCount++;
                        }
                        elevationOffset += Mathf.Abs(t.InverseTransformPoint(position).z - centerOfMass.z);
                        // A first-class part whose up axis also lies along the vehicle's right
                        // joins the lift group. The lift group feeds barrel, thrust and lift mass,
                        // and its barrel offset uses the x distance from the centre of mass.
                        if (Mathf.Abs(Vector3.Dot(aerofoilPart.forceT.up, t.right)) > 0.95f)
                        {
                            liftCount++;
                            barrelSpeed += aerofoilPart.barrelSpeed;
                            barrelSpeedHeavy += aerofoilPart.barrelSpeedHeavy;
                            barrelMass += maxCarryMass;
                            barrelOffset += Mathf.Abs(t.InverseTransformPoint(position).x - centerOfMass.x);
                            liftMass += maxCarryMass;
                            thrust += aerofoilPart.thrust;
                            thrustHeavy += aerofoilPart.thrustHeavy;
                        }
                        aerofoilCount++;
                        vtolVelocity += aerofoilPart.vtolVelocity;
                        vtolVelocityHeavy += aerofoilPart.vtolVelocityHeavy;
                    }
                    else if (Mathf.Abs(Vector3.Dot(aerofoilPart.forceT.right, t.right)) > 0.95f && Mathf.Abs(Vector3.Dot(aerofoilPart.forceT.forward, t.forward)) > 0.95f)
                    {
                        sideCount++;
                        aerofoilCount++;
                        bankSpeed += aerofoilPart.bankSpeed;
                        bankSpeedHeavy += aerofoilPart.bankSpeedHeavy;
                        bankMass += maxCarryMass;
                        rudderSpeed += aerofoilPart.rudderSpeed;
                        rudderSpeedHeavy += aerofoilPart.rudderSpeedHeavy;
                        barrelSpeed += aerofoilPart.barrelSpeed;
                        barrelSpeedHeavy += aerofoilPart.barrelSpeedHeavy;
                        barrelMass += maxCarryMass;
                        barrelOffset += Mathf.Abs(t.InverseTransformPoint(position).z - centerOfMass.z);
                        rudderMass += maxCarryMass;
                        thrust += aerofoilPart.thrust;
                        thrustHeavy += aerofoilPart.thrustHeavy;
                    }
                    else if (Mathf.Abs(Vector3.Dot(aerofoilPart.forceT.right, t.forward)) > 0.95f)
                    {
                        aerofoilCount++;
                        stopperMass += maxCarryMass;
                    }
                }
            }
            // Each ratio is capacity mass over vehicle mass, clamped to 0..1. For example, a
            // liftMass of 300 on a 600 mass vehicle gives 0.5.
            aerofoil.liftCapacityRatio = Mathf.Clamp01(liftMass / this.vehicleMass);
            aerofoil.lateralCapacityRatio = Mathf.Clamp01(lateralMass / this.vehicleMass);
            aerofoil.barrelCapacityRatio = Mathf.Clamp01(barrelMass / this.vehicleMass);
            aerofoil.stopperCapacityRatio = Mathf.Clamp01(stopperMass / this.vehicleMass);
            aerofoil.bankCapacityRatio = Mathf.Clamp01(bankMass / this.vehicleMass);
            aerofoil.rudderCapacityRatio = Mathf.Clamp01(rudderMass / this.vehicleMass);
            // heavyBlend is 0 at mass 400 or below, 1 at 1200 or above, and 0.5 at 800. Each
            // summed light value is blended toward its heavy sum, then averaged over the
            // contributing parts. A field whose group count is zero is not written and keeps its
            // previous value.
            float heavyBlend = Mathf.InverseLerp(400f, 1200f, this.vehicleMass);
            if (liftCount > 0 || sideCount > 0)
            {
                barrelSpeed = Mathf.Lerp(barrelSpeed, barrelSpeedHeavy, heavyBlend);
                // Example: two lift parts with barrelSpeed 10 and barrelSpeedHeavy 6 at mass 800
                // give 20 and 12, which lerp to 16. Dividing by 2 gives 8, which is then scaled by
                // barrelCapacityRatio.
                aerofoil.barrelSpeed = barrelSpeed / (liftCount + sideCount) * aerofoil.barrelCapacityRatio;
                aerofoil.barrelOffset = barrelOffset / (liftCount + sideCount);
            }
            if (leftCount > 0 || rightCount > 0 || sideCount > 0)
            {
                bankSpeed = Mathf.Lerp(bankSpeed, bankSpeedHeavy, heavyBlend);
                aerofoil.bankSpeed = bankSpeed / (leftCount + rightCount + sideCount) * aerofoil.bankCapacityRatio;
            }
            if (liftCount > 0 || sideCount > 0)
            {
                thrust = Mathf.Lerp(thrust, thrustHeavy, heavyBlend);
                aerofoil.thrust = thrust / (liftCount + sideCount);
            }
            if (sideCount > 0)
            {
                rudderSpeed = Mathf.Lerp(rudderSpeed, rudderSpeedHeavy, heavyBlend);
                aerofoil.rudderSpeed = rudderSpeed / sideCount;
            }
            if (leftCount > 0 || rightCount > 0)
            {
                vtolVelocity = Mathf.Lerp(vtolVelocity, vtolVelocityHeavy, heavyBlend);
                aerofoil.vtolVelocity = vtolVelocity / (leftCount + rightCount);
                // left plus right counts exactly the parts added to positionSum, so this is their
                // mean local position.
                positionSum /= (float)(leftCount + rightCount);
            }
            if (liftCount > 0)
            {
                elevationSpeed = Mathf.Lerp(elevationSpeed, elevationSpeedHeavy, heavyBlend);
                aerofoil.elevationSpeed = elevationSpeed / liftCount * aerofoil.liftCapacityRatio;
                aerofoil.elevationOffset = elevationOffset / liftCount;
            }
            Vector3 lateralForceOffset = Vector3.zero;
            // An offset axis is used only when every first-class part lies on one side of the
            // centre of mass along it. Balanced layouts, or no first-class parts at all, leave
            // that component zero.
            if (frontCount == 0 || backCount == 0)
            {
                lateralForceOffset.z = positionSum.z;
            }
            if (leftCount == 0 || rightCount == 0)
            {
                lateralForceOffset.x = positionSum.x;
            }
            aerofoil.lateralForceOffset = lateralForceOffset;
            aerofoil.numAerofoils = aerofoilCount;
            this.UpdateDragParams(aerofoil);
        }
    }

    /// <summary>
    /// The same array is reused and assigned on every call, so the component holds this engine's
    /// array and sees later writes to it. Slots 1 and 3 both take the lateral ratio.
    /// </summary>
    private void UpdateDragParams(IMachineAerofoilComponent aerofoil)
    {
        this.dragParams[0] = 0.05f;
        this.dragParams[1] = aerofoil.lateralCapacityRatio * 5f;
        this.dragParams[2] = aerofoil.rudderCapacityRatio * 5f;
        this.dragParams[3] = aerofoil.lateralCapacityRatio * 5f;
        aerofoil.aDragParams = this.dragParams;
    }

    private float vehicleMass;

    private MachineNode8 vehicle;

    private readonly float[] dragParams = new float[4];

    private ITaskRoutine updateTask;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CameraAlignmentTracker inputSource;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IEngineNodeDB nodesDb;

    /// <summary>
    /// The routine is allocated once with its enumerator; RegisterVehicle starts it and
    /// UnregisterVehicle stops it.
    /// </summary>
    public AerofoilForceController()
    {
        this.updateTask = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumerator(this.UpdateLoop());
    }
}
