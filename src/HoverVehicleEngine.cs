/*
 * Flies a hover machine for the local player by turning rotor input into forces and torques on its
 * Rigidbody. Add and Remove sort the local player's rotor nodes into a lift list and a side list
 * by face, and keep the ID of the machine node that Tick and PhysicsTick look up. Tick reads
 * player input into the machine's eight flags and turns them into a target tilt. PhysicsTick then
 * uses those flags to add height, drift, strafe and torque terms into two accumulators, which it
 * applies once per step, while side rotors push the body directly. Averaged rotor tuning lives in
 * the machine's Shield component and is rebuilt only when Stats is flagged, which happens when a
 * rotor is added or a part is enabled or disabled.
 */
using Simulation;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using System;
using UnityEngine;

/// <summary>
/// Implements the node-engine interfaces, so the framework hands it MachineNode and MachineNode2
/// instances through Add and Remove. It also implements the ticker interfaces, so Tick runs per
/// frame and PhysicsTick per physics step. Every field below is per engine and machineId holds one
/// ID, so one instance drives one machine at a time.
/// </summary>
internal sealed class HoverVehicleEngine : INodesEngine, ITickable, IPhysicallyTickable, IQueryableNodeEngine, INodeEngine, Svelto.ECS.IEngine, ITickableBase
{
    /// <summary>
    /// Rotors whose face counts as vertical. Their count gates the hover forces, the turn torque
    /// (which needs more than one) and the single-rotor handling. Only local-player rotors are
    /// added, and OnPartDisabledChanged takes disabled parts out.
    /// </summary>
    private FasterList<MachineNode> liftRotors = new FasterList<MachineNode>();

    /// <summary>
    /// Every other local-player rotor. Each one pushes the body on its own in ApplySideRotorForces,
    /// and their ceilingHeightModifier values still count toward the averaged TopSpeed slot.
    /// </summary>
    private FasterList<MachineNode> sideRotors = new FasterList<MachineNode>();

    /// <summary>
    /// Injected, with a private getter. Its ComputeOffset and GetSwayForDistance take an
    /// altitude-like value and scale the height, strafe and torque terms.
    /// </summary>
    [Inject]
    internal SwayController MathUtility
    {
        private get;
        set;
    }

    /// <summary>
    /// Injected camera state. IsCameraControl switches turning from keys to camera angle and widens
    /// strafing. AllowsVerticalStrafing, for a local player, halves the input pitch and adds camera
    /// pitch to the target tilt.
    /// </summary>
    [Inject]
    internal CameraAlignmentTracker PlayerInput
    {
        private get;
        set;
    }

    /// <summary>
    /// Sum of the height, levelling-drift and strafe forces for one physics step. It is zeroed at
    /// the start of each PhysicsTick and applied once at the shifted force point.
    /// </summary>
    private Vector3 accumulatedForce = Vector3.zero;

    /// <summary>
    /// Sum of the turn and level torques for one physics step, zeroed and applied alongside
    /// accumulatedForce.
    /// </summary>
    private Vector3 accumulatedTorque = Vector3.zero;

    /// <summary>
    /// ID of the last MachineNode2 added. Tick and PhysicsTick look the machine up by it each time,
    /// so a missing node just skips the step.
    /// </summary>
    private int machineId;

    /// <summary>
    /// World gravity, read by CacheGravity when the machine node is added. ApplyHeightForce
    /// subtracts it so the lift cancels gravity.
    /// </summary>
    private Vector3 gravity;

    /// <summary>
    /// Set only by the stun event. While it is true, both Tick and PhysicsTick return early, so the
    /// flags and per-step state are left as they were.
    /// </summary>
    private bool isStunned;

    /// <summary>
    /// Lists the two node types the framework should pass to Add and Remove. Any other node type
    /// matches neither branch there and is ignored.
    /// </summary>
    public Type[] AcceptedNodes()
    {
        return new Type[]
        {
            typeof(MachineNode),
            typeof(MachineNode2)
        };
    }

    public void Add(INode node)
    {
        if (node is MachineNode)
        {
            MachineNode rotor = node as MachineNode;
            // Rotors of other players are never tracked, so only the local player's machine is
            // driven here.
            if (rotor.Move.IsLocalPlayer())
            {
                CubeFaceData rotorData = rotor.steering.rotorData;
                // This flag marks rotors that face Up or Down; they go
                // to the lift list, all other faces are side rotors. AddRotor repeats the same
                // rule and must stay in step with it.
                rotorData.IsVertical = (rotorData.Face == 0 || rotorData.Face == CubeFace.Down);
                if (rotorData.IsVertical)
                {
                    this.liftRotors.Add(rotor);
                }
                else
                {
                    this.sideRotors.Add(rotor);
                }
                // Later part disable and enable events move the rotor between lists. Remove stops
                // this notification.
                rotor.Health.isPartDisabled.NotifyOnValueSet(new Action<int, bool>(this.OnPartDisabledChanged));
                MachineNode2 machine;
                // Setting Stats enabled marks the machine's tuning as stale. The next Tick or
                // PhysicsTick sees it and calls Recalculate, so the sums include this rotor.
                if (GetNodesDB().TryQueryNode<MachineNode2>(rotor.Move.GetMachineId(), out machine))
                {
                    machine.Stats.SetEnabled(true);
                }
            }
        }
        else if (node is MachineNode2)
        {
            MachineNode2 hoverMachine = node as MachineNode2;
            // Overwrites any earlier machine ID. The stun subscription and the gravity cache both
            // come from this node.
            this.machineId = hoverMachine.ID;
            hoverMachine.StunComponent.machineStunned.subscribers += new Action<IMachineStunComponent, int>(this.OnMachineStunned);
            this.CacheGravity();
        }
    }

    public void Remove(INode node)
    {
        if (node is MachineNode)
        {
            MachineNode rotor = node as MachineNode;
            if (rotor.Move.IsLocalPlayer())
            {
                // The rotor is removed from both lists because it sits in only one, and this way
                // the caller does not have to know which.
                this.liftRotors.UnorderedRemove(rotor);
                this.sideRotors.UnorderedRemove(rotor);
                rotor.Health.isPartDisabled.StopNotify(new Action<int, bool>(this.OnPartDisabledChanged));
            }
        }
        else if (node is MachineNode2)
        {
            MachineNode2 machine = node as MachineNode2;
            machine.StunComponent.machineStunned.subscribers -= new Action<IMachineStunComponent, int>(this.OnMachineStunned);
        }
    }

    /// <summary>
    /// The machine ID argument is ignored. Any stun component this engine subscribed to sets the
    /// shared flag to its current stunned value.
    /// </summary>
    private void OnMachineStunned(IMachineStunComponent stunComponent, int stunnedMachineId)
    {
        this.isStunned = stunComponent.stunned;
    }

    public void Tick(float deltaSec)
    {
        MachineNode2 machine;
        if (GetNodesDB().TryQueryNode<MachineNode2>(this.machineId, out machine))
        {
            if (!this.isStunned)
            {
                if (!(machine.Weapon.rb == null))
                {
                    // Input is gathered only when some rotor exists. The flags written here are
                    // what PhysicsTick's force steps read.
                    if (this.liftRotors.Count != 0 || this.sideRotors.Count != 0)
                    {
                        this.ReadInput(machine);
                        this.UpdateInputAmount(machine);
                        // Stats enabled is the stale-tuning flag and Recalculate clears it.
                        // Whichever of Tick or PhysicsTick runs first after a rotor change
                        // rebuilds the tuning, and the other one skips it.
                        if (machine.Stats.GetEnabled())
                        {
                            this.Recalculate(machine);
                        }
                        // Runs after Recalculate, so the tilt uses the fresh Downforce and
                        // CollisionDamping slots.
                        this.UpdateInputTilt(machine);
                    }
                }
            }
        }
    }

    public void PhysicsTick(float deltaSec)
    {
        MachineNode2 machine;
        if (GetNodesDB().TryQueryNode<MachineNode2>(this.machineId, out machine))
        {
            if (!this.isStunned)
            {
                Rigidbody rb = machine.Weapon.rb;
                if (!(rb == null))
                {
                    // Runs before the hover steps, so a due centre and balance refresh affects
                    // this step's forces.
                    this.TickCentreTimer(machine, deltaSec);
                    if (machine.Stats.GetEnabled())
                    {
                        this.Recalculate(machine);
                    }
                    // Compares the rb position with the one stored last step to decide freezing.
                    // This happens before UpdateTargetTilt reads the frozen state.
                    this.UpdateHoverState(machine);
                    // Cleared every step, because the helpers below only add to them.
                    this.accumulatedForce = Vector3.zero;
                    this.accumulatedTorque = Vector3.zero;
                    // With functionals disabled, no hover or side force is applied, though the
                    // timer, recalculation and hover-state updates above still run.
                    if (machine.FunctionalComponent.functionalsEnabled)
                    {
                        if (this.liftRotors.Count > 0)
                        {
                            this.ApplyHoverForces(machine, deltaSec);
                        }
                        if (this.sideRotors.Count > 0)
                        {
                            this.ApplySideRotorForces(machine, deltaSec);
                        }
                        // Physics position holds the horizontal offset that RecalculateBalance
                        // sets when the rotor centroid lies beyond the BoostMultiplier radius, and
                        // zero otherwise. Rotating it into world space moves the lift point under
                        // the centroid. Example: offset (1,0,0) with no rotation puts the force 1
                        // unit along world x from worldCenterOfMass, so the lift also makes a
                        // torque.
                        Vector3 point = rb.worldCenterOfMass + rb.transform.rotation * machine.Physics.GetPosition();
                        rb.AddForceAtPosition(this.accumulatedForce, point);
                        rb.AddTorque(this.accumulatedTorque);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts how many of the three flag pairs differ (vertical, horizontal axis, forward axis) and
    /// scales the count by 0.333333, giving 0, about 1/3, about 2/3 or about 1. Example: up held
    /// with forward pushed gives 2 × 0.333333 = 0.666666. Owner then mirrors the up and down flags.
    /// </summary>
    private void UpdateInputAmount(MachineNode2 machine)
    {
        IFlagSet flags = machine.Inventory;
        float amount = 0f;
        if (flags.GetFlagOne() != flags.GetFlagTwo())
        {
            amount += 1f;
        }
        if (flags.GetFlagThree() != flags.GetFlagFour())
        {
            amount += 1f;
        }
        if (flags.GetFlagFive() != flags.GetFlagSix())
        {
            amount += 1f;
        }
        amount *= 0.333333f;
        machine.Team.SetLimit(amount);
        machine.Owner.SetActive(flags.GetFlagOne());
        machine.Owner.SetLocked(flags.GetFlagTwo());
    }

    /// <summary>
    /// Counts the Movement timer down by physics time. When it reaches zero, the centroid and
    /// balance are rebuilt from current rotor positions and the timer restarts at 1. The refresh
    /// therefore happens about once per simulated second, and any overshoot below zero is dropped.
    /// </summary>
    private void TickCentreTimer(MachineNode2 machine, float deltaSec)
    {
        CountdownTimer3 timer = machine.Movement;
        timer.SetTimeLeft(timer.GetTimeLeft() - deltaSec);
        if (timer.GetTimeLeft() <= 0f)
        {
            this.RecalculateCentre(machine);
            this.RecalculateBalance(machine);
            timer.SetTimeLeft(1f);
        }
    }

    /// <summary>
    /// Writes the machine's eight input flags: One and Two for up and down, Three and Four for the
    /// sign of the horizontal axis, Five and Six for the sign of the forward axis, and Seven and
    /// Eight for the strafe keys. Every later step reads these flags, not the raw input.
    /// </summary>
    private void ReadInput(MachineNode2 machine)
    {
        IFlagSet flags = machine.Inventory;
        if (machine.FunctionalComponent.functionalsEnabled)
        {
            MachineInputData input = machine.Timer.machineInput;
            // Up and down are set only when exactly one of them is held. Both held or neither held
            // clears both, so flags One and Two are never true together.
            if (input.moveUpwards != input.moveDown)
            {
                flags.SetFlagOne(input.moveUpwards);
                flags.SetFlagTwo(input.moveDown);
            }
            else
            {
                flags.SetFlagOne(false);
                flags.SetFlagTwo(false);
            }
            // A ±0.01 dead zone ignores tiny axis values. Each axis sets one flag for positive and
            // one for negative, so Three and Four, and Five and Six, are never both true.
            flags.SetFlagThree(input.horizontalAxis > 0.01f);
            flags.SetFlagFour(input.horizontalAxis < -0.01f);
            flags.SetFlagFive(input.forwardAxis > 0.01f);
            flags.SetFlagSix(input.forwardAxis < -0.01f);
            flags.SetFlagSeven(input.strafeLeft);
            flags.SetFlagEight(input.strafeRight);
        }
        else
        {
            // With functionals disabled all flags are cleared, so the input-driven steps see no
            // input.
            flags.SetFlagOne(false);
            flags.SetFlagTwo(false);
            flags.SetFlagThree(false);
            flags.SetFlagFour(false);
            flags.SetFlagFive(false);
            flags.SetFlagSix(false);
            flags.SetFlagSeven(false);
            flags.SetFlagEight(false);
        }
    }

    /// <summary>
    /// Read once, when the machine node is added. A later change to Physics.gravity is not seen
    /// until a machine node is added again.
    /// </summary>
    private void CacheGravity()
    {
        this.gravity = Physics.gravity;
    }

    /// <summary>
    /// Offset holds last step's rb position, and IsVisible holds whether the body was moving down
    /// then. Frozen is set when the body was descending last step, is not descending now and down
    /// is held. Any other input flag clears it. While frozen, UpdateTargetTilt leaves out the
    /// balance tilt.
    /// </summary>
    private void UpdateHoverState(MachineNode2 machine)
    {
        HoverState hoverState = machine.Renderer;
        IFlagSet flags = machine.Inventory;
        // A negative difference means the body moved down since the stored position.
        bool isFalling = machine.Weapon.rb.position.y - hoverState.GetOffset().y < 0f;
        if (hoverState.GetIsVisible() && !isFalling && flags.GetFlagTwo())
        {
            hoverState.SetIsFrozen(true);
        }
        else if (flags.GetFlagOne() || flags.GetFlagThree() || flags.GetFlagFour() || flags.GetFlagFive() || flags.GetFlagSix() || flags.GetFlagSeven() || flags.GetFlagEight())
        {
            hoverState.SetIsFrozen(false);
        }
        hoverState.SetIsVisible(isFalling);
        hoverState.SetOffset(machine.Weapon.rb.position);
    }

    /// <summary>
    /// Builds the target tilt as a Targeting velocity. The forward and back flags tilt about x, a
    /// single lift rotor also tilts about z on the horizontal axis, and with any lift rotor the
    /// horizontal axis or the strafe keys bank about z. Each part is normalized before scaling, so
    /// the Downforce and CollisionDamping slots (averaged movementTilt and bankTilt, in radians)
    /// set the full tilt.
    /// </summary>
    private void UpdateInputTilt(MachineNode2 machine)
    {
        IFlagSet flags = machine.Inventory;
        Vector3 movementTilt = Vector3.zero;
        Vector3 bankTilt = Vector3.zero;
        bool hasMovementTilt = false;
        bool hasBankTilt = false;
        bool singleLiftRotor = this.liftRotors.Count == 1;
        bool hasLiftRotors = this.liftRotors.Count > 0;
        if (flags.GetFlagFive())
        {
            movementTilt += Vector3.right;
            hasMovementTilt = true;
        }
        if (flags.GetFlagSix())
        {
            movementTilt += Vector3.left;
            hasMovementTilt = true;
        }
        if (singleLiftRotor)
        {
            if (flags.GetFlagThree())
            {
                movementTilt += Vector3.back;
                hasMovementTilt = true;
            }
            if (flags.GetFlagFour())
            {
                movementTilt += Vector3.forward;
                hasMovementTilt = true;
            }
        }
        if (hasLiftRotors)
        {
            // With a single lift rotor, flag Three feeds both movementTilt and bankTilt. Strafe
            // left and right held together cancel to zero, and normalizing a zero vector in Unity
            // gives zero, so nothing is added in that case.
            if (flags.GetFlagThree() || flags.GetFlagEight())
            {
                bankTilt += Vector3.back;
                hasBankTilt = true;
            }
            if (flags.GetFlagFour() || flags.GetFlagSeven())
            {
                bankTilt += Vector3.forward;
                hasBankTilt = true;
            }
        }
        ILoggable tilt = machine.Targeting;
        IVehicleTuning tuning = machine.Shield;
        // Reset first, so the tilt reflects only the current flags.
        tilt.SetVelocity(Vector3.zero);
        if (hasMovementTilt)
        {
            // Example: forward with a single rotor and flag Three gives movementTilt (1,0,-1),
            // which normalizes to about (0.707,0,-0.707) before it is scaled by Downforce.
            tilt.SetVelocity(tilt.GetVelocity() + movementTilt.normalized * tuning.GetDownforce());
        }
        if (hasBankTilt)
        {
            tilt.SetVelocity(tilt.GetVelocity() + bankTilt.normalized * tuning.GetCollisionDamping());
        }
    }

    private void ApplyHoverForces(MachineNode2 machine, float deltaSec)
    {
        if (this.liftRotors.Count > 0)
        {
            // Order matters here. The target tilt and the altitude in Audio speed are set first.
            // UpdateLiftMass then sets the two mass scales that every force step multiplies by.
            // Rotor velocities must be fresh before ApplySideRotorForces reads them after this
            // method returns.
            this.UpdateTargetTilt(machine);
            // Audio speed stores rb height times the TopSpeed slot (averaged
            // ceilingHeightModifier). Strafe and level torque pass it to ComputeOffset, and
            // ApplyHeightForce multiplies it by TopSpeed again.
            machine.Audio.SetSpeed(machine.Weapon.rb.position.y * machine.Shield.GetTopSpeed());
            this.UpdateLiftMass(machine);
            this.UpdateRotorVelocities(machine, deltaSec);
            this.ApplyHeightForce(machine);
            this.ApplyLevellingDrift(machine);
            this.ApplyStrafeForce(machine);
            this.ApplyTurnTorque(machine, deltaSec);
            this.ApplyLevelTorque(machine, deltaSec);
        }
    }

    /// <summary>
    /// Anchor is the tilt that ApplyLevelTorque steers toward: the input tilt plus, unless the
    /// machine is frozen, the balance tilt from RecalculateBalance. Both x parts are halved under
    /// the same condition in which GetTiltError adds camera pitch to x. Example: input x 0.2 and
    /// balance x 0.1 give anchor x 0.15.
    /// </summary>
    private void UpdateTargetTilt(MachineNode2 machine)
    {
        ILoggable tilt = machine.Targeting;
        float factor = 1f;
        if (PlayerInput.IsCameraControl() && PlayerInput.AllowsVerticalStrafing() && machine.Health.IsLocalPlayer())
        {
            factor = 0.5f;
        }
        Vector3 inputTilt = tilt.GetVelocity();
        inputTilt.x *= factor;
        tilt.SetAnchor(inputTilt);
        if (!machine.Renderer.GetIsFrozen())
        {
            Vector3 balanceTilt = tilt.GetOffset();
            balanceTilt.x *= factor;
            tilt.SetAnchor(tilt.GetAnchor() + balanceTilt);
        }
    }

    private void UpdateLiftMass(MachineNode2 machine)
    {
        IVehicleTuning tuning = machine.Shield;
        float upDot = Vector3.Dot(machine.Weapon.rb.transform.up, Vector3.up);
        float angle = Mathf.Acos(upDot);
        // Folding angles above π/2 makes an upside-down body count as level. Fully inverted, the
        // dot is -1, acos gives π, and the fold gives 0.
        if(angle > Mathf.PI / 2f)
        {
            angle = Mathf.Abs(Mathf.PI - angle);
        }
        float ratio = 1f;
        // Up to the full-hover angle the ratio is 1. Between full-hover and min-hover it ramps
        // from 1 down to the min-hover ratio, and past min-hover it is the min-hover ratio.
        // Example: angles 0.2 and 0.6 at a lean of 0.3 are a quarter of the way down.
        if(angle > tuning.GetWheelRadius())
        {
            ratio = tuning.GetWheelMass();
            if(angle > tuning.GetWheelRadius() && angle < tuning.GetWheelWidth())
            {
                ratio = Mathf.Lerp(1f, tuning.GetWheelMass(), (angle - tuning.GetWheelRadius()) / (tuning.GetWheelWidth() - tuning.GetWheelRadius()));
            }
        }
        // SecondParam is the smaller of the summed maxCarryMass (the ReverseSpeed slot is never
        // averaged) and the rb mass. FirstParam scales it by the lean ratio. Example: carry sum
        // 800, mass 500 and ratio 0.5 give 500 and 250. Height, strafe, turn and level steps
        // multiply by FirstParam, while drift and braking use SecondParam.
        machine.Animation.SetSecondParam(Mathf.Min(tuning.GetReverseSpeed(), machine.Weapon.rb.mass));
        machine.Animation.SetFirstParam(ratio * machine.Animation.GetSecondParam());
    }

    /// <summary>
    /// Refreshes the Collider position to the local rb.centerOfMass. Side rotors are updated here
    /// too, but this runs only inside ApplyHoverForces, so their velocities refresh only while some
    /// lift rotor exists.
    /// </summary>
    private void UpdateRotorVelocities(MachineNode2 machine, float deltaSec)
    {
        machine.Collider.SetPosition(machine.Weapon.rb.centerOfMass);
        for (int i=0; i<this.liftRotors.Count; i+=1)
        {
            this.UpdateRotorVelocity(deltaSec, this.liftRotors[i]);
        }

        for (int j=0; j<this.sideRotors.Count; j+=1)
        {
            this.UpdateRotorVelocity(deltaSec, this.sideRotors[j]);
        }
    }

    /// <summary>
    /// Stores finite-difference velocities in CubeFaceData. TopLeft and BottomLeft keep the last
    /// local and world positions, and TopRight and BottomRight hold the local and world velocities
    /// since then. Example: world y moving from 1.00 to 1.02 in 0.02 s gives BottomRight.y = 1.
    /// deltaSec must be non-zero.
    /// </summary>
    private void UpdateRotorVelocity(float deltaSec, MachineNode rotor)
    {
        Vector3 position = rotor.Turn.Transform.position;
        Vector3 localPosition = rotor.Turn.Transform.localPosition;
        CubeFaceData rotorData = rotor.steering.rotorData;
        rotorData.TopRight = (localPosition - rotorData.TopLeft) / deltaSec;
        rotorData.TopLeft = localPosition;
        rotorData.BottomRight = (position - rotorData.BottomLeft) / deltaSec;
        rotorData.BottomLeft = position;
    }

    /// <summary>
    /// Each side rotor pushes along its own up axis. It uses the flag pair for its face first;
    /// otherwise it pushes against its own motion or the body's yaw. The force goes straight to the
    /// Rigidbody at the rotor's position, not through the accumulators, and is scaled by
    /// ComputeOffset with rotor height times TopSpeed.
    /// </summary>
    private void ApplySideRotorForces(MachineNode2 machine, float deltaSec)
    {
        Rigidbody rb = machine.Weapon.rb;
        for (int i = 0; i < this.sideRotors.Count; i += 1)
        {
            MachineNode rotor = this.sideRotors[i];
            CubeFaceData rotorData = rotor.steering.rotorData;
            Vector3 up = rotor.Turn.Transform.up;
            float direction = 1f;
            bool hasFaceInput = this.TryGetFaceInput(machine, rotorData.Face, out direction);
            bool hasRotationInput = false;
            if (!hasFaceInput)
            {
                hasRotationInput = this.TryGetRotationInput(rb, rotor, up, out direction);
            }
            if (hasFaceInput || hasRotationInput)
            {
                Vector3 position = rotor.Turn.Transform.position;
                // direction is always ±1 here, and forceMagnitude comes from the rotor's
                // TargetingReticle.
                Vector3 force = up * direction * rotor.TargetingReticle.forceMagnitude;
                force = this.MathUtility.ComputeOffset(force, position.y * machine.Shield.GetTopSpeed());
                rb.AddForceAtPosition(force, position);
            }
        }
    }

    /// <summary>
    /// Fires when a rotor part's disabled flag changes. A disabled rotor leaves both lists and a
    /// re-enabled one is reclassified by face. In either case the owning machine is flagged so its
    /// tuning is rebuilt. An unknown rotor ID is ignored.
    /// </summary>
    private void OnPartDisabledChanged(int rotorId, bool isDisabled)
    {
        MachineNode rotor;
        if (this.GetNodesDB().TryQueryNode<MachineNode>(rotorId, out rotor))
        {
            if (isDisabled)
            {
                this.RemoveRotor(rotor);
            }
            else
            {
                this.AddRotor(rotor);
            }
            MachineNode2 machine;
            if (this.GetNodesDB().TryQueryNode<MachineNode2>(rotor.Move.GetMachineId(), out machine))
            {
                machine.Stats.SetEnabled(true);
            }
        }
    }

    /// <summary>
    /// Only used on re-enable; the first add goes through Add.
    /// </summary>
    private void AddRotor(MachineNode rotor)
    {
        CubeFaceData rotorData = rotor.steering.rotorData;
        rotorData.IsVertical = (rotorData.Face == 0 || rotorData.Face == CubeFace.Down );
        if (rotorData.IsVertical)
        {
            this.liftRotors.Add(rotor);
        }
        else
        {
            this.sideRotors.Add(rotor);
        }
    }

    /// <summary>
    /// Tries both lists because a rotor sits in only one. No loop here depends on list order, since
    /// each one sums or acts per rotor.
    /// </summary>
    private void RemoveRotor(MachineNode rotor)
    {
        this.liftRotors.UnorderedRemove(rotor);
        this.sideRotors.UnorderedRemove(rotor);
    }

    /// <summary>
    /// Clears the stale flag before rebuilding. RecalculateTuning must come before
    /// RecalculateBalance, which reads its CentreOfMass, BoostMultiplier, HandbrakeForce,
    /// AntiRollForce and IdleRpm slots.
    /// </summary>
    private void Recalculate(MachineNode2 machine)
    {
        machine.Stats.SetEnabled(false);
        this.RecalculateTuning(machine);
        this.RecalculateBalance(machine);
    }

    /// <summary>
    /// Rebuilds the Shield tuning from scratch: every slot is zeroed, the lift rotor fields are
    /// summed into slots, and then the sums are averaged over the lift count. Slots fed by angle
    /// fields are also multiplied by 0.017453292 (π/180), so they end up in radians.
    /// </summary>
    private void RecalculateTuning(MachineNode2 machine)
    {
        IVehicleTuning tuning = machine.Shield;
        int count = this.liftRotors.Count;
        int count2 = this.sideRotors.Count;
        machine.Collider.SetPosition(machine.Weapon.rb.centerOfMass);
        tuning.SetTopSpeed(0f);
        tuning.SetReverseSpeed(0f);
        tuning.SetTurnSpeed(0f);
        tuning.SetBrakeForce(0f);
        tuning.SetSuspensionStiffness(0f);
        tuning.SetSuspensionDamping(0f);
        tuning.SetSteerAssist(0f);
        tuning.SetGripFactor(0f);
        tuning.SetAirDrag(0f);
        tuning.SetMass(0f);
        tuning.SetEngineTorque(0f);
        tuning.SetMaxRpm(0f);
        // IdleRpm is a constant 100, not a rotor sum. RecalculateBalance and ApplyLevellingDrift
        // use it as the correction speed scale.
        tuning.SetIdleRpm(100f);
        tuning.SetGearShiftDelay(0f);
        tuning.SetBoostMultiplier(0f);
        tuning.SetHandbrakeForce(0f);
        tuning.SetAntiRollForce(0f);
        tuning.SetDownforce(0f);
        tuning.SetCollisionDamping(0f);
        tuning.SetWheelRadius(0f);
        tuning.SetWheelWidth(0f);
        tuning.SetWheelMass(0f);
        tuning.SetWheelFriction(0f);
        tuning.SetCentreOfMass(Vector3.zero);
        for (int i = 0; i < count; i += 1)
        {
            MachineNode rotor = this.liftRotors[i];
            Vector3 localPosition = rotor.Turn.Transform.localPosition;
            tuning.SetTopSpeed(tuning.GetTopSpeed() + rotor.systemUI.ceilingHeightModifier);
            tuning.SetReverseSpeed(tuning.GetReverseSpeed() + rotor.Looks.maxCarryMass);
            tuning.SetTurnSpeed(tuning.GetTurnSpeed() + rotor.Inputs.heightMaxChangeSpeed);
            tuning.SetBrakeForce(tuning.GetBrakeForce() + rotor.Inputs.heightAcceleration);
            tuning.SetSuspensionStiffness(tuning.GetSuspensionStiffness() + rotor.input.strafeAcceleration);
            tuning.SetSuspensionDamping(tuning.GetSuspensionDamping() + rotor.ReplayInputs.turnAcceleration);
            tuning.SetSteerAssist(tuning.GetSteerAssist() + rotor.ReplayInputs.turnMaxRate);
            tuning.SetGripFactor(tuning.GetGripFactor() + rotor.ReplayInputs.turnTangentalAcceleration);
            tuning.SetAirDrag(tuning.GetAirDrag() + rotor.ReplayInputs.turnTangentalMaxSpeed);
            tuning.SetMass(tuning.GetMass() + rotor.audio.levelAcceleration);
            tuning.SetEngineTorque(tuning.GetEngineTorque() + rotor.audio.levelMaxRate);
            tuning.SetMaxRpm(tuning.GetMaxRpm() + rotor.land.driftAcceleration);
            tuning.SetGearShiftDelay(tuning.GetGearShiftDelay() + rotor.land.driftMaxSpeedAngle);
            tuning.SetBoostMultiplier(tuning.GetBoostMultiplier() + rotor.particles.rotorRadius);
            tuning.SetHandbrakeForce(tuning.GetHandbrakeForce() + rotor.particles.zeroTiltRadius);
            tuning.SetAntiRollForce(tuning.GetAntiRollForce() + rotor.particles.tiltDegrees);
            tuning.SetDownforce(tuning.GetDownforce() + rotor.particles.movementTilt);
            tuning.SetCollisionDamping(tuning.GetCollisionDamping() + rotor.particles.bankTilt);
            tuning.SetWheelRadius(tuning.GetWheelRadius() + rotor.particles.fullHoverAngle);
            tuning.SetWheelWidth(tuning.GetWheelWidth() + rotor.particles.minHoverAngle);
            tuning.SetWheelMass(tuning.GetWheelMass() + rotor.particles.minHoverRatio);
            // Offsets are horizontal only. WheelFriction averages the squared horizontal distance,
            // floored at 1. Example: offsets of 0.5 and 3 give 1 and 9, so WheelFriction is 5, and
            // the turn and level torques scale by it.
            Vector3 offset = localPosition - machine.Collider.GetPosition();
            offset.y = 0f;
            tuning.SetWheelFriction(tuning.GetWheelFriction() + Mathf.Max(offset.sqrMagnitude, 1f));
            tuning.SetCentreOfMass(tuning.GetCentreOfMass() + offset / rotor.camera.forcePointScale);
        }
        for (int i = 0; i < count2; i += 1)
        {
            MachineNode sideRotor = this.sideRotors[i];
            // Side rotors only add to TopSpeed, which is later averaged over lift and side rotors
            // together.
            tuning.SetTopSpeed(tuning.GetTopSpeed() + sideRotor.systemUI.ceilingHeightModifier);
        }
        // With no lift rotors these slots stay at zero, and CentreOfMass stays at zero rather than
        // at the centre of mass. ReverseSpeed, BoostMultiplier and HandbrakeForce are never
        // scaled, so they stay sums over the lift rotors.
        if (count > 0)
        {
            float scale = 1f / (float)count;
            tuning.SetTurnSpeed(tuning.GetTurnSpeed() * scale);
            tuning.SetBrakeForce(tuning.GetBrakeForce() * scale);
            tuning.SetSuspensionStiffness(tuning.GetSuspensionStiffness() * scale);
            tuning.SetSuspensionDamping(tuning.GetSuspensionDamping() * (scale * 0.017453292f));
            tuning.SetSteerAssist(tuning.GetSteerAssist() * (scale * 0.017453292f));
            tuning.SetGripFactor(tuning.GetGripFactor() * scale);
            tuning.SetAirDrag(tuning.GetAirDrag() * scale);
            tuning.SetMass(tuning.GetMass() * (scale * 0.017453292f));
            tuning.SetEngineTorque(tuning.GetEngineTorque() * (scale * 0.017453292f));
            tuning.SetMaxRpm(tuning.GetMaxRpm() * scale);
            tuning.SetGearShiftDelay(tuning.GetGearShiftDelay() * (scale * 0.017453292f));
            tuning.SetAntiRollForce(tuning.GetAntiRollForce() * (scale * 0.017453292f));
            tuning.SetDownforce(tuning.GetDownforce() * (scale * 0.017453292f));
            tuning.SetCollisionDamping(tuning.GetCollisionDamping() * (scale * 0.017453292f));
            tuning.SetWheelRadius(tuning.GetWheelRadius() * (scale * 0.017453292f));
            tuning.SetWheelWidth(tuning.GetWheelWidth() * (scale * 0.017453292f));
            tuning.SetWheelMass(tuning.GetWheelMass() * scale);
            tuning.SetWheelFriction(tuning.GetWheelFriction() * scale);
            tuning.SetCentreOfMass(tuning.GetCentreOfMass() * scale);
            // Adding the local centre of mass back puts the centroid in the same frame as
            // rb.centerOfMass. Example: offsets (2,0,0) and (-1,0,0) with forcePointScale 1
            // average to (0.5,0,0) from it.
            tuning.SetCentreOfMass(tuning.GetCentreOfMass() + machine.Collider.GetPosition());
        }
        if (count + count2 > 0)
        {
            float allScale = 1f / (float)(count + count2);
            tuning.SetTopSpeed(tuning.GetTopSpeed() * allScale);
        }
    }

    /// <summary>
    /// Repeats only the WheelFriction and CentreOfMass part of RecalculateTuning's lift loop, so
    /// the two must stay in step. The one-second timer calls it to follow the current rotor
    /// positions.
    /// </summary>
    private void RecalculateCentre(MachineNode2 machine)
    {
        int count = this.liftRotors.Count;
        machine.Collider.SetPosition(machine.Weapon.rb.centerOfMass);
        IVehicleTuning tuning = machine.Shield;
        tuning.SetWheelFriction(0f);
        tuning.SetCentreOfMass(Vector3.zero);
        for (int i = 0; i < count; i += 1)
        {
            MachineNode rotor = this.liftRotors[i];
            Vector3 localPosition = rotor.Turn.Transform.localPosition;
            Vector3 offset = localPosition - machine.Collider.GetPosition();
            offset.y = 0f;
            tuning.SetWheelFriction(tuning.GetWheelFriction() + Mathf.Max(offset.sqrMagnitude, 1f));
            tuning.SetCentreOfMass(tuning.GetCentreOfMass() + offset / rotor.camera.forcePointScale);
        }
        if (count > 0)
        {
            float scale = 1f / (float)count;
            tuning.SetWheelFriction(tuning.GetWheelFriction() * scale);
            tuning.SetCentreOfMass(tuning.GetCentreOfMass() * scale);
            tuning.SetCentreOfMass(tuning.GetCentreOfMass() + machine.Collider.GetPosition());
        }
    }

    /// <summary>
    /// Compares the rotor centroid with the real centre of mass horizontally and picks one of three
    /// responses by distance. Beyond the summed rotorRadius (BoostMultiplier), the lift point
    /// shifts by the offset. Between that and the summed zeroTiltRadius (HandbrakeForce), the body
    /// gets a target tilt and a correction velocity. Closer in, all outputs stay zero.
    /// </summary>
    private void RecalculateBalance(MachineNode2 machine)
    {
        ForceAccumulator correction = machine.Effects;
        ILoggable tilt = machine.Targeting;
        ISpawnable forceOffset = machine.Physics;
        // All three outputs are cleared first, so a response from a previous call never lingers.
        forceOffset.SetPosition(Vector3.zero);
        tilt.SetOffset(Vector3.zero);
        correction.SetPosition(Vector3.zero);
        IVehicleTuning tuning = machine.Shield;
        Vector3 centerOfMass = machine.Weapon.rb.centerOfMass;
        int count = this.liftRotors.Count;
        if (count > 0)
        {
            Vector3 offset = tuning.GetCentreOfMass() - centerOfMass;
            offset.y = 0f;
            float magnitude = offset.magnitude;
            if (magnitude > tuning.GetBoostMultiplier())
            {
                forceOffset.SetPosition(offset);
            }
            else if (magnitude > tuning.GetHandbrakeForce())
            {
                // ratio grows with distance, up to 1 at the outer radius. Example: magnitude 1
                // with BoostMultiplier 2 gives 0.5, so the correction is 50 in the direction
                // opposite the offset.
                float ratio = Mathf.Clamp01(magnitude / tuning.GetBoostMultiplier());
                Quaternion between = Quaternion.FromToRotation(offset, Vector3.up);
                // AntiRollForce is the averaged tiltDegrees in radians. Dividing it by 1.5707964
                // (π/2) makes the quarter-turn from FromToRotation map to exactly that tilt.
                // Example: an offset along +x gives eulerAngles z of 90, which is π/2 radians and
                // scales to AntiRollForce.
                float tiltScale = tuning.GetAntiRollForce() / 1.5707964f;
                Vector3 eulerAngles = between.eulerAngles;
                for (int i = 0; i < 3; i++)
                {
                    // Unity reports angles from 0 to 360. Wrapping values above 180 gives signed
                    // angles, so 350 becomes -10 and the tilt goes the short way.
                    if (eulerAngles[i] > 180f)
                    {
                        eulerAngles[i] -= 360f;
                    }
                }
                tilt.SetOffset(eulerAngles * 0.017453292f * tiltScale);
                correction.SetPosition((-offset).normalized * tuning.GetIdleRpm() * ratio);
            }
        }
    }

    /// <summary>
    /// Picks a target vertical speed and pushes toward it. Up held adds TurnSpeed (averaged
    /// heightMaxChangeSpeed) to the current vertical speed, down subtracts it, and no input aims at
    /// zero. The upward cap comes from ComputeOffset at the current altitude, the downward cap is
    /// -TurnSpeed, and sway is added after capping.
    /// </summary>
    private void ApplyHeightForce(MachineNode2 machine)
    {
        Vector3 acceleration = Vector3.zero;
        IVehicleTuning tuning = machine.Shield;
        float direction = 0f;
        float velocityFactor = 0f;
        IFlagSet flags = machine.Inventory;
        if (flags.GetFlagOne())
        {
            direction = 1f;
            velocityFactor = 1f;
        }
        else if (flags.GetFlagTwo())
        {
            direction = -1f;
            velocityFactor = 1f;
        }
        float verticalVelocity = machine.Weapon.rb.velocity.y;
        // altitude is Audio speed times TopSpeed, that is height times TopSpeed squared.
        float altitude = machine.Audio.GetSpeed() * tuning.GetTopSpeed();
        float maxSpeed = this.MathUtility.ComputeOffset(tuning.GetTurnSpeed(), altitude);
        float sway = this.MathUtility.GetSwayForDistance(altitude);
        float targetSpeed = velocityFactor * verticalVelocity + direction * tuning.GetTurnSpeed();
        if (targetSpeed > maxSpeed)
        {
            targetSpeed = maxSpeed;
        }
        else if (targetSpeed < -tuning.GetTurnSpeed())
        {
            targetSpeed = -tuning.GetTurnSpeed();
        }
        targetSpeed += sway;
        float speedError = targetSpeed - verticalVelocity;
        // The change is limited to BrakeForce (averaged heightAcceleration). Example: velocity 2,
        // up held, TurnSpeed 4 and cap 4 give a target of 6, capped to 4. With zero sway the error
        // is 2, and BrakeForce 5 gives a change of 2.
        float change = Mathf.Min(tuning.GetBrakeForce(), Mathf.Abs(speedError)) * Mathf.Sign(speedError);
        acceleration = Vector3.up * change;
        // DrawRay only draws in the editor view and has no effect on physics.
        Debug.DrawRay(machine.Weapon.rb.worldCenterOfMass, acceleration, Color.magenta);
        // Subtracting gravity makes the lift hold the body up on top of the speed change. The sum
        // is then scaled by FirstParam as a mass.
        acceleration -= this.gravity;
        Vector3 force = acceleration * machine.Animation.GetFirstParam();
        this.accumulatedForce += force;
    }

    /// <summary>
    /// Turns body lean into a sideways push in the lean direction. The lean angle, in radians and
    /// capped by the Downforce slot, is divided by the GearShiftDelay slot and clamped to 0–1;
    /// times IdleRpm it gives the target local speed stored in Effects. Example: lean 0.1745 with
    /// GearShiftDelay 0.349 gives 0.5 and a target of 50.
    /// </summary>
    private void ApplyLevellingDrift(MachineNode2 machine)
    {
        IVehicleTuning tuning = machine.Shield;
        ForceAccumulator correction = machine.Effects;
        Rigidbody rb = machine.Weapon.rb;
        Transform transform = rb.transform;
        Vector3 up = transform.up;
        Quaternion rotation = transform.rotation;
        float tiltAngle = Vector3.Angle(Vector3.up, up) * 0.017453292f;
        tiltAngle = Mathf.Clamp(tiltAngle, 0f, tuning.GetDownforce());
        // The horizontal part of world up, rotated into local space and flattened again, points
        // where the body leans.
        Vector3 fromDirection = up;
        fromDirection.y = 0f;
        fromDirection = Quaternion.Inverse(rotation) * fromDirection;
        fromDirection.y = 0f;
        correction.SetSpeed(tuning.GetIdleRpm() * Mathf.Clamp01(tiltAngle / tuning.GetGearShiftDelay()));
        correction.SetPosition(fromDirection.normalized * correction.GetSpeed());
        Vector3 drift = Vector3.zero;
        Vector3 localVelocity = Quaternion.Inverse(rotation) * rb.velocity;
        Vector3 velocityError = correction.GetPosition() - localVelocity;
        // Only x and z are handled. An axis is pushed only when its target exceeds 0.01 and the
        // remaining error has the same sign, taking Mathf.Min of target and error.
        for (int i = 0; i < 3; i += 2)
        {
            float target = correction.GetPosition()[i];
            float error = velocityError[i];
            if (Mathf.Abs(target) > 0.01f && Mathf.Abs(error) > 0f && Mathf.Sign(error) == Mathf.Sign(target))
            {
                drift[i] = Mathf.Min(target, error);
            }
        }
        // Drift is capped at MaxRpm (averaged driftAcceleration). Back in world space it is scaled
        // by SecondParam and flattened, so it never adds lift.
        if (drift.sqrMagnitude > tuning.GetMaxRpm() * tuning.GetMaxRpm())
        {
            drift = drift.normalized * tuning.GetMaxRpm();
        }
        Vector3 force = rotation * drift * machine.Animation.GetSecondParam();
        force.y = 0f;
        this.accumulatedForce += force;
    }

    /// <summary>
    /// Works in a yaw-only frame: toLocal turns the flattened forward onto world forward, so local
    /// z is forward and x is right whatever the pitch or roll.
    /// </summary>
    private void ApplyStrafeForce(MachineNode2 machine)
    {
        IVehicleTuning tuning = machine.Shield;
        IFlagSet flags = machine.Inventory;
        ForceAccumulator correction = machine.Effects;
        Rigidbody rb = machine.Weapon.rb;
        Transform transform = rb.transform;
        float mass = machine.Animation.GetFirstParam();
        Vector3 forward = transform.forward;
        forward.y = 0f;
        Quaternion toLocal = Quaternion.FromToRotation(forward, Vector3.forward);
        Vector3 localVelocity = toLocal * rb.velocity;
        localVelocity.y = 0f;
        float acceleration = tuning.GetSuspensionStiffness();
        Vector3 strafe = Vector3.zero;
        if (flags.GetFlagFive())
        {
            strafe += Vector3.forward * acceleration;
        }
        if (flags.GetFlagSix())
        {
            strafe += Vector3.back * acceleration;
        }
        // With one lift rotor or under camera control, the horizontal axis strafes too.
        // ApplyTurnTorque ignores keys under camera control and does nothing with one lift rotor.
        // Otherwise only the strafe keys strafe, and the axis turns the body.
        if (this.liftRotors.Count == 1 || this.PlayerInput.IsCameraControl())
        {
            if (flags.GetFlagThree() || flags.GetFlagEight())
            {
                strafe += Vector3.right * acceleration;
            }
            if (flags.GetFlagFour() || flags.GetFlagSeven())
            {
                strafe += Vector3.left * acceleration;
            }
        }
        else
        {
            if (flags.GetFlagEight())
            {
                strafe += Vector3.right * acceleration;
            }
            if (flags.GetFlagSeven())
            {
                strafe += Vector3.left * acceleration;
            }
        }
        // With no strafe input but horizontal motion, this brakes against local velocity per axis
        // while leaving room for the levelling-drift target in Effects. An axis moving the same
        // way as that target but slower gets no brake; otherwise the brake shrinks by error over
        // target. Braking then uses SecondParam as its mass.
        if (strafe.sqrMagnitude < 0.01f && localVelocity.sqrMagnitude > 0.01f)
        {
            Vector3 brakeDirection = localVelocity.normalized;
            Vector3 velocityError = correction.GetPosition() - localVelocity;
            for (int i = 0; i < 3; i += 2)
            {
                if (Mathf.Sign(correction.GetPosition()[i]) == Mathf.Sign(localVelocity[i]))
                {
                    if (Mathf.Abs(correction.GetPosition()[i]) > localVelocity[i] * Mathf.Sign(correction.GetPosition()[i]))
                    {
                        brakeDirection[i] = 0f;
                    }
                    else if (velocityError[i] > -Mathf.Abs(correction.GetPosition()[i]))
                    {
                        brakeDirection[i] *= Mathf.Abs(velocityError[i]) / Mathf.Abs(correction.GetPosition()[i]);
                    }
                }
            }
            strafe = -brakeDirection * acceleration;
            mass = machine.Animation.GetSecondParam();
        }
        // Caps total strafe at one acceleration, so forward plus right, (a,0,a) with length
        // 1.414a, becomes length a.
        if (strafe.sqrMagnitude > acceleration * acceleration)
        {
            strafe = strafe.normalized * acceleration;
        }
        Vector3 worldStrafe = Quaternion.Inverse(toLocal) * strafe;
        // Scaled by mass, then passed through ComputeOffset with the altitude value from Audio
        // speed.
        Vector3 force = this.MathUtility.ComputeOffset(worldStrafe * mass, machine.Audio.GetSpeed());
        this.accumulatedForce += force;
    }

    /// <summary>
    /// Needs at least two lift rotors. The yaw rate about body up is driven by keys, or by camera
    /// angle under camera control, and capped at SteerAssist (turnMaxRate in radians). With no
    /// input it is damped toward zero by up to SuspensionDamping (turnAcceleration), using
    /// SecondParam.
    /// </summary>
    private void ApplyTurnTorque(MachineNode2 machine, float deltaSec)
    {
        if (this.liftRotors.Count > 1)
        {
            IVehicleTuning tuning = machine.Shield;
            Rigidbody rb = machine.Weapon.rb;
            Transform transform = rb.transform;
            Vector3 up = transform.up;
            float mass = machine.Animation.GetFirstParam();
            float turnRate = Vector3.Dot(rb.angularVelocity, up);
            float turnAcceleration = 0f;
            if (!this.PlayerInput.IsCameraControl())
            {
                turnAcceleration += this.GetTurnInputFromKeys(machine.Inventory, tuning.GetSuspensionDamping());
            }
            else
            {
                float signedAngle = this.PlayerInput.GetSignedAngle();
                turnAcceleration += this.GetTurnInputFromCamera(signedAngle, tuning.GetSuspensionDamping());
            }
            // If one step would pass the cap, the acceleration is set to close the gap. Example:
            // rate 2.2 with cap 2 gives -0.2.
            if (Mathf.Abs(turnRate + turnAcceleration * deltaSec) > tuning.GetSteerAssist())
            {
                turnAcceleration = tuning.GetSteerAssist() * Mathf.Sign(turnRate) - turnRate;
            }
            if (turnAcceleration == 0f && Mathf.Abs(turnRate) > 0.01f)
            {
                turnAcceleration = -Mathf.Min(tuning.GetSuspensionDamping(), Mathf.Abs(turnRate)) * Mathf.Sign(turnRate);
                mass = machine.Animation.GetSecondParam();
            }
            Vector3 angularAcceleration = up * turnAcceleration;
            // Torque is scaled by WheelFriction, the average squared rotor arm, so wider rotor
            // layouts get more torque for the same acceleration.
            Vector3 torque = angularAcceleration * tuning.GetWheelFriction() * mass;
            this.accumulatedTorque += torque;
        }
    }

    /// <summary>
    /// Returns +acceleration for flag Three, -acceleration for flag Four, and 0 when neither is
    /// set. ReadInput never sets both.
    /// </summary>
    private float GetTurnInputFromKeys(IFlagSet flags, float acceleration)
    {
        float turn = 0f;
        if (flags.GetFlagThree())
        {
            turn += acceleration;
        }
        if (flags.GetFlagFour())
        {
            turn -= acceleration;
        }
        return turn;
    }

    /// <summary>
    /// Turns only when PlayerInput.IsPitchAbove(1f) holds. A negative signed angle gives
    /// +acceleration, a positive one -acceleration, and zero gives no turn.
    /// </summary>
    private float GetTurnInputFromCamera(float signedAngle, float acceleration)
    {
        float turn = 0f;
        if (this.PlayerInput.IsPitchAbove(1f))
        {
            if (signedAngle < 0f)
            {
                turn += acceleration;
            }
            else if (signedAngle > 0f)
            {
                turn -= acceleration;
            }
        }
        return turn;
    }

    /// <summary>
    /// Steers pitch (x) and roll (z) toward the Targeting anchor. Local Euler angles are wrapped to
    /// ±180 and turned into radians, with yaw dropped.
    /// </summary>
    private void ApplyLevelTorque(MachineNode2 machine, float deltaSec)
    {
        IVehicleTuning tuning = machine.Shield;
        Rigidbody rb = machine.Weapon.rb;
        Transform transform = rb.transform;
        Quaternion rotation = transform.rotation;

        Vector3 eulerAngles = transform.localRotation.eulerAngles;
        eulerAngles.y = 0;
        if (eulerAngles.x > 180f) eulerAngles.x -= 360f;
        if (eulerAngles.z > 180f) eulerAngles.z -= 360f;
        eulerAngles *= 0.017453292f;
        Vector3 angularAcceleration = Vector3.zero;
        Vector3 localAngularVelocity = Quaternion.Inverse(rotation) * rb.angularVelocity;
        localAngularVelocity.y = 0f;
        Vector3 tiltError = GetTiltError(machine, eulerAngles);
        float speedRatio = localAngularVelocity.magnitude / tuning.GetMass();
        Vector3 predicted = localAngularVelocity;
        // The rate on an axis is cancelled if it exceeds EngineTorque (levelMaxRate), or if the
        // predicted rate exceeds the remaining error; the prediction scales the rate by
        // (speedRatio+1)/2, where speedRatio = |ω|/Mass. Otherwise the axis accelerates toward the
        // target by min(Mass, error/deltaSec). Example: error 0.2 and deltaSec 0.02 give 10, so
        // Mass 3 wins.
        for (int i = 0; i < 3; i += 2)
        {
            predicted[i] *= (speedRatio + 1f) * 0.5f;
            float rate = Mathf.Abs(localAngularVelocity[i]);
            float error = Mathf.Abs(tiltError[i]);
            if (error > 0.01f || rate > 0.01f)
            {
                if (rate > tuning.GetEngineTorque())
                {
                    angularAcceleration[i] = -localAngularVelocity[i];
                }
                else if (Mathf.Abs(predicted[i]) > error)
                {
                    angularAcceleration[i] = -localAngularVelocity[i];
                }
                else
                {
                    angularAcceleration[i] = Mathf.Min(tuning.GetMass(), error / deltaSec) * Mathf.Sign(tiltError[i]);
                }
            }
        }
        // The combined vector is capped at Mass (averaged levelAcceleration in radians), then
        // scaled like the turn torque and passed through ComputeOffset with the altitude value.
        float maxAcceleration = tuning.GetMass();
        if (angularAcceleration.sqrMagnitude > maxAcceleration * maxAcceleration)
        {
            angularAcceleration = angularAcceleration.normalized * maxAcceleration;
        }
        Vector3 worldAcceleration = rotation * angularAcceleration;
        Vector3 torque = this.MathUtility.ComputeOffset(worldAcceleration * tuning.GetWheelFriction() * machine.Animation.GetFirstParam(), machine.Audio.GetSpeed());
        this.accumulatedTorque += torque;
    }

    /// <summary>
    /// The error is the anchor minus the current tilt. For a local player under camera control with
    /// vertical strafing, camera pitch in degrees is converted and added to the target's x first.
    /// </summary>
    private Vector3 GetTiltError(MachineNode2 machine, Vector3 currentTilt)
    {
        Vector3 tiltError;
        if (machine.Health.IsLocalPlayer() && this.PlayerInput.IsCameraControl() && this.PlayerInput.AllowsVerticalStrafing())
        {
            Vector3 targetTilt = machine.Targeting.GetAnchor();
            targetTilt.x += this.PlayerInput.GetCameraPitch() * 0.017453292f;
            tiltError = targetTilt - currentTilt;
        }
        else
        {
            tiltError = machine.Targeting.GetAnchor() - currentTilt;
        }
        return tiltError;
    }

    /// <summary>
    /// Maps the rotor's face to the flag pair that pushes it along its up axis: Up follows One and
    /// Two, Down the reverse, Front Five and Six, Back the reverse, Right Three and Four, Left the
    /// reverse. The positive flag wins. A face with neither flag set, or one not listed, returns
    /// false with direction 1.
    /// </summary>
    private bool TryGetFaceInput(MachineNode2 machine, CubeFace face, out float direction)
    {
        IFlagSet flags = machine.Inventory;
        bool positive = false;
        bool negative = false;
        switch (face)
        {
            case CubeFace.Up:
                positive = flags.GetFlagOne();
                negative = flags.GetFlagTwo();
                break;
            case CubeFace.Down:
                positive = flags.GetFlagTwo();
                negative = flags.GetFlagOne();
                break;
            case CubeFace.Front:
                positive = flags.GetFlagFive();
                negative = flags.GetFlagSix();
                break;
            case CubeFace.Back:
                positive = flags.GetFlagSix();
                negative = flags.GetFlagFive();
                break;
            case CubeFace.Right:
                positive = flags.GetFlagThree();
                negative = flags.GetFlagFour();
                break;
            case CubeFace.Left:
                positive = flags.GetFlagFour();
                negative = flags.GetFlagThree();
                break;
        }
        bool result;
        if (positive)
        {
            direction = 1f;
            result = true;
        }
        else if (negative)
        {
            direction = -1f;
            result = true;
        }
        else
        {
            direction = 1f;
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Fallback when the face has no input. It opposes the rotor's world velocity along its up axis
    /// (BottomRight from UpdateRotorVelocity), or else the body's local yaw rate, each with a 0.01
    /// dead zone. Example: a rotor moving at 0.5 along up gives direction -1.
    /// </summary>
    private bool TryGetRotationInput(Rigidbody rb, MachineNode rotor, Vector3 up, out float direction)
    {
        float velocityAlongUp = Vector3.Dot(rotor.steering.rotorData.BottomRight, up);
        bool result;
        if (Mathf.Abs(velocityAlongUp) > 0.01f)
        {
            direction = -Mathf.Sign(velocityAlongUp);
            result = true;
        }
        else
        {
            Vector3 localAngularVelocity = Quaternion.Inverse(rb.transform.rotation) * rb.angularVelocity;
            if (Mathf.Abs(localAngularVelocity.y) > 0.01f)
            {
                direction = -Mathf.Sign(localAngularVelocity.y);
                result = true;
            }
            else
            {
                direction = 1f;
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// Add, both ticks and OnPartDisabledChanged query through this, so the nodesDB setter must
    /// have run before them.
    /// </summary>
    private IEngineNodeDB GetNodesDB()
    {
        return this.engineNodeDB;
    }

    private IEngineNodeDB engineNodeDB;

    /// <summary>
    /// Write-only; the framework supplies the node database through it.
    /// </summary>
    public IEngineNodeDB nodesDB
    {
        set
        { 
            engineNodeDB = value;
        }
    }
}
