/*
 * Limits vehicle speed from the per-part speed data of each machine. Parts (`PlayerNode8`) are
 * grouped by machine id in `partsByOwner`, and each part leaves or rejoins its group as its
 * disabled flag changes. `OnDependenciesInjected` asks the server for a scale that becomes
 * `speedFactor`. `Ready` starts `SpeedLoop` on the physics scheduler. On each tick, the loop takes
 * every `StatusNode2` with parts and derives per-axis maximum speeds into its status data. It then
 * pushes the rigidbody back with an acceleration when it exceeds the allowed speed. The nodes DB
 * must be set before `Ready`, because the loop queries it on every tick.
 */
using System.Collections.Generic;
using UnityEngine;
using Svelto.ECS;
using Svelto.Tasks;

internal sealed class VehicleSpeedEngine : Svelto.ECS.SingleNodeEngine<PlayerNode8>, Svelto.ECS.IQueryableNodeEngine, Svelto.ECS.ICallBackOnAddEngine, Svelto.IoC.IInitialize, Svelto.ECS.IEngine
{
    Svelto.ECS.IEngineNodeDB engineNodesDB;
    Svelto.ECS.IEngineNodeDB GetNodesDB()
    {
        return this.engineNodesDB;
    }

    public Svelto.ECS.IEngineNodeDB nodesDB
    {
        set
        {
            this.engineNodesDB = value;
        }
    }

    Svelto.ServiceLayer.IServiceRequestFactory requestFactory;
    [Svelto.IoC.Inject]
    internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
    {
        private get
        {
            return this.requestFactory;
        }

        set
        {
            this.requestFactory = value;
        }
    }

    /// <summary>
    /// The answer arrives asynchronously, so until then `speedFactor` stays 1 and axis speeds use
    /// the plain weighted average.
    /// </summary>
    public void OnDependenciesInjected()
    {
        ConfigRequest getServerGravityService = this.RequestFactory.Create<ConfigRequest>();
        getServerGravityService.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<ConfigAnswer>(this.OnServerConfig)).Execute();
    }

    /// <summary>
    /// The loop never ends, and running it on the physics scheduler ties the applied forces to
    /// physics steps.
    /// </summary>
    public void Ready()
    {
        TaskRunner.Instance.AllocateNewTaskRoutine().SetScheduler(StandardSchedulers.physicScheduler).SetEnumerator(this.SpeedLoop()).Start();
    }

    /// <summary>
    /// Subscription comes after the part is registered; `Remove` unsubscribes before unregistering,
    /// so later flag changes cannot re-add a removed part.
    /// </summary>
    protected override void Add(PlayerNode8 value)
    {
        this.AddPart(value);
        DispatchOnSet<bool> isPartDisabled = value.Ammo.isPartDisabled;
        {
            isPartDisabled.NotifyOnValueSet(this.OnPartDisabledChanged);
        }
    }

    protected override void Remove(PlayerNode8 value)
    {
        DispatchOnSet<bool> isPartDisabled = value.Ammo.isPartDisabled;
        {
            isPartDisabled.StopNotify(this.OnPartDisabledChanged);
        }

        this.RemovePart(value);
    }

    /// <summary>
    /// Callbacks carry only a node id, which is resolved through the nodes DB; ids no longer in the
    /// DB are ignored. Disabling a part removes it from its machine's list, and enabling appends it
    /// again.
    /// </summary>
    private void OnPartDisabledChanged(int nodeId, bool isDisabled)
    {
        PlayerNode8 part;
        if (this.GetNodesDB().TryQueryNode<PlayerNode8>(nodeId, out part))
        {
            if (isDisabled)
            {
                this.RemovePart(part);
            }
            else
            {
                this.AddPart(part);
            }
        }
    }

    /// <summary>
    /// The owner's list stays in the dictionary even when emptied; `SpeedLoop` skips empty lists.
    /// </summary>
    void RemovePart(PlayerNode8 part)
    {
        int ownerId = part.Identity.GetMachineId();
        this.partsByOwner[ownerId].Remove(part);
    }

    void AddPart(PlayerNode8 part)
    {
        int ownerId = part.Identity.GetMachineId();
        if (this.partsByOwner.ContainsKey(part.Identity.GetMachineId()) == false)
            this.partsByOwner[ownerId] = new Svelto.DataStructures.FasterList<PlayerNode8>();
        this.partsByOwner[ownerId].Add(part);
    }

    /// <summary>
    /// Keyed by `GetMachineId()` and looked up with `StatusNode2.ID` in `SpeedLoop`, so those two
    /// ids must match for a machine to be processed.
    /// </summary>
    Dictionary<int, Svelto.DataStructures.FasterList<PlayerNode8>> partsByOwner = new Dictionary<int, Svelto.DataStructures.FasterList<PlayerNode8>> (20);

    private System.Collections.IEnumerator SpeedLoop()
    {
        while (true)
        {
            Svelto.DataStructures.FasterReadOnlyListCast<Svelto.ECS.INode, StatusNode2> nodes = this.GetNodesDB().QueryNodes<StatusNode2>();
            for (int i = 0; i < nodes.Count; i++)
            {
                StatusNode2 node = nodes[i];
                Svelto.DataStructures.FasterList<PlayerNode8> parts;
                if (this.partsByOwner.TryGetValue(node.ID, out parts) == false ||
                    parts.Count == 0)
                    continue;

                // Runs the one-time axis setup before any limit is computed for this machine.
                this.InitializeAxisSpeeds(parts, node);
                if (node.localData.IsLocalPlayer() == true)
                {
                    // The local player counts only valid parts (`includeInvalid` false).
                    bool hasLimitingParts = this.HasSpeedLimitingParts(parts, false);
                    this.ComputeAxisSpeeds(node, parts, hasLimitingParts, false);
                    float maxSpeed = 0f;
                    // While limiting parts exist, the boost start time is reset on every tick. So
                    // the 5-second boost window in `ApplyBoostedSpeedLimit` begins on the first
                    // tick without them.
                    if (hasLimitingParts)
                    {
                        maxSpeed = this.ComputeDirectionalMaxSpeed(node);
                        node.statusData.SetBoostStartTime(Time.timeSinceLevelLoad);
                    }
                    else
                    {
                        maxSpeed = this.GetHighestAxisSpeed(node);
                        if (maxSpeed > 0f)
                            this.ApplyBoostedSpeedLimit(node, maxSpeed);
                    }

                    // With `forceAll` false, only parts that do not affect max speed get the new
                    // value.
                    this.SetMaxSpeed(parts, maxSpeed, false);
                }
                else if (node.localData.IsAiBot() == true)
                {
                    // AI bots only get the directional push-back; their parts' `maxSpeed` values
                    // are left as set during initialization.
                    this.ComputeDirectionalMaxSpeed(node);
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// The allowed speed starts at three times `maxSpeed` and eases down to it over 5 s from the
    /// boost start. Example: with `maxSpeed` 10 and 2.5 s elapsed, progress is 0.5 and the limit is
    /// `Lerp(10, 30, 0.5)` = 20; at 5 s or later it is 10. Downward world velocity is zeroed first,
    /// so falling does not count toward speed.
    /// </summary>
    void ApplyBoostedSpeedLimit(StatusNode2 node, float maxSpeed)
    {
        const float boostDuration = 5f;
        float boostProgress = Mathf.Clamp01((Time.timeSinceLevelLoad - node.statusData.GetBoostStartTime()) / boostDuration);
        Rigidbody rigidbody = node.roomData.rb;
        Vector3 velocity = rigidbody.velocity;
        if (velocity.y < 0f) velocity.y = 0f;
        Vector3 localVelocity = rigidbody.transform.InverseTransformVector(velocity);
        float speed = localVelocity.magnitude;
        Vector3 direction = localVelocity.normalized;
        float limit = Mathf.Lerp(maxSpeed, maxSpeed * 3f, 1f - boostProgress);
        this.ApplySpeedLimit(node, speed, direction, limit);
    }

    /// <summary>
    /// Runs only while the pending flag is set. It scales each part's axis speeds in place by the
    /// camera's horizontal speed (x and z) or vertical speed (y), then divides by 11.4. Example: x
    /// 5 with horizontal 22.8 becomes 10. Clearing the flag at the end keeps this scaling from
    /// compounding on later ticks. Invalid parts are included, and every part receives the max
    /// speed.
    /// </summary>
    void InitializeAxisSpeeds(Svelto.DataStructures.FasterList<PlayerNode8> parts, StatusNode2 node)
    {
        if (node.statusData.AreAxisSpeedsPending() == true && parts.Count > 0)
        {
            for (int i = 0; i < parts.Count; i++)
            {
                PlayerNode8 part = parts[i];
                Vector3 axisSpeed = part.Input.positiveAxisMaxSpeed;
                axisSpeed.x *= part.Camera.horizontalMaxSpeed;
                axisSpeed.y *= part.Camera.verticalMaxSpeed;
                axisSpeed.z *= part.Camera.horizontalMaxSpeed;
                part.Input.positiveAxisMaxSpeed = axisSpeed / 11.4f;
                axisSpeed = part.Input.negativeAxisMaxSpeed;
                axisSpeed.x *= part.Camera.horizontalMaxSpeed;
                axisSpeed.y *= part.Camera.verticalMaxSpeed;
                axisSpeed.z *= part.Camera.horizontalMaxSpeed;
                part.Input.negativeAxisMaxSpeed = axisSpeed / 11.4f;
            }
            bool hasLimitingParts = this.HasSpeedLimitingParts(parts, true);
            this.ComputeAxisSpeeds(node, parts, hasLimitingParts, true);
            float maxSpeed = this.GetHighestAxisSpeed(node);
            this.SetMaxSpeed(parts, maxSpeed, true);
            node.statusData.SetAxisSpeedsPending(false);
        }
    }

    float ComputeDirectionalMaxSpeed(StatusNode2 node)
    {
        SyncedStateBase context = node.statusData;
        Rigidbody rigidbody = node.roomData.rb;
        Vector3 velocity = rigidbody.velocity;
        Vector3 localVelocity = rigidbody.transform.InverseTransformVector(velocity);

        float speed = localVelocity.magnitude;
        float maxSpeed = 0f;
        Vector3 direction = localVelocity.normalized;
        Vector3 flatDirection = new Vector3(direction.x, 0f, direction.z);
        flatDirection.Normalize();
        // `Vector3.Angle` gives 0 to 180 degrees from forward, and the sign of x picks right or
        // left. So each branch blends the two axis limits bounding that quarter. Example: moving
        // 45 degrees forward-right gives t 0.5, the average of positive z and positive x.
        float angle = Vector3.Angle(flatDirection, Vector3.forward);
        if (angle >= 90f && flatDirection.x >= 0f)
        {
            float t = (angle - 90) / 90f;
            maxSpeed = Mathf.Lerp(context.GetPositiveMaxSpeeds().x, context.GetNegativeMaxSpeeds().z, t);
        }
        else if (angle >= 0f && flatDirection.x >= 0f)
        {
            float t = angle / 90f;
            maxSpeed = Mathf.Lerp(context.GetPositiveMaxSpeeds().z, context.GetPositiveMaxSpeeds().x, t);
        }
        else if (angle >= 90f)
        {
            float t = (angle - 90f) / 90f;
            maxSpeed = Mathf.Lerp(context.GetNegativeMaxSpeeds().x, context.GetNegativeMaxSpeeds().z, t);
        }
        else if (angle >= 0f)
        {
            float t = angle / 90f;
            maxSpeed = Mathf.Lerp(context.GetPositiveMaxSpeeds().z, context.GetNegativeMaxSpeeds().x, t);
        }

        // The y of the normalized local velocity lies between -1 and 1, so purely upward motion
        // yields the full positive y limit.
        if (direction.y > 0f)
        {
            maxSpeed = Mathf.Lerp(maxSpeed, context.GetPositiveMaxSpeeds().y, direction.y);
        }
        else if (direction.y < 0f)
        {
            maxSpeed = Mathf.Lerp(maxSpeed, context.GetNegativeMaxSpeeds().y, -direction.y);
        }

        this.ApplySpeedLimit(node, speed, direction, maxSpeed);
        return maxSpeed;
    }

    /// <summary>
    /// `b` is the current speed, `c` the local direction and `d` the limit. The limit is first
    /// lowered by the overspeed stored from the previous call. Example: limit 10, stored overspeed
    /// 1, speed 12 gives an effective limit of 9 and an excess of 3. A braking acceleration of 3 is
    /// applied against `c`, and the stored overspeed becomes `min(3, 9 × 0.2)` = 1.8. When there is
    /// no excess, it resets to 0.
    /// </summary>
    void ApplySpeedLimit(StatusNode2 a, float b, Vector3 c, float d)
    {
        Rigidbody rb = a.roomData.rb;
        if(rb == null) return;

        SyncedStateBase ctx = a.statusData;
        d = Mathf.Max(d - ctx.GetOverspeed(), 0f);
        float excess = b - d;
        if (excess > 0f) {
            Vector3 localForce = c * -1f * excess;
            Vector3 worldForce = rb.transform.TransformVector(localForce); 
            rb.AddForce(worldForce, ForceMode.Acceleration);
        }
        ctx.SetOverspeed(Mathf.Clamp(excess, 0f, d * 0.2f));
    }

    /// <summary>
    /// With `forceAll` true every part is written; otherwise speed-limiting parts keep their own
    /// value.
    /// </summary>
    void SetMaxSpeed(Svelto.DataStructures.FasterList<PlayerNode8> parts, float maxSpeed, bool forceAll)
    {
        for (int i = 0; i < parts.Count; i++)
        {
            PlayerNode8 part = parts[i];
            if (part.Audio.affectsMaxSpeed == false || forceAll)
                part.Input.maxSpeed = maxSpeed;
        }
    }

    /// <summary>
    /// For each axis and sign, it takes the CPU-weighted average of part speeds (times
    /// `minItemsModifier`) over counted limiting parts. It pulls that average toward the slowest
    /// such part by `speedFactor`. The result is multiplied by 1 plus the summed boosts of every
    /// counted part moving on that axis, then by `speedModifier`. If no part limits speed, every
    /// counted part is treated as limiting. Example on z: 10 at CPU 1 and 20 at CPU 3 average to
    /// 17.5, with a minimum of 10. A `speedFactor` of 0.5 gives 13.75, and a boost of 0.1 gives
    /// 15.125.
    /// </summary>
    void ComputeAxisSpeeds(StatusNode2 node, Svelto.DataStructures.FasterList<PlayerNode8> parts, bool hasLimitingParts, bool includeInvalid)
    {
        SyncedStateBase context = node.statusData;
        Vector3 positiveSpeed = Vector3.zero;
        Vector3 negativeSpeed = Vector3.zero;
        Vector3 positiveMin = Vector3.one * float.MaxValue;
        Vector3 negativeMin = Vector3.one * float.MaxValue;
        Vector3 positiveWeight = Vector3.zero;
        Vector3 negativeWeight = Vector3.zero;
        Vector3 positiveBoost = Vector3.zero;
        Vector3 negativeBoost = Vector3.zero;
        float speedModifier = 1f;
        for (int i = 0; i < parts.Count; i++)
        {
            PlayerNode8 part = parts[i];
            uint cpuRating = part.Weapon.cpuRating;
            bool isCounted = part.Audio.isValid || includeInvalid;
            bool isLimiting = part.Audio.affectsMaxSpeed || !hasLimitingParts;
            if (isCounted)
            {
                for (int axis = 0; axis < 3; axis++)
                {
                    float positive = part.Input.positiveAxisMaxSpeed[axis];
                    if (positive > 0f)
                    {
                        if (isLimiting)
                        {
                            positiveWeight[axis] += (float) cpuRating;
                            positiveSpeed[axis] += positive * cpuRating * part.Movement.minItemsModifier;
                            if (positive * part.Movement.minItemsModifier < positiveMin[axis])
                                positiveMin[axis] = positive * part.Movement.minItemsModifier;
                        }

                        positiveBoost[axis] += part.Camera.speedBoost;
                    }

                    float negative = part.Input.negativeAxisMaxSpeed[axis];
                    if (negative > 0f)
                    {
                        if (isLimiting)
                        {
                            negativeWeight[axis] += (float) cpuRating;
                            negativeSpeed[axis] += negative * cpuRating * part.Movement.minItemsModifier;
                            if (negative * part.Movement.minItemsModifier < negativeMin[axis])
                                negativeMin[axis] = negative * part.Movement.minItemsModifier;
                        }

                        negativeBoost[axis] += part.Camera.speedBoost;
                    }
                }
            }

            // The modifier comes from the first part whose value differs from 1, whether or not
            // that part is counted.
            if (speedModifier == 1f)
                speedModifier = part.Movement.speedModifier;
        }

        // An axis with no weight keeps 0, so it contributes nothing to the highest speed or the
        // directional blend.
        for (int axis = 0; axis < 3; axis++)
        {
            if (positiveWeight[axis] != 0f)
            {
                positiveSpeed[axis] /= positiveWeight[axis];
                positiveSpeed[axis] = Mathf.Lerp(positiveMin[axis], positiveSpeed[axis], this.speedFactor);
                positiveSpeed[axis] *= 1f + positiveBoost[axis];
                positiveSpeed[axis] *= speedModifier;
            }

            if (negativeWeight[axis] != 0f)
            {
                negativeSpeed[axis] /= negativeWeight[axis];
                negativeSpeed[axis] = Mathf.Lerp(negativeMin[axis], negativeSpeed[axis], this.speedFactor);
                negativeSpeed[axis] *= 1f + negativeBoost[axis];
                negativeSpeed[axis] *= speedModifier;
            }
        }

        context.SetPositiveMaxSpeeds(positiveSpeed);
        context.SetNegativeMaxSpeeds(negativeSpeed);
    }

    /// <summary>
    /// Returns the largest of the six positive and negative axis limits, or 0 if none exceeds 0.
    /// </summary>
    float GetHighestAxisSpeed(StatusNode2 node)
    {
        Vector3 positive = node.statusData.GetPositiveMaxSpeeds();
        Vector3 negative = node.statusData.GetNegativeMaxSpeeds();
        float highest = 0f;
        for (int axis = 0; axis < 3; axis++)
        {
            if (positive[axis] > highest)
                highest = positive[axis];
            if (negative[axis] > highest)
                highest = negative[axis];
        }

        return highest;
    }

    /// <summary>
    /// True on the first part that affects max speed and is valid, or any such part when invalid
    /// parts are included.
    /// </summary>
    bool HasSpeedLimitingParts(Svelto.DataStructures.FasterList<PlayerNode8> parts, bool includeInvalid)
    {
        for (int i = 0; i < parts.Count; i++)
        {
            PlayerNode8 part = parts[i];
            if (part.Audio.affectsMaxSpeed)
            {
                if (part.Audio.isValid || includeInvalid)
                    return true;
            }
        }

        return false;
    }

    void OnServerConfig(ConfigAnswer message)
    {
        speedFactor = message.GetScale();      
    }

    /// <summary>
    /// Default scale until the server config arrives; with 1, the lerp in `ComputeAxisSpeeds`
    /// returns the weighted average unchanged.
    /// </summary>
    float speedFactor = 1f;
}
