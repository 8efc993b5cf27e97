/*
 * Applies hover-blade physics to machines whose owner passes BattleRoyaleEntity or ArqueEntity.
 * Each such machine gets a routine on the physics scheduler. The routine waits for the tuning
 * sheet requested at injection, then builds one HoverBladeState and runs forever. Each tick it
 * refreshes that state from the machine's group of HoverNode2 structs. For each blade it raycasts
 * to the ground and applies vertical spring and damping force at the blade's force point. It then
 * applies body-wide jump, drive, lateral friction, turn and lean forces, using body axes in alt
 * mode and the camera tracker's directions otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Simulation;
using Simulation.Hardware;
using Simulation.Hardware.Movement.Hovers;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

internal sealed class HoverBladeEngine : MultiNodesEngine<HoverNode2, MachineNode6>, IQueryableNodeEngine, IGroupedStructNodesEngine<HoverNode2>, IActivableNodeEngine<HoverNode2>, IInitialize
{
  private CameraAlignmentTracker _playerControls;
  private IServiceRequestFactory _serviceRequest;
  private TuningConfig _bladeSheet;
  private IEngineNodeDB _nodesDB;
  private StructGroupNodes<HoverNode2> _structNodes;
  /// <summary>
  /// Keyed by machine node ID. RemoveNode reads this with the indexer, so it relies on AddNode
  /// having stored a routine under the same owner check, and Add throws if the same ID is added
  /// twice.
  /// </summary>
  private readonly Dictionary<int, ITaskRoutine> _runningRoutines;

  public HoverBladeEngine()
  {
    _runningRoutines = new Dictionary<int, ITaskRoutine>();
  }

  [Inject]
  internal CameraAlignmentTracker PlayerControls
  {
    private get
    {
      return _playerControls;
    }
    set
    {
      _playerControls = value;
    }
  }

  [Inject]
  internal IServiceRequestFactory RequestFactory
  {
    private get
    {
      return _serviceRequest;
    }
    set
    {
      _serviceRequest = value;
    }
  }

  /// <summary>
  /// Tuning comes in asynchronously. A machine added before UpdateItemStats has run waits for the
  /// sheet before its HoverBladeState is built.
  /// </summary>
  public void OnDependenciesInjected()
  {
    // Uses RequestFactory, so it only works once injection has set that property. The answer
    // arrives later through UpdateItemStats, which is the only place _bladeSheet is set.
    ConfigRequest dataRequest =
      RequestFactory.Create<ConfigRequest>();
    dataRequest
      .SetAnswer(
        new ServiceAnswer<ConfigAnswer>(UpdateItemStats))
      .Execute();
  }

  protected override void AddNode(MachineNode6 node)
  {
    // Machines whose owner passes neither check get no routine, and so no hover forces at all.
    if (node.Owner.BattleRoyaleEntity()
        || node.Owner.ArqueEntity())
    {
      var taskRoutine
        = TaskRunner.Instance.AllocateNewTaskRoutine();
      // This flag becomes the state's alt mode. True selects steering by the body's own axes and
      // raw input; false selects steering relative to the camera tracker's target directions.
      bool isPlayerInputted
        = !PlayerControls.IsCameraControl() || node.Owner.ArqueEntity();
      // The physics scheduler keeps each step of Process aligned with the fixed step, which every
      // calculation assumes through Time.fixedDeltaTime.
      taskRoutine.SetEnumerator(WaitForSheet(node, isPlayerInputted))
        .SetScheduler(StandardSchedulers.physicScheduler);
      taskRoutine.Start();
      // Stored so RemoveNode can stop it. Process never ends on its own and would keep pushing the
      // body otherwise.
      _runningRoutines.Add(node.ID, taskRoutine);
    }
  }

  protected override void RemoveNode(MachineNode6 node)
  {
    if (node.Owner.BattleRoyaleEntity()
        || node.Owner.ArqueEntity())
    {
      ITaskRoutine taskRoutine = _runningRoutines[node.ID];
      taskRoutine.Stop();
      _runningRoutines.Remove(node.ID);
    }
  }

  protected override void AddNode(HoverNode2 node)
  {
    // _structNodes exists only after CreateStructNodes has run. A blade added before that call
    // hits a null reference.
    _structNodes.Add(node.groupID, node);
  }

  protected override void RemoveNode(HoverNode2 node)
  {
  }

  public void Enable(INode node)
  {
    Add((HoverNode2) node);
  }

  public void Disable(INode node)
  {
    HoverNode2 walkingEntityStruct = (HoverNode2) node;
    // Disabling removes the blade from its group, so the machine's routine stops seeing it from
    // the next tick and its node count changes.
    _structNodes.Remove(walkingEntityStruct.groupID, walkingEntityStruct);
  }

  public void CreateStructNodes(SharedGroupedStructNodesLists structNodesLists)
  {
    _structNodes = new StructGroupNodes<HoverNode2>(structNodesLists);
  }

  private IEnumerator WaitForSheet(MachineNode6 node, bool isPlayerInputted)
  {
    // Polls once per tick until UpdateItemStats stores the sheet. If no matching sheet ever
    // arrives, the routine waits indefinitely and applies nothing.
    while (_bladeSheet == null)
      yield return null;
    // The state is built once, with the sheet current at this moment. Later sheet answers do not
    // reach machines already running.
    IEnumerator process = Process(new HoverBladeState(node, _bladeSheet, isPlayerInputted));
    // Forwards each yield of Process so the outer routine still advances exactly one step per
    // physics tick.
    while (process.MoveNext())
      yield return process.Current;
  }

  [DebuggerHidden]
  IEnumerator Process(HoverBladeState root)
  {
    //data declared here.  (named 'root') is allocated a single time (not per iteration of loop).
    while (true)
    {
      // While functionals are off or the machine is stunned, nothing is refreshed or applied, but
      // the routine keeps looping and resumes with the old state.
      if (root.functionalComponent.functionalsEnabled && !root.stunComponent.stunned)
      {
        int walkingEventCount;
        // The grouped list is looked up by the machine ID cast to short. Only the first
        // walkingEventCount entries are valid.
        HoverNode2[] list = _structNodes.GetList((short) root.entityId, out walkingEventCount);
        // Must run before the blade loop. It resets roll scale, active scale and air time to zero
        // and sets the node count that AccumulateGround divides by.
        root.UpdateFromNodes(walkingEventCount, list);
        //recalc values per frame per hover
        for (var i = 0; i < walkingEventCount; i++)
        {
          // HoverNode2 is a struct copy, but hoverInfoComponent is an interface reference, so
          // writes through it outlive this loop.
          HoverNode2 walkingEntityStruct = list[i];
          // Raycast first, because CalculateDampening reads the distanceToGround this call writes
          // for the same blade.
          GetRaycast(ref walkingEntityStruct, ref root);
          CalculateDampening(ref root, ref walkingEntityStruct);
        }

        //do force calc
        if (walkingEventCount > 0)
        {
          // These run after the loop because they read the totals that AccumulateGround built: air
          // time for the jump, active scale for drive, roll scale for turning.
          CalculatePitchYaw(ref root);
          CalculateAltitudeForcesAndTorque(ref root);
          CalculateDirectionalDampening(ref root);
          CalculateOrientationForcesAndTorque(ref root);
          CalculateOrientationForce(ref root);
        }
      }

      yield return null;
    }
    // ReSharper disable once IteratorNeverReturns
  }

  private void GetRaycast(ref HoverNode2 walkingEntityStruct, ref HoverBladeState data)
  {
    IHoverInfoComponent hoverInfoEntity = walkingEntityStruct.hoverInfoComponent;
    // Spread between the highest and lowest initial blade height. It lengthens every ray and is
    // subtracted back from every hit distance.
    float hoverClippy
      = data.GetMaxGroundHeight() - data.GetMinGroundHeight();
    Transform traParent = walkingEntityStruct.hoverInfoComponent.forcePointTransform;
    // Raises this blade's ray origin by its gap below the highest blade, so every ray starts level
    // with the top of the initial layout.
    float maxTerrainHeight =
      data.GetMaxGroundHeight() - hoverInfoEntity.initialYPos;

    RaycastHit hitInfo;
    bool hitSomething =
      Physics.Raycast(
        traParent.position + (Vector3.up * maxTerrainHeight),
        Vector3.down,
        out hitInfo,
        data.GetHoverHeight() * 2f + hoverClippy,
        PhysicsLayers.WalkMask);
    // A miss becomes float.MaxValue. That zeroes the ground scalar and pushes the averaged air
    // time far above hover height, which blocks jump input.
    hoverInfoEntity.distanceToGround = hitSomething
      ? hitInfo.distance - hoverClippy
      : float.MaxValue;
    // Stored even on a miss, in which case it holds the default hit left by Raycast.
    hoverInfoEntity.raycastHit = hitInfo;
    float clampStart = data.GetHoverHeight();
    // Ground weight is 1 up to hoverHeight and 0 at twice that, linear between. Example:
    // hoverHeight 2 and distance 3 give InverseLerp 0.5, so a scalar of 0.5.
    hoverInfoEntity.validGroundScalar
      = 1f
        - Mathf.InverseLerp(
          clampStart,
          clampStart * 2f,
          hoverInfoEntity.distanceToGround);
    data.AccumulateGround(
      hoverInfoEntity.validGroundScalar,
      hoverInfoEntity.distanceToGround);
  }

  private void CalculatePitchYaw(ref HoverBladeState data)
  {
    // Jump input is the y axis with a 0.1 dead zone. It only counts while the averaged blade
    // distance is within hover height.
    if (Mathf.Abs(data.GetInput().y) > 0.1f
        && data.GetAirTime() <= data.GetHoverHeight())
    {
      // Progress moves by input scaled by lift over max hover height per tick. Example: y 1, lift
      // 10, maxHover 5, dt 0.02, forceScale 1 add 0.04, so 0.5 becomes 0.54. Progress also shifts
      // the hover band centre in UpdateFromNodes.
      data.SetJumpProgress(
        data.GetJumpProgress() + data.GetInput().y * data.GetLiftScale()
        / data.GetMaxHoverHeight() * Time.fixedDeltaTime * data.GetForceScale());
      if (data.GetJumpProgress() > 0f && data.GetJumpProgress() < 1f)
      {
        data.SetJumping(true);
        float num1 = data.GetInput().y * data.GetLiftScale() * data.GetForceScale();
        float num2 = data.GetBody().velocity.y;
        // The velocity change sets vertical speed to the target lift speed minus one step of
        // gravity, which is negative, so the body climbs at a steady rate.
        Vector3 forceAmount = (num1 - num2 - Physics.gravity.y * Time.fixedDeltaTime) * Vector3.up;
        data.GetBody().AddForce(forceAmount, ForceMode.VelocityChange);
      }
      else
      {
        // Progress reached 0 or 1. An active jump ends by cancelling all vertical velocity so the
        // body does not overshoot.
        if (data.IsJumping())
        {
          float y = data.GetBody().velocity.y;
          Vector3 forceAmount = -y * Vector3.up;
          data.GetBody().AddForce(forceAmount, ForceMode.VelocityChange);
          data.SetJumping(false);
        }
      }

      // The clamp runs after the range check, so landing exactly on 0 or 1 counts as leaving the
      // jump.
      data.SetJumpProgress(Mathf.Clamp01(data.GetJumpProgress()));
    }
    else
    {
      // Input released or body too high: any jump in progress stops dead vertically.
      if (data.IsJumping())
      {
        float y = data.GetBody().velocity.y;
        Vector3 forceAmount = -y * Vector3.up;
        data.GetBody().AddForce(forceAmount, ForceMode.VelocityChange);
        data.SetJumping(false);
      }
    }
  }

  private void CalculateDampening(ref HoverBladeState data, ref HoverNode2 node)
  {
    float num1 = CalcualteVerticalVelocityDampening(ref data, ref node);
    // The rate-based term is left out while jumping so it does not brake the jump's own vertical
    // velocity.
    if (!data.IsJumping())
      num1 += CalculateVerticalDampening(ref data, ref node);
    // Gravity points down, so a negative total pushes up. Hover scale is mass divided by blade
    // count, which makes each blade carry an equal share.
    Vector3 forceAmount = num1 * data.GetHoverScale() * Physics.gravity;
    data.GetBody()
      .AddForceAtPosition(forceAmount, node.hoverInfoComponent.forcePointTransform.position + data.GetCarryOffset());
    // Saved after the force so the next tick measures this blade's vertical speed over exactly one
    // step.
    node.hoverInfoComponent.lastPos = node.hoverInfoComponent.forcePointTransform.position;
  }

  private float CalculateVerticalDampening(ref HoverBladeState data, ref HoverNode2 node)
  {
    float num2 = CalcualteMaxTerrainHeightDampening(ref data, ref node);
    return data.GetDampingScale() * num2;
  }

  private float CalcualteMaxTerrainHeightDampening(ref HoverBladeState data, ref HoverNode2 node)
  {
    IHoverInfoComponent hoverInfo = node.hoverInfoComponent;
    // Weight is 1 within hover range, fading to 0 at twice it, and floored at 0.1 so some damping
    // always remains.
    float num1 = 1f - Mathf.InverseLerp(data.GetHoverRange(), data.GetHoverRange() * 2f, hoverInfo.distanceToGround);
    float num2 = Mathf.Max(num1, 0.1f);
    Vector3 position = hoverInfo.forcePointTransform.position;
    // Vertical speed of the force point, taken from its position change since the last tick.
    float num3 = (position.y - hoverInfo.lastPos.y) / Time.fixedDeltaTime;
    float num4 = num2 * (num3 / data.GetSpringDivisor());
    // Falling speed gives a negative value, which becomes an upward push after gravity, and it is
    // doubled so descents are resisted harder than climbs.
    if (num4 < 0f)
      num4 *= 2f;
    return num4;
  }

  private float CalcualteVerticalVelocityDampening(ref HoverBladeState data, ref HoverNode2 node)
  {
    float num1 = node.hoverInfoComponent.distanceToGround;
    float clampStart;
    float clampEnd;
    Vector2 range = data.GetSpeedRange();
    clampEnd = range.y;
    clampStart = range.x;
    float num2 = 0f;
    // Piecewise in distance: 2 down to 1 below the band, 1 down to 0 across the band, 0 down to -1
    // up to max hover height, and 0 beyond that. Example: band (1,3) and distance 2 give 0.5,
    // returned as -1. Summed over all blades that lifts exactly mass times gravity.
    if (num1 < clampStart)
    {
      num2 = 2f - num1 / clampStart;
    }
    else if (num1 < clampEnd)
    {
      num2 = (clampEnd - num1) / (clampEnd - clampStart);
    }
    else if (num1 < data.GetMaxHoverHeight())
    {
      num2 = (data.GetMaxHoverHeight() - num1) / (data.GetMaxHoverHeight() - clampEnd) - 1f;
    }

    return -2f * num2;
  }

  private void CalculateAltitudeForcesAndTorque(ref HoverBladeState data)
  {
    // Active scale counts blades with ground under them. With none, drive input is ignored.
    if (data.GetActiveScale() > 0f)
    {
      if (data.IsAltMode())
        CalculateSideForce(ref data);
      else
        CalculateVerticalForce(ref data);
    }
  }

  private void CalculateSideForce(ref HoverBladeState data)
  {
    Vector4 vehicleInput = data.GetInput();
    // Alt mode: z drives along the body's forward axis and w strafes along negative right, each
    // with a 0.1 dead zone.
    if (Mathf.Abs(vehicleInput.z) > 0.1f)
      ApplyAltitudeForce(ref data, data.GetForwardAxis() * vehicleInput.z);
    if (Mathf.Abs(vehicleInput.w) <= 0.1f)
      return;
    ApplyAltitudeForce(ref data, -data.GetRightAxis() * vehicleInput.w);
  }

  private void CalculateVerticalForce(ref HoverBladeState data)
  {
    Vector4 vehicleInput = data.GetInput();
    // Camera mode: z drives along the tracker's target forward and x along its target right.
    if (Mathf.Abs(vehicleInput.z) > 0.1f)
      ApplyAltitudeForce(ref data, vehicleInput.z * PlayerControls.GetTargetForward());
    if (Mathf.Abs(vehicleInput.x) <= 0.1f)
      return;
    ApplyAltitudeForce(ref data, vehicleInput.x * PlayerControls.GetTargetRight());
  }

  private void ApplyAltitudeForce(ref HoverBladeState data, Vector3 dir)
  {
    // Hover scale times active scale is the body-mass share over grounded blades. Example: mass
    // 100 with 3 of 4 blades grounded gives 75.
    Vector3 forceAmount =
      dir * (data.GetHoverStrength() * data.GetForceScale()
             * data.GetHoverScale()
             * data.GetActiveScale());
    data.GetBody().AddForce(forceAmount);
  }

  private void CalculateDirectionalDampening(ref HoverBladeState data)
  {
    Vector4 vehicleInput = data.GetInput();
    // Each flag is true when that axis is idle, so friction applies only on axes the player is not
    // driving. The lateral axis is w in alt mode and x otherwise.
    bool flag1 = Mathf.Abs(vehicleInput.z) < 0.1f;
    bool flag2 = Mathf.Abs((data.IsAltMode() ? vehicleInput.w : vehicleInput.x)) < 0.1f;
    CalculateDirectionDampening(ref data, flag1, flag2);
  }

  private void CalculateDirectionDampening(
    ref HoverBladeState data,
    bool applyIgnoreForwardDampening,
    bool applyIgnoreSidewaysDampening_)
  {
    if (data.IsAltMode())
      CalculateSidewayDampening(
        ref data,
        applyIgnoreForwardDampening,
        applyIgnoreSidewaysDampening_);
    else
      CalculateVerticalDampening(
        ref data,
        applyIgnoreForwardDampening,
        applyIgnoreSidewaysDampening_);
  }

  private void CalculateVerticalDampening(
    ref HoverBladeState data,
    bool applyIgnoreForwardDampening,
    bool applyIgnoreSidewaysDampening)
  {
    // Returns early when both axes are driven.
    if (!(applyIgnoreForwardDampening | applyIgnoreSidewaysDampening))
      return;
    Rigidbody rigidbody = data.GetBody();
    // Only horizontal velocity is damped; vertical motion is left to the hover spring.
    Vector3 vector3 = new Vector3(rigidbody.velocity.x, 0f, rigidbody.velocity.z);
    float magnitude = vector3.magnitude;
    float num1 = data.GetLateralFriction() * data.GetBodyMass();
    if (applyIgnoreForwardDampening)
    {
      // Force grows with the square of speed. Example: 4 along forward with friction 0.5 and mass
      // 100 gives 4 times 4 times 50, which is 800 backwards.
      float num2 = Vector3.Dot(PlayerControls.GetTargetForward(), vector3) * magnitude;
      Vector3 forceAmount1 = -PlayerControls.GetTargetForward() * (num2 * num1);
      rigidbody.AddForce(forceAmount1);
    }

    if (!applyIgnoreSidewaysDampening)
      return;
    float num3 = Vector3.Dot(PlayerControls.GetTargetRight(), vector3) * magnitude;
    Vector3 forceAmount2 = -PlayerControls.GetTargetRight() * (num3 * num1);
    rigidbody.AddForce(forceAmount2);
  }

  private void CalculateSidewayDampening(
    ref HoverBladeState data,
    bool applyIgnoreForwardDampening,
    bool applyIgnoreSidewaysDampening)
  {
    if (!(applyIgnoreForwardDampening | applyIgnoreSidewaysDampening))
      return;
    Rigidbody rigidbody = data.GetBody();
    Vector3 forwardVector = data.GetForwardAxis();
    Vector3 sidewayVector = data.GetRightAxis();
    // Same quadratic friction as the camera overload, but along the body's own forward and right
    // axes.
    Vector3 vector3 = new Vector3(rigidbody.velocity.x, 0f, rigidbody.velocity.z);
    float magnitude = vector3.magnitude;
    float num1 = data.GetLateralFriction() * data.GetBodyMass();
    if (applyIgnoreForwardDampening)
    {
      float num2 = Vector3.Dot(forwardVector, vector3) * magnitude;
      Vector3 forceAmount1 = -forwardVector * (num2 * num1);
      rigidbody.AddForce(forceAmount1);
    }

    if (!applyIgnoreSidewaysDampening)
      return;
    float num3 = Vector3.Dot(sidewayVector, vector3) * magnitude;
    Vector3 forceAmount2 = -sidewayVector * (num3 * num1);
    rigidbody.AddForce(forceAmount2);
  }

  private void CalculateOrientationForcesAndTorque(ref HoverBladeState data)
  {
    // Roll scale is the summed ground scalars. Fully airborne, no turn torque is added.
    if (data.GetRollScale() > 0f)
    {
      if (data.IsAltMode())
        CalculateTurn(ref data);
      else
        CalculateTurnFPS(ref data);
    }
  }

  private void CalculateTurn(ref HoverBladeState data)
  {
    float y = data.GetInput().x;
    if (Mathf.Abs(y) <= 0.1f)
      return;
    // The roll speed passed here is the body's yaw rate, so turning torque fades once spin in the
    // same direction passes the threshold.
    float multiplier = GetTorqueMultiplier(data.GetRollSpeed(), y, data.GetRollThreshold());
    Rigidbody rigidbody = data.GetBody();
    Vector3 forceAmount = data.GetUpAxis() * (multiplier * data.GetRollScale() * y * data.GetTurnScale() * data.GetHoverScale() * data.GetForceScale());
    rigidbody.AddTorque(forceAmount);
  }

  private void CalculateTurnFPS(ref HoverBladeState data)
  {
    // Turning only starts once IsPitchAbove(0.02) holds, and the torque sign comes from the
    // tracker's signed angle.
    if (!PlayerControls.IsPitchAbove(0.02f))
      return;
    Rigidbody rigidbody = data.GetBody();
    float direction = -Mathf.Sign(PlayerControls.GetSignedAngle());
    float multiplier = GetTorqueMultiplier(data.GetRollSpeed(), direction, data.GetRollThreshold());
    Vector3 forceAmount = data.GetUpAxis() * (multiplier * data.GetRollScale() * direction * data.GetTurnScale() * data.GetHoverScale() * data.GetForceScale());
    // Torque tiers by IsPitchAbove: full above 4, boost scale above 1, normal scale otherwise.
    if (PlayerControls.IsPitchAbove(4f))
      rigidbody.AddTorque(forceAmount);
    else if (PlayerControls.IsPitchAbove(1f))
      rigidbody.AddTorque(forceAmount * data.GetBoostTorqueScale());
    else
      rigidbody.AddTorque(forceAmount * data.GetNormalTorqueScale());
  }

  private float GetTorqueMultiplier(float forwardSpeed, float inputValues, float minThresholdOption)
  {
    // Returns 1 below the threshold or when the spin opposes the input, else falls linearly to 0
    // at 1.25 times the threshold. Example: threshold 2 and speed 2.25 give 1 minus 0.25/0.5,
    // which is 0.5.
    return Mathf.Abs(forwardSpeed) < minThresholdOption || forwardSpeed * inputValues < 0 ? 1f : 1f - Mathf.Clamp01((Mathf.Abs(forwardSpeed) - minThresholdOption) / (minThresholdOption * 0.25f));
  }

  private void CalculateOrientationForce(ref HoverBladeState data)
  {
    // Unlike the turn step, this lean torque applies every tick with blades, grounded or not.
    if (data.IsAltMode())
      CalculateOrientationForceFacingForward(ref data);
    else
      CalculateOrientationForceFPS(ref data);
  }

  private void CalculateOrientationForceFacingForward(ref HoverBladeState data)
  {
    float num1 = GetFacingForceMultiplier(Mathf.Abs(data.GetInput().x) > 0.1f, data.GetInput().x, data.GetRollSpeed(), data.GetRollThreshold());
    Vector3 upAxis = data.GetUpAxis();
    // Negative multiplier along up resists the current yaw rate. The sign of up.y keeps that
    // opposition when the body is inverted.
    Vector3 forceAmount = upAxis * (Mathf.Sign(upAxis.y) * -num1 * data.GetLeanScale() * data.GetBodyMass() * data.GetForceScale());
    data.GetBody().AddTorque(forceAmount);
  }

  private void CalculateOrientationForceFPS(ref HoverBladeState data)
  {
    float num1 = GetFacingForceMultiplier(PlayerControls.IsPitchAbove(1f), -PlayerControls.GetSignedAngle(), data.GetRollSpeed(), data.GetRollThreshold());
    Vector3 upAxis = data.GetUpAxis();
    Vector3 forceAmount = upAxis * (Mathf.Sign(upAxis.y) * -num1 * data.GetLeanScale() * data.GetBodyMass() * data.GetForceScale());
    data.GetBody().AddTorque(forceAmount);
  }

  private float GetFacingForceMultiplier(
    bool check,
    float moveInput,
    float forwardSpeed,
    float minThreshold)
  {
    float num1 = Mathf.Sign(moveInput);
    // With active input in the direction of spin, only spin beyond the threshold is resisted.
    // Example: threshold 2 and speed 3 give 0.5 instead of 1.5. Otherwise all spin is resisted in
    // proportion.
    if (check && num1 == Mathf.Sign(forwardSpeed))
    {
      float num2 = num1 * forwardSpeed - minThreshold;
      return Mathf.Max(num2, 0f) * num1 / minThreshold;
    }

    return forwardSpeed / minThreshold;
  }

  public IEngineNodeDB GetNodesDB()
  {
    return _nodesDB;
  }

  public IEngineNodeDB nodesDB
  {
    set { _nodesDB = value; }
  }

  void UpdateItemStats(ConfigAnswer answer)
  {
    // An entry that is not a TuningConfig leaves the sheet null, so every waiting routine keeps
    // waiting.
    _bladeSheet = answer.GetCategoryRules()[ItemCategory.HoverBlade] as TuningConfig;
  }

  /// <summary>
  /// Mutable per-machine state lives inside the Process iterator and is always passed by ref. A
  /// copy would lose jump progress and the per-tick accumulators.
  /// </summary>
  struct HoverBladeState
  {
    public readonly IMachineFunctionalComponent functionalComponent;
    public readonly IMachineStunComponent stunComponent;

    public readonly int entityId;

    private Rigidbody _body;
    private float _hoverScale;
    private float _forceScale;
    private Vector4 _input;
    private Vector3 _forwardAxis;
    private Vector3 _rightAxis;
    private Vector3 _upAxis;
    private float _maxGroundHeight;
    private float _minGroundHeight;
    private float _hoverHeight;
    private float _hoverRange;
    private float _lateralFriction;
    private float _bodyMass;
    private float _hoverStrength;
    private float _activeScale;
    private float _rollThreshold;
    private float _boostTorqueScale;
    private float _normalTorqueScale;
    private float _rollScale;
    private float _leanScale;
    private float _turnScale;
    private Vector2 _speedRange;
    private float _springDivisor;
    private float _dampingScale;
    private Vector3 _carryOffset;
    private float _liftScale;
    private float _rollSpeed;
    private bool _jumping;
    private float _jumpProgress;
    private float _maxHoverHeight;
    private float _airTime;
    private bool _altMode;
    private AnalogInputSource _inputSource;
    private float _carryHeight;
    private float _groundTolerance;
    private float _massTotal;
    private int _nodeCount;

    public HoverBladeState(
      MachineNode6 hoverNode,
      TuningConfig hoverBladeSheet,
      bool isPlayerInputted) : this()
    {
      entityId = hoverNode.ID;
      SetAltMode(isPlayerInputted);

      functionalComponent = hoverNode.FunctionalState;
      stunComponent = hoverNode.StunState;
      SetBody(hoverNode.Power.rb);
      _inputSource = hoverNode.Body;

      SetLateralFriction(hoverBladeSheet.GetTuningValue13());
      SetHoverStrength(hoverBladeSheet.GetTuningValue10());
      SetRollThreshold(hoverBladeSheet.GetTuningValue11());
      SetBoostTorqueScale(hoverBladeSheet.GetTuningValue06());
      SetNormalTorqueScale(hoverBladeSheet.GetTuningValue07());
      SetLeanScale(hoverBladeSheet.GetTuningValue12());
      SetTurnScale(hoverBladeSheet.GetTuningValue05());
      SetSpringDivisor(hoverBladeSheet.GetTuningValue08() / 11.4f);
      SetDampingScale(hoverBladeSheet.GetTuningValue09());
      SetLiftScale(hoverBladeSheet.GetTuningValue04());
      _carryHeight = hoverBladeSheet.GetTuningValue03();
      SetMaxHoverHeight(hoverBladeSheet.GetTuningValue01());
      _groundTolerance = hoverBladeSheet.GetTuningValue02();
      // Starting at 0.5 puts the hover band centre halfway up the hover range.
      SetJumpProgress(0.5f);
      // Zero makes the first call with blades run SetHoverData.
      _nodeCount = 0;
    }

    public Rigidbody GetBody()
    {
      return _body;
    }

    private void SetBody(Rigidbody body)
    {
      _body = body;
    }

    public float GetHoverScale()
    {
      return _hoverScale;
    }

    private void SetHoverScale(float hoverScale)
    {
      _hoverScale = hoverScale;
    }

    public float GetForceScale()
    {
      return _forceScale;
    }

    private void SetForceScale(float forceScale)
    {
      _forceScale = forceScale;
    }

    public Vector4 GetInput()
    {
      return _input;
    }

    private void SetInput(Vector4 input)
    {
      _input = input;
    }

    public Vector3 GetForwardAxis()
    {
      return _forwardAxis;
    }

    private void SetForwardAxis(Vector3 forwardAxis)
    {
      _forwardAxis = forwardAxis;
    }

    public Vector3 GetRightAxis()
    {
      return _rightAxis;
    }

    private void SetRightAxis(Vector3 rightAxis)
    {
      _rightAxis = rightAxis;
    }

    public Vector3 GetUpAxis()
    {
      return _upAxis;
    }

    private void SetUpAxis(Vector3 upAxis)
    {
      _upAxis = upAxis;
    }

    public float GetMaxGroundHeight()
    {
      return _maxGroundHeight;
    }

    private void SetMaxGroundHeight(float maxGroundHeight)
    {
      _maxGroundHeight = maxGroundHeight;
    }

    public float GetMinGroundHeight()
    {
      return _minGroundHeight;
    }

    private void SetMinGroundHeight(float minGroundHeight)
    {
      _minGroundHeight = minGroundHeight;
    }

    public float GetHoverHeight()
    {
      return _hoverHeight;
    }

    private void SetHoverHeight(float hoverHeight)
    {
      _hoverHeight = hoverHeight;
    }

    public float GetHoverRange()
    {
      return _hoverRange;
    }

    private void SetHoverRange(float hoverRange)
    {
      _hoverRange = hoverRange;
    }

    public float GetLateralFriction()
    {
      return _lateralFriction;
    }

    private void SetLateralFriction(float lateralFriction)
    {
      _lateralFriction = lateralFriction;
    }

    public float GetBodyMass()
    {
      return _bodyMass;
    }

    private void SetBodyMass(float bodyMass)
    {
      _bodyMass = bodyMass;
    }

    public float GetHoverStrength()
    {
      return _hoverStrength;
    }

    private void SetHoverStrength(float hoverStrength)
    {
      _hoverStrength = hoverStrength;
    }

    public float GetActiveScale()
    {
      return _activeScale;
    }

    private void SetActiveScale(float activeScale)
    {
      _activeScale = activeScale;
    }

    public float GetRollThreshold()
    {
      return _rollThreshold;
    }

    private void SetRollThreshold(float rollThreshold)
    {
      _rollThreshold = rollThreshold;
    }

    public float GetBoostTorqueScale()
    {
      return _boostTorqueScale;
    }

    private void SetBoostTorqueScale(float boostTorqueScale)
    {
      _boostTorqueScale = boostTorqueScale;
    }

    public float GetNormalTorqueScale()
    {
      return _normalTorqueScale;
    }

    private void SetNormalTorqueScale(float normalTorqueScale)
    {
      _normalTorqueScale = normalTorqueScale;
    }

    public float GetRollScale()
    {
      return _rollScale;
    }

    private void SetRollScale(float rollScale)
    {
      _rollScale = rollScale;
    }

    public float GetLeanScale()
    {
      return _leanScale;
    }

    private void SetLeanScale(float leanScale)
    {
      _leanScale = leanScale;
    }

    public float GetTurnScale()
    {
      return _turnScale;
    }

    private void SetTurnScale(float turnScale)
    {
      _turnScale = turnScale;
    }

    public Vector2 GetSpeedRange()
    {
      return _speedRange;
    }

    private void SetSpeedRange(Vector2 speedRange)
    {
      _speedRange = speedRange;
    }

    public float GetSpringDivisor()
    {
      return _springDivisor;
    }

    private void SetSpringDivisor(float springDivisor)
    {
      _springDivisor = springDivisor;
    }

    public float GetDampingScale()
    {
      return _dampingScale;
    }

    private void SetDampingScale(float dampingScale)
    {
      _dampingScale = dampingScale;
    }

    public Vector3 GetCarryOffset()
    {
      return _carryOffset;
    }

    private void SetCarryOffset(Vector3 carryOffset)
    {
      _carryOffset = carryOffset;
    }

    public float GetLiftScale()
    {
      return _liftScale;
    }

    private void SetLiftScale(float liftScale)
    {
      _liftScale = liftScale;
    }

    public float GetRollSpeed()
    {
      return _rollSpeed;
    }

    private void SetRollSpeed(float rollSpeed)
    {
      _rollSpeed = rollSpeed;
    }

    public bool IsJumping()
    {
      return _jumping;
    }

    internal void SetJumping(bool jumping)
    {
      _jumping = jumping;
    }

    public float GetJumpProgress()
    {
      return _jumpProgress;
    }

    internal void SetJumpProgress(float jumpProgress)
    {
      _jumpProgress = jumpProgress;
    }

    public float GetMaxHoverHeight()
    {
      return _maxHoverHeight;
    }

    private void SetMaxHoverHeight(float maxHoverHeight)
    {
      _maxHoverHeight = maxHoverHeight;
    }

    public float GetAirTime()
    {
      return _airTime;
    }

    private void SetAirTime(float airTime)
    {
      _airTime = airTime;
    }

    public bool IsAltMode()
    {
      return _altMode;
    }

    private void SetAltMode(bool altMode)
    {
      _altMode = altMode;
    }

    public void UpdateFromNodes(int count, HoverNode2[] list)
    {
      // Height spread and total carry mass are rebuilt only when the blade count changes.
      if (_nodeCount != count)
      {
        SetHoverData(count, list);
        _nodeCount = count;
      }

      // With no blades only the hover scale is zeroed; the other values keep last tick's numbers.
      if (count == 0)
      {
        SetHoverScale(0f);
        return;
      }

      SetInput(_inputSource.analogInput);
      SetForwardAxis(GetBody().transform.forward);
      SetUpAxis(GetBody().transform.up);
      SetRightAxis(GetBody().transform.right);
      SetRollSpeed(GetBody().angularVelocity.y);
      SetBodyMass(GetBody().mass);
      // Each blade's share of body mass.
      SetHoverScale(GetBodyMass() / count);
      // Carry capacity over body mass, capped at 1. Example: 60 of 100 gives 0.6, and 150 gives 1.
      SetForceScale(Mathf.Clamp01(_massTotal / GetBodyMass()));
      SetCarryOffset(GetUpAxis() * _carryHeight);
      // Underpowered machines get a proportionally shorter hover range.
      SetHoverRange(GetMaxHoverHeight() * GetForceScale());
      // Example: maxHover 4, forceScale 0.5, progress 0.5, tolerance 0.5 give range 2, centre 1,
      // band 0.5 to 1.5 and hover height 2.5.
      float rangeCenter = Mathf.Lerp(0f, GetHoverRange(), GetJumpProgress());
      SetSpeedRange(new Vector2(rangeCenter - _groundTolerance, rangeCenter + _groundTolerance));
      SetHoverHeight(GetHoverRange() + _groundTolerance);
      // Accumulators are cleared here so the blade loop's AccumulateGround calls start from zero
      // each tick.
      SetRollScale(0f);
      SetActiveScale(0f);
      SetAirTime(0f);
    }

    private void SetHoverData(int count, HoverNode2[] entities)
    {
      _massTotal = 0f;
      // The maximum starts at 0, so it never ends up below 0 even if every initial height is
      // negative.
      SetMaxGroundHeight(0f);
      SetMinGroundHeight(float.MaxValue);
      for (var i = 0; i < count; i++)
      {
        HoverNode2 entity = entities[i];
        float initialYPos = entity.hoverInfoComponent.initialYPos;
        if (initialYPos > GetMaxGroundHeight())
        {
          SetMaxGroundHeight(initialYPos);
        }

        if (initialYPos < GetMinGroundHeight())
        {
          SetMinGroundHeight(initialYPos);
        }

        _massTotal += entity.maxCarryComponent.maxCarryMass;
        // Seeding last position avoids a huge false vertical speed in the first damping step.
        entity.hoverInfoComponent.lastPos = entity.hoverInfoComponent.forcePointTransform.position;
      }
    }

    internal void AccumulateGround(float gardScalar, float distanceToGround)
    {
      // Only blades with some ground add to roll scale and to the active count.
      if (gardScalar > 0f)
      {
        SetRollScale(GetRollScale() + gardScalar);
        SetActiveScale(GetActiveScale() + 1f);
      }

      // Dividing each distance by the node count makes air time the mean distance. Example: 1 and
      // 3 over two blades give 2.
      SetAirTime(
        GetAirTime() + distanceToGround / _nodeCount);
    }
  }
}
