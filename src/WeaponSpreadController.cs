/// <summary>
/// Updates crosshair accuracy on each tick for the local player's squad members that use the
/// currently selected item. Add and Remove maintain membersByItem, which groups local members by
/// item descriptor and keys them by node ID, and they also record the local input source.
/// OnItemChanged, triggered by the inventory event or by adding a member for the current item,
/// copies the matching group into activeMembers. For each active member, Tick updates smoothed
/// motion, a repeat-firing modifier and a movement modifier, then combines them with an optional
/// profile modifier. The node database must be set before ticking.
/// </summary>
internal class WeaponSpreadController : Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction, Svelto.Ticker.Legacy.ITickable, Svelto.ECS.Internal.INodesEngine, Svelto.ECS.IQueryableNodeEngine, Svelto.Ticker.Legacy.ITickableBase, Svelto.ECS.Internal.INodeEngine, Svelto.ECS.IEngine {
    private InventoryEvents itemEvents;
    private bool isFiring;
    private float fireStartTime;
    private Svelto.DataStructures.FasterList<SquadMemberNode> activeMembers = new Svelto.DataStructures.FasterList<SquadMemberNode>(16);
    private ItemDescriptor currentItem;
    private System.Collections.Generic.Dictionary<ItemDescriptor, System.Collections.Generic.Dictionary<int, SquadMemberNode>> membersByItem = new System.Collections.Generic.Dictionary<ItemDescriptor, System.Collections.Generic.Dictionary<int, SquadMemberNode>>(5);
    private AnalogInputSource inputSource;
    private Svelto.ECS.IEngineNodeDB nodeDb;
    public WeaponSpreadController() {
    }
    [Svelto.IoC.Inject]
    internal InventoryEvents ItemEvents {
        get {
            return itemEvents;
        }
        set {
            itemEvents = value;
        }
    }
    void Svelto.IoC.IInitialize.OnDependenciesInjected() {
        ItemEvents.SubscribeItemAdded(OnItemChanged);
    }
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        ItemEvents.UnsubscribeItemAdded(OnItemChanged);
    }
    public System.Type[] AcceptedNodes() {
        return new System.Type[] {typeof(SquadMemberNode), typeof(EntityNode3)};
    }
    public void Add(Svelto.ECS.INode node) {
        if (node is SquadMemberNode member) {
            // Only local-player members are tracked, and members whose ammo category is TeslaRam
            // are left out entirely.
            if (member.Visibility.IsLocalPlayer() && member.Ammo.GetItemCategory() != ItemCategory.TeslaRam) {
                ItemDescriptor item = member.ItemHolder.itemDescriptor;
                // The inner dictionary is created the first time an item is seen; Dictionary.Add
                // throws if the same member ID is added twice.
                if (!membersByItem.TryGetValue(item, out System.Collections.Generic.Dictionary<int, SquadMemberNode> members)) {
                    members = new System.Collections.Generic.Dictionary<int, SquadMemberNode>(16);
                    membersByItem[item] = members;
                }
                members.Add(member.ID, member);
                // A member added for the already selected item rebuilds activeMembers, so it is
                // included without waiting for the next item event.
                if (item.Equals(currentItem)) {
                    OnItemChanged(member.Visibility.GetMachineId(), currentItem);
                }
            }
        } else if (node is EntityNode3 entity && entity.bodyData.IsLocalPlayer()) {
            // Only the local player's entity supplies the input source that Tick reads.
            inputSource = entity.inputSource;
        }
    }
    public void Remove(Svelto.ECS.INode node) {
        if (node is SquadMemberNode member) {
            ItemDescriptor item = member.ItemHolder.itemDescriptor;
            if (membersByItem.TryGetValue(item, out System.Collections.Generic.Dictionary<int, SquadMemberNode> members)) {
                members.Remove(member.ID);
                // Empty groups are removed so membersByItem only holds items that have members;
                // activeMembers is rebuilt only by OnItemChanged.
                if (members.Count == 0) {
                    membersByItem.Remove(item);
                }
            }
        } else if (node is EntityNode3 entity && entity.bodyData.IsLocalPlayer()) {
            inputSource = null;
        }
    }
    public void Tick(float deltaSec) {
        for (int i = 0; i < activeMembers.Count; i++) {
            SquadMemberNode member = activeMembers[i];
            // The input source is read per member; it is null whenever the input entity has been
            // removed, in which case the member is treated as not firing.
            bool firing = inputSource != null && inputSource.fire1 > 0;
            // A member without a transform is skipped, and its crosshair state is left as it was.
            if (member.Transform.Transform == null) {
                continue;
            }
            // fireStartTime is read before UpdateFiringState runs, so this member sees the start
            // time as it stood before this call.
            UpdateAccuracy(member, firing, fireStartTime);
            UpdateFiringState(firing);
        }
    }
    /// <summary>
    /// isFiring and fireStartTime are shared, not per member: the first call that sees firing
    /// records the start time, and later calls keep it until firing stops.
    /// </summary>
    private void UpdateFiringState(bool firing) {
        if (firing) {
            if (!isFiring) {
                fireStartTime = UnityEngine.Time.timeSinceLevelLoad;
                isFiring = true;
            }
        } else {
            isFiring = false;
        }
    }
    protected void UpdateAccuracy(SquadMemberNode member, bool firing, float fireStart) {
        ClanSettings config = member.ClanSettings;
        CrosshairState component = member.Crosshair;
        // Motion is updated first, so UpdateMovement reads a velocity that already includes this
        // frame's position.
        UpdateMotion(member.MotionState, member.Transform.Transform);
        UpdateRepeatFiring(config, component, member.Score, firing, fireStart);
        UpdateMovement(config, component, member.MotionState.GetVelocity(), member.Vitals.GetAimSpeed(), member.Vitals.IsAimEnabled());
        float profileModifier = GetProfileModifier(member.Visibility.GetMachineId(), config);
        // Each modifier is scaled by its weight and added to the base stiffness and profile
        // modifier; stiffness 1, profile 0, movement 0.5 with mass 2 and repeat 0.25 with torque 4
        // give 1 + 0 + 1 + 1 = 3.
        component.totalAccuracy = config.GetStiffness() + profileModifier + component.movementAccuracyModifier * config.GetMass() + component.repeatFiringModifier * config.GetTorque();
        component.crosshairAccuracyModifier = ComputeCrosshairModifier(config, component, profileModifier);
    }
    private float ComputeCrosshairModifier(ClanSettings config, CrosshairState state, float profileModifier) {
        float total = config.GetMass() + config.GetTorque() + profileModifier;
        // The weights are normalised by their sum, and a sum of zero or less yields zero instead
        // of a division.
        if (total <= 0f) {
            return 0f;
        }
        float result = 0f;
        // This is a weighted average in which the profile modifier is weighted by itself; torque
        // 3, mass 1, profile 0, repeat 1 and movement 0 give 1 * 3 / 4 = 0.75.
        result += state.repeatFiringModifier * (config.GetTorque() / total);
        result += state.movementAccuracyModifier * (config.GetMass() / total);
        result += profileModifier / total;
        return result;
    }
    private void OnItemChanged(int playerId, ItemDescriptor item) {
        currentItem = item;
        // The list is replaced, not merged, so only members of the new item are ticked, and an
        // item with no group leaves it empty.
        activeMembers.FastClear();
        if (membersByItem.ContainsKey(item)) {
            var enumerator = membersByItem[item].GetEnumerator();
            while (enumerator.MoveNext()) {
                activeMembers.Add(enumerator.Current.Value);
            }
        }
    }
    private float GetProfileModifier(int playerId, ClanSettings config) {
        // The config's damping applies only when the player's profile node exists and its toggle
        // is off; otherwise the modifier is zero.
        if ((GetNodeDb().TryQueryNode<PlayerProfileNode2>(playerId, out PlayerProfileNode2 profile)) && (!profile.Data.GetToggle())) {
            return config.GetDamping();
        }
        return 0f;
    }
    private void UpdateRepeatFiring(ClanSettings config, CrosshairState state, Emitter emitter, bool firing, float fireStart) {
        // Seconds since the emitter last fired; while this is below the speed setting, spread
        // keeps building after the last shot.
        float sinceLastFire = UnityEngine.Time.timeSinceLevelLoad - emitter.lastFireTime;
        if ((firing) || (sinceLastFire < config.GetSpeed())) {
            // The modifier climbs toward 1 at a rate of one per inertia seconds, so inertia 2 adds
            // 0.05 over a 0.1 second frame; an inertia of zero stops the climb.
            if (state.repeatFiringModifier < 1f && config.GetInertia() > 0f) {
                state.repeatFiringModifier = UnityEngine.Mathf.Clamp01(state.repeatFiringModifier + UnityEngine.Time.deltaTime / config.GetInertia());
            }
        } else if ((UnityEngine.Time.timeSinceLevelLoad - fireStart > config.GetRange()) && (state.repeatFiringModifier > 0f) && (config.GetGrip() > 0f)) {
            state.repeatFiringModifier = UnityEngine.Mathf.Clamp01(state.repeatFiringModifier - UnityEngine.Time.deltaTime / config.GetGrip());
        }
        // Each shot adds an instant kick of bounce divided by torque, clamped to 1, on top of the
        // gradual change.
        if ((emitter.justFired) && (config.GetTorque() > 0f)) {
            state.repeatFiringModifier = UnityEngine.Mathf.Clamp01(state.repeatFiringModifier + config.GetBounce() / config.GetTorque());
        }
    }
    private void UpdateMovement(ClanSettings config, CrosshairState state, UnityEngine.Vector3 velocity, float rotationSqrSpeed, bool isDisturbed) {
        float sqrSpeed = velocity.sqrMagnitude;
        float increase = 0f;
        bool increasing = false;
        // Above the friction speed, spread grows at one per gravity seconds; squared speeds are
        // compared to avoid a square root.
        if (sqrSpeed > config.GetFriction() * config.GetFriction()) {
            if (config.GetGravity() > 0f) {
                increase = UnityEngine.Mathf.Max(increase, UnityEngine.Time.deltaTime / config.GetGravity());
                increasing = true;
            } else {
                increase = 0f;
                increasing = false;
            }
        } else if ((sqrSpeed > config.GetWeight() * config.GetWeight()) && (config.GetGravity() > 0f)) {
            float speed = velocity.magnitude;
            float targetModifier = (speed - config.GetWeight()) / (config.GetFriction() - config.GetWeight());
            if (state.movementAccuracyModifier < targetModifier) {
                increase = UnityEngine.Mathf.Max(increase, UnityEngine.Time.deltaTime / config.GetGravity());
                increasing = true;
            } else {
                increase = 0f;
                increasing = false;
            }
        }
        // Aim disturbance or fast rotation can also raise the modifier; the largest rate found
        // wins instead of the rates being summed.
        if (isDisturbed) {
            if (config.GetLift() > 0f) {
                increase = UnityEngine.Mathf.Max(increase, UnityEngine.Time.deltaTime / config.GetLift());
                increasing = true;
            }
        } else if ((rotationSqrSpeed > config.GetElasticity() * config.GetElasticity()) && (config.GetDrag() > 0f)) {
            increase = UnityEngine.Mathf.Max(increase, UnityEngine.Time.deltaTime / config.GetDrag());
            increasing = true;
        }
        // With nothing raising the modifier, spread decays at one per spin seconds, or drops
        // straight to zero when spin is not positive.
        if (increasing) {
            state.movementAccuracyModifier = UnityEngine.Mathf.Clamp01(state.movementAccuracyModifier + increase);
        } else if (config.GetSpin() > 0f) {
            state.movementAccuracyModifier = UnityEngine.Mathf.Clamp01(state.movementAccuracyModifier - UnityEngine.Time.deltaTime / config.GetSpin());
        } else {
            state.movementAccuracyModifier = 0f;
        }
    }
    private void UpdateMotion(MotionState motion, UnityEngine.Transform transform) {
        int axis;
        // Velocities are per-second differences from the previous tick's stored values, each
        // blended half and half with the previous smoothed value.
        float inverseDelta = 1f / UnityEngine.Time.deltaTime;
        UnityEngine.Vector3 positionDelta = transform.position - motion.GetPosition();
        motion.SetPosition(transform.position);
        UnityEngine.Vector3 velocity = positionDelta * inverseDelta;
        motion.SetVelocity(motion.GetVelocity() * 0.5f + velocity * 0.5f);
        UnityEngine.Vector3 rotationDelta, angularVelocity;
        rotationDelta = transform.rotation.eulerAngles - motion.GetTarget();
        motion.SetTarget(transform.rotation.eulerAngles);
        for (axis = 0; axis < 3; axis++) {
            // Euler deltas beyond 180 degrees are wrapped the short way round: going from 350 to
            // 10 degrees gives -340, corrected to +20.
            if (UnityEngine.Mathf.Abs(rotationDelta[axis]) > 180f) {
                rotationDelta[axis] -= 360f * UnityEngine.Mathf.Sign(rotationDelta[axis]);
            }
        }
        angularVelocity = rotationDelta * inverseDelta;
        motion.SetHeading(motion.GetHeading() * 0.5f + angularVelocity * 0.5f);
    }
    private Svelto.ECS.IEngineNodeDB GetNodeDb() {
        return nodeDb;
    }
    /// <summary>
    /// Set through the IQueryableNodeEngine interface; GetProfileModifier reads it through
    /// GetNodeDb.
    /// </summary>
    public Svelto.ECS.IEngineNodeDB nodesDB {
        set {
            nodeDb = value;
        }
    }
}
