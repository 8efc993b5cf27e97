using Simulation;
using UnityEngine;

/// <summary>
/// The mech legs' controller of a machine that its input walks: the steps and the jump of the mech
/// legs' controller, the gait that moves the feet, and each grounded leg's push along the machine's
/// forward and about its up as the input asks, up to the leg's top speed. The legs stand on the
/// layers given; the input has no hold while their machine is stunned or being righted.
/// </summary>
internal sealed class AIBotInitializer : MechLegJumpController, IAlignmentRectifierListener
{
    private readonly MachineInputData _input;
    private readonly LegGaitController _gait;
    private int _machineId = -1;
    private bool _controlsEnabled = true;

    public AIBotInitializer(GameObject machine, WeaponTargetMap targetMap, MachineInputData input, int groundMask, MachineStunnedObserver stunObserver)
        : base(machine, targetMap, input)
    {
        _input = input;
        groundLayerMask = groundMask;
        _gait = new LegGaitController(machineRigidbody.gameObject);
        stunObserver.AddAction(OnMachineStunned);
    }

    /// <summary>
    /// The machine whose stun takes these legs' controls.
    /// </summary>
    public void ajba(int machineId)
    {
        _machineId = machineId;
    }

    public override void AddLeg(CubeMechLeg leg)
    {
        base.AddLeg(leg);
        _gait.AddLeg(leg);
    }

    public override void UpdateJumpState(float deltaTime)
    {
        if (_controlsEnabled)
        {
            base.UpdateJumpState(deltaTime);
        }
    }

    public override void UpdateLegs(float deltaTime)
    {
        base.UpdateLegs(deltaTime);
        if (_controlsEnabled)
        {
            Walk();
        }
        _gait.Tick(deltaTime);
    }

    /// <summary>
    /// A grounded leg's share of the machine is brought to the forward speed that the input asks
    /// (its top speed at full input, a stop without it) and to a turn of the input's horizontal axis
    /// in radians a second, as fast as the leg's lateral and turning forces allow.
    /// </summary>
    private void Walk()
    {
        if (legs.Count == 0)
        {
            return;
        }
        Transform body = machineRigidbody.transform;
        Vector3 forward = Vector3.ProjectOnPlane(body.forward, Vector3.up).normalized;
        float speed = Vector3.Dot(machineRigidbody.velocity, forward);
        float turn = Vector3.Dot(machineRigidbody.angularVelocity, body.up);
        float share = machineRigidbody.mass / legs.Count;
        for (int i = 0; i < legs.Count; i++)
        {
            CubeMechLeg leg = legs[i];
            LegData data = leg.legData;
            if (!data.yym() || data.IsJumping())
            {
                continue;
            }
            LegMovementData movement = leg.legMovement;
            float push = Mathf.Clamp((_input.forwardAxis * leg.maxSpeed - speed) * movement.lateralDampForce, -movement.maxLateralForce, movement.maxLateralForce);
            float twist = Mathf.Clamp(_input.horizontalAxis - turn, -1f, 1f) * movement.maxTurningForce;
            machineRigidbody.AddForce(forward * push * share * data.groundedRatio);
            machineRigidbody.AddTorque(body.up * twist * share * data.groundedRatio);
        }
    }

    private void OnMachineStunned(ref MachineStunnedData machineStunnedData)
    {
        if (machineStunnedData.machineId == _machineId)
        {
            _controlsEnabled = !machineStunnedData.isStunned;
        }
    }

    void IAlignmentRectifierListener.AlignmentRectifierStarted()
    {
        _controlsEnabled = false;
    }

    void IAlignmentRectifierListener.AlignmentRectifierEnded()
    {
        _controlsEnabled = true;
    }
}
