/// <summary>
/// Widens crosshair spread for the local squad members holding the currently selected item, from
/// movement, rotation and sustained fire.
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
            // Only members passing the visibility check and not carrying a TeslaRam are tracked;
            // Remove does not repeat this check, so removal tolerates untracked members.
            if (member.Visibility.__nda3e883583af3de2ccdbe8cd() && member.Ammo.__n785079d568de05ad89d27343() != ItemCategory.TeslaRam) {
                ItemDescriptor item = member.afiv.itemDescriptor;
                if (!membersByItem.TryGetValue(item, out System.Collections.Generic.Dictionary<int, SquadMemberNode> members)) {
                    members = new System.Collections.Generic.Dictionary<int, SquadMemberNode>(16);
                    membersByItem[item] = members;
                }
                members.Add(member.ID, member);
                // A member that arrives after its item was already selected must rebuild the
                // active list, or it would not be ticked until the next item change.
                if (item.Equals(currentItem)) {
                    OnItemChanged(member.Visibility.__n6ffd71016920358cb3749874(), currentItem);
                }
            }
        } else if (node is EntityNode3 entity && entity.acty.__nda3e883583af3de2ccdbe8cd()) {
            inputSource = entity.actx;
        }
    }
    public void Remove(Svelto.ECS.INode node) {
        if (node is SquadMemberNode member) {
            ItemDescriptor item = member.afiv.itemDescriptor;
            if (membersByItem.TryGetValue(item, out System.Collections.Generic.Dictionary<int, SquadMemberNode> members)) {
                members.Remove(member.ID);
                if (members.Count == 0) {
                    membersByItem.Remove(item);
                }
            }
        } else if (node is EntityNode3 entity && entity.acty.__nda3e883583af3de2ccdbe8cd()) {
            inputSource = null;
        }
    }
    public void Tick(float deltaSec) {
        for (int i = 0; i < activeMembers.Count; i++) {
            SquadMemberNode member = activeMembers[i];
            // The input source is read per member; it is null whenever the input entity has been
            // removed, so Tick relies on that entity being present while members are active.
            bool firing = inputSource.fire1 > 0;
            if (member.Transform.T == null) {
                continue;
            }
            UpdateAccuracy(member, firing, fireStartTime);
            // Runs after UpdateAccuracy so the first firing frame still sees the previous
            // fireStartTime.
            UpdateFiringState(firing);
        }
    }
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
        ClanSettings config = member.afix;
        CrosshairState component = member.afiy;
        UpdateMotion(member.afiz, member.Transform.T);
        UpdateRepeatFiring(config, component, member.Score, firing, fireStart);
        UpdateMovement(config, component, member.afiz.__ne23b02efd563ba1d6cea8070(), member.Vitals.__nf77a0d7f5ec5162f2378dbba(), member.Vitals.__n138a69351a9635a97b20029f());
        float profileModifier = GetProfileModifier(member.Visibility.__n6ffd71016920358cb3749874(), config);
        // Total accuracy is the base value plus the profile modifier plus each 0..1 modifier
        // scaled by its configured weight.
        component.totalAccuracy = config.__nd0435e86d2e6d409088cf17f() + profileModifier + component.movementAccuracyModifier * config.__ne4db1c4bcbc2e2286724ffed() + component.repeatFiringModifier * config.__nf69a375ea5037ace4b14f4c5();
        component.crosshairAccuracyModifier = ComputeCrosshairModifier(config, component, profileModifier);
    }
    private float ComputeCrosshairModifier(ClanSettings config, CrosshairState state, float profileModifier) {
        // Normalises the modifiers by the summed weights; for example weights 2 and 3 with no
        // profile modifier give 0.4 and 0.6, so a fully saturated state returns 1.
        float total = config.__ne4db1c4bcbc2e2286724ffed() + config.__nf69a375ea5037ace4b14f4c5() + profileModifier;
        // Guards the division below when all weights are zero or cancel out.
        if (total <= 0f) {
            return 0f;
        }
        float result = 0f;
        result += state.repeatFiringModifier * (config.__nf69a375ea5037ace4b14f4c5() / total);
        result += state.movementAccuracyModifier * (config.__ne4db1c4bcbc2e2286724ffed() / total);
        result += profileModifier / total;
        return result;
    }
    private void OnItemChanged(int playerId, ItemDescriptor item) {
        currentItem = item;
        // The active list is rebuilt from scratch so members of the previous item stop being
        // ticked.
        activeMembers.FastClear();
        if (membersByItem.ContainsKey(item)) {
            var enumerator = membersByItem[item].GetEnumerator();
            while (enumerator.MoveNext()) {
                activeMembers.Add(enumerator.Current.Value);
            }
        }
    }
    private float GetProfileModifier(int playerId, ClanSettings config) {
        if ((GetNodeDb().TryQueryNode<PlayerProfileNode2>(playerId, out PlayerProfileNode2 profile)) && (!profile.Data.GetToggle())) {
            return config.__n1ee7522a580ab88b579577ee();
        }
        return 0f;
    }
    private void UpdateRepeatFiring(ClanSettings config, CrosshairState state, Emitter emitter, bool firing, float fireStart) {
        float sinceLastFire = UnityEngine.Time.timeSinceLevelLoad - emitter.lastFireTime;
        // Spread keeps growing during the grace period after the last shot, not only while the
        // trigger is held.
        if ((firing) || (sinceLastFire < config.__nc4957bf513007f7c6302a74e())) {
            if (state.repeatFiringModifier < 1f && config.__n8eeb5db5f2f360ec9d722e74() > 0f) {
                state.repeatFiringModifier = UnityEngine.Mathf.Clamp01(state.repeatFiringModifier + UnityEngine.Time.deltaTime / config.__n8eeb5db5f2f360ec9d722e74());
            }
        } else if ((UnityEngine.Time.timeSinceLevelLoad - fireStart > config.__n50298b0ce1a9a1c30cdfd407()) && (state.repeatFiringModifier > 0f) && (config.__nc930d7bdfca9c070e6e07b4a() > 0f)) {
            state.repeatFiringModifier = UnityEngine.Mathf.Clamp01(state.repeatFiringModifier - UnityEngine.Time.deltaTime / config.__nc930d7bdfca9c070e6e07b4a());
        }
        // Each shot adds a fixed kick relative to the repeat weight; a zero weight skips it to
        // avoid dividing by zero.
        if ((emitter.justFired) && (config.__nf69a375ea5037ace4b14f4c5() > 0f)) {
            state.repeatFiringModifier = UnityEngine.Mathf.Clamp01(state.repeatFiringModifier + config.__ndcd9f89585f9a5d2c4b1f679() / config.__nf69a375ea5037ace4b14f4c5());
        }
    }
    private void UpdateMovement(ClanSettings config, CrosshairState state, UnityEngine.Vector3 velocity, float rotationSqrSpeed, bool isDisturbed) {
        float sqrSpeed = velocity.sqrMagnitude;
        float increase = 0f;
        bool increasing = false;
        // Squared speeds are compared against squared thresholds to avoid a square root on the
        // common path.
        if (sqrSpeed > config.__n7bc50565abd69ab4121fb0d3() * config.__n7bc50565abd69ab4121fb0d3()) {
            if (config.__n1ab6196e364e6720164c3c2f() > 0f) {
                increase = UnityEngine.Mathf.Max(increase, UnityEngine.Time.deltaTime / config.__n1ab6196e364e6720164c3c2f());
                increasing = true;
            } else {
                increase = 0f;
                increasing = false;
            }
        } else if ((sqrSpeed > config.__na092740d1c529889b80524c8() * config.__na092740d1c529889b80524c8()) && (config.__n1ab6196e364e6720164c3c2f() > 0f)) {
            float speed = velocity.magnitude;
            // Between the two speed thresholds the target scales linearly; for example thresholds
            // 2 and 6 at speed 4 give a target of 0.5.
            float targetModifier = (speed - config.__na092740d1c529889b80524c8()) / (config.__n7bc50565abd69ab4121fb0d3() - config.__na092740d1c529889b80524c8());
            if (state.movementAccuracyModifier < targetModifier) {
                increase = UnityEngine.Mathf.Max(increase, UnityEngine.Time.deltaTime / config.__n1ab6196e364e6720164c3c2f());
                increasing = true;
            } else {
                increase = 0f;
                increasing = false;
            }
        }
        // Disturbance overrides the rotation check; the largest per-frame increase among the
        // causes wins instead of summing them.
        if (isDisturbed) {
            if (config.__nf26d161668837bb08814fba9() > 0f) {
                increase = UnityEngine.Mathf.Max(increase, UnityEngine.Time.deltaTime / config.__nf26d161668837bb08814fba9());
                increasing = true;
            }
        } else if ((rotationSqrSpeed > config.__n99843b8200b1a60b10e778bc() * config.__n99843b8200b1a60b10e778bc()) && (config.__ndfe2118866f7a63fb15bde9e() > 0f)) {
            increase = UnityEngine.Mathf.Max(increase, UnityEngine.Time.deltaTime / config.__ndfe2118866f7a63fb15bde9e());
            increasing = true;
        }
        if (increasing) {
            state.movementAccuracyModifier = UnityEngine.Mathf.Clamp01(state.movementAccuracyModifier + increase);
        } else if (config.__n6b6b697655f60cfdc98c6526() > 0f) {
            state.movementAccuracyModifier = UnityEngine.Mathf.Clamp01(state.movementAccuracyModifier - UnityEngine.Time.deltaTime / config.__n6b6b697655f60cfdc98c6526());
        } else {
            // With no decay time configured the movement modifier drops to zero at once.
            state.movementAccuracyModifier = 0f;
        }
    }
    private void UpdateMotion(MotionState motion, UnityEngine.Transform transform) {
        int axis;
        // Velocities are per second; a zero deltaTime would make them infinite.
        float inverseDelta = 1f / UnityEngine.Time.deltaTime;
        UnityEngine.Vector3 positionDelta = transform.position - motion.__n176aa0d0fe99bcaa8f2e32f3();
        motion.__n71724990d4780d99ce061d76(transform.position);
        UnityEngine.Vector3 velocity = positionDelta * inverseDelta;
        // Halves the new sample with the previous value as a simple smoothing filter.
        motion.__n2f551452e7eeff97ba6b37c2(motion.__ne23b02efd563ba1d6cea8070() * 0.5f + velocity * 0.5f);
        UnityEngine.Vector3 rotationDelta, angularVelocity;
        rotationDelta = transform.rotation.eulerAngles - motion.__n042c350da822935442eaa1ca();
        motion.__n4fdca01e2fb686466a2d1cbe(transform.rotation.eulerAngles);
        for (axis = 0; axis < 3; axis++) {
            // Euler angles wrap at 360, so a step from 359 to 1 is turned into +2 instead of -358.
            if (UnityEngine.Mathf.Abs(rotationDelta[axis]) > 180f) {
                rotationDelta[axis] -= 360f * UnityEngine.Mathf.Sign(rotationDelta[axis]);
            }
        }
        angularVelocity = rotationDelta * inverseDelta;
        motion.__nfd0e409af4d9fcd3526a97cc(motion.__n2703f2894068bebe060c9381() * 0.5f + angularVelocity * 0.5f);
    }
    private Svelto.ECS.IEngineNodeDB GetNodeDb() {
        return nodeDb;
    }
    public Svelto.ECS.IEngineNodeDB nodesDB {
        set {
            nodeDb = value;
        }
    }
}
