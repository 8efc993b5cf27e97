/*
 * SetGenericProjectileParamaters is the one place that sets the flight. It copies speed and range
 * from the node and derives the end points, velocity, launch time and lifetime, so it must run
 * before any engine reads them. Queries about damage, counts or ownership are forwarded to the
 * shooter at call time rather than stored, so the answers follow the shooter's current state. The
 * flight and the sweep keep separate start and end points: the public getters serve the flight,
 * and IProjectileItemData's explicit ones serve the sweep. Event dispatchers are made on first
 * request and then reused.
 */
using Svelto.ECS;
using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    /// <summary>
    /// A laser's pooled projectile, built as a straight shot (RobotEntityDescriptor2: moved by the
    /// projectile tick engine, swept by the hit scan, its damage spread by the damage distribution
    /// engine). At launch it takes the shooter's item, stats and owner, flies from the muzzle along
    /// the shot at the weapon's speed up to its range, and its first sweep, held apart from its
    /// flight, spans that range.
    /// </summary>
    internal class LaserProjectileMonoBehaviour : BaseProjectileMonoBehaviour, IEntityDescriptorHolder, PositionComponent, IItemHolder, IItemSlots, ProjectileMotion, IProjectileItemData,
        ShotStats, CubeInfoSource, IDualRange, IRangeSetting, ActivationStateComponent, ate, HitEvents, ProjectileVisuals
    {
        // The most cubes one shot's sweep reports.
        const int MaxHits = 3;

        /// <summary>
        /// left starts at the origin, while right stores the launch direction itself rather than a
        /// point, and GetRightPosition returns that direction.
        /// </summary>
        Vector3 start, end, velocity, left, right, sweepStart, sweepEnd;
        float speed, launchTime, lifetime;
        bool on, locked, expired, fading;
        float fade;
        /// <summary>
        /// An empty array, not null, until tracking data is set.
        /// </summary>
        TargetTrackingData[] tracking = new TargetTrackingData[0];
        int slotCount;
        Dispatcher<IItemSlots, int> slotChanged;
        Dispatcher<ActivationStateComponent, int> stateChanged;
        Dispatcher<HitEvents, SpawnDescriptor> hit;
        Material material;

        /// <summary>
        /// Every MonoBehaviour on this object, this one included, is handed to the descriptor.
        /// </summary>
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] args)
        {
            return new RobotEntityDescriptor2(gameObject.GetComponents<MonoBehaviour>());
        }

        public override void SetGenericProjectileParamaters(VehicleNode3 node, Vector3 origin, Vector3 launchDirection, Vector3 target)
        {
            base.SetGenericProjectileParamaters(node, origin, launchDirection, target);
            speed = node.Health.speed;
            maxRange = node.Armor.maxRange;
            start = left = origin;
            right = launchDirection;
            velocity = launchDirection * speed;
            // For origin (0,0,0), direction (0,0,1), speed 50 and range 100, this gives velocity
            // (0,0,50), end (0,0,100) and lifetime 2. The direction isn't normalized here, so a
            // longer one stretches the end point and velocity alike.
            end = sweepEnd = origin + launchDirection * maxRange;
            sweepStart = origin;
            launchTime = UnityEngine.Time.timeSinceLevelLoad;
            // With speed 0 this gives positive infinity, and with both values 0 it gives NaN,
            // since float division doesn't throw.
            lifetime = maxRange / speed;
            on = true;
            // A pooled projectile used again starts without a fade.
            locked = expired = fading = false;
        }

        public Transform Transform { get { return transform; } }
        /// <summary>
        /// Read from the shooter on every call, so it needs a shooter.
        /// </summary>
        public ItemDescriptor itemDescriptor { get { return shooter.Physics.itemDescriptor; } }
        public int GetSlotCount() { return slotCount; }
        public void SetSlotCount(int count) { slotCount = count; }
        public TargetTrackingData[] GetTrackingData() { return tracking; }
        public void SetTrackingData(TargetTrackingData[] data) { tracking = data; }
        /// <summary>
        /// Always returns MaxHits, 3, whatever slot count has been set.
        /// </summary>
        public int GetSelectedSlot() { return MaxHits; }
        /// <summary>
        /// Made on the first request with this as the source, then reused.
        /// </summary>
        public Dispatcher<IItemSlots, int> GetSlotChangedDispatcher() { return slotChanged ?? (slotChanged = new Dispatcher<IItemSlots, int>(this)); }
        public Vector3 GetStartPosition() { return start; }
        public void SetStartPosition(Vector3 position) { start = position; }
        public Vector3 GetEndPosition() { return end; }
        public void SetEndPosition(Vector3 position) { end = position; }
        /// <summary>
        /// Explicit implementations: a caller holding this as IProjectileItemData gets the sweep
        /// points, and any other caller gets the flight points. Both pairs start out equal at
        /// launch and only differ once someone writes one of them.
        /// </summary>
        Vector3 IProjectileItemData.GetStartPosition() { return sweepStart; }
        void IProjectileItemData.SetStartPosition(Vector3 position) { sweepStart = position; }
        Vector3 IProjectileItemData.GetEndPosition() { return sweepEnd; }
        void IProjectileItemData.SetEndPosition(Vector3 position) { sweepEnd = position; }
        /// <summary>
        /// The control position is the velocity vector, so setting it changes the velocity.
        /// </summary>
        public Vector3 GetControlPosition() { return velocity; }
        public void SetControlPosition(Vector3 position) { velocity = position; }
        public float GetSpeed() { return speed; }
        public void SetSpeed(float value) { speed = value; }
        public Vector3 GetLeftPosition() { return left; }
        public void SetLeftPosition(Vector3 position) { left = position; }
        public Vector3 GetRightPosition() { return right; }
        public void SetRightPosition(Vector3 position) { right = position; }
        /// <summary>
        /// Damage values always come from the shooter's Skin, and the setters below discard their
        /// input.
        /// </summary>
        public int BaseDamage() { return shooter.Skin.BaseDamage(); }
        public int DamageModifier() { return shooter.Skin.DamageModifier(); }
        public float DamageMultiplier() { return shooter.Skin.DamageMultiplier(); }
        public float DamageBoost() { return shooter.Skin.DamageBoost(); }
        public float DamageSpread() { return shooter.Skin.DamageSpread(); }
        public void SetBaseDamage(int baseDamage) { }
        public void SetDamageMultiplier(float multiplier) { }
        public void SetDamageBoost(float boost) { }
        /// <summary>
        /// These forwards need a shooter and throw without one; only GetPlayerId, which returns 0,
        /// and IsEnemy, which returns false, check for it.
        /// </summary>
        public int GetHitCount() { return shooter.AiControl.GetHitCount(); }
        public int GetShotCount() { return shooter.AiControl.GetShotCount(); }
        public int GetMaxCount() { return shooter.AiControl.GetMaxCount(); }
        public bool IsAvailable() { return shooter.AiControl.IsAvailable(); }
        public bool IsEmpty() { return shooter.AiControl.IsEmpty(); }
        /// <summary>
        /// This is the shooter's lock, separate from the projectile's own locked flag that
        /// GetIsLocked reads.
        /// </summary>
        public bool IsLocked() { return shooter.AiControl.IsLocked(); }
        public int GetMachineId() { return shooter.AiControl.GetMachineId(); }
        public int GetOwnerId() { return shooter.AiControl.GetOwnerId(); }
        // A projectile made ahead of its first shot is added to the engines with no shooter yet.
        public int GetPlayerId() { return shooter == null ? 0 : shooter.AiControl.GetPlayerId(); }
        public int GetTeam() { return shooter.AiControl.GetTeam(); }
        public bool IsLocal() { return shooter.AiControl.IsLocal(); }
        public bool IsRemote() { return shooter.AiControl.IsRemote(); }
        public bool IsLocalPlayer() { return shooter.AiControl.IsLocalPlayer(); }
        public bool IsInControl() { return shooter.AiControl.IsInControl(); }
        public bool IsPlayer() { return shooter.AiControl.IsPlayer(); }
        public bool IsAI() { return shooter.AiControl.IsAI(); }
        public bool IsAiDriven() { return shooter.AiControl.IsAiDriven(); }
        public bool IsEnemy() { return shooter != null && shooter.AiControl.IsEnemy(); }
        public bool IsSpectated() { return shooter.AiControl.IsSpectated(); }
        /// <summary>
        /// Count, index, level and colour are fixed at zero, and their setters do nothing.
        /// </summary>
        public int GetCount() { return 0; }
        public void SetCount(int count) { }
        public int GetIndex() { return 0; }
        public void SetIndex(int index) { }
        public int GetLevel() { return 0; }
        public void SetLevel(int level) { }
        public Byte3 GetColor() { return default(Byte3); }
        public void SetColor(Byte3 color) { }
        /// <summary>
        /// Active and on read the same flag, but only SetIsOn changes it; SetIsActive is ignored.
        /// </summary>
        public bool GetIsActive() { return on; }
        public void SetIsActive(bool value) { }
        public bool GetIsVisible() { return true; }
        public void SetIsVisible(bool value) { }
        public bool GetIsLocked() { return locked; }
        public bool GetIsSelected() { return false; }
        public void SetIsSelected(bool value) { }
        public bool GetFusionShieldLayer() { return false; }
        public int GetTeamBaseMaskName() { return 0; }
        public bool IsMaxRange() { return false; }
        /// <summary>
        /// Range min and max expose lifetime and launch time, so writing either replaces what
        /// SetGenericProjectileParamaters computed.
        /// </summary>
        public float GetRangeMin() { return lifetime; }
        public void SetRangeMin(float value) { lifetime = value; }
        public float GetRangeMax() { return launchTime; }
        public void SetRangeMax(float value) { launchTime = value; }
        /// <summary>
        /// Set at launch from the node and used there for the end point and lifetime; writing it
        /// later changes neither.
        /// </summary>
        public float maxRange { get; set; }
        public bool GetIsOn() { return on; }
        public void SetIsOn(bool value) { on = value; }
        public void SetIsLocked(bool value) { locked = value; }
        public Dispatcher<ActivationStateComponent, int> GetStateChanged() { return stateChanged ?? (stateChanged = new Dispatcher<ActivationStateComponent, int>(this)); }
        public bool IsExpired() { return expired; }
        public void SetExpired(bool value) { expired = value; }
        /// <summary>
        /// Built once with this as the source. Every hit property below returns this same
        /// dispatcher, so a listener on any of them receives all kinds of hit.
        /// </summary>
        Dispatcher<HitEvents, SpawnDescriptor> Hit() { return hit ?? (hit = new Dispatcher<HitEvents, SpawnDescriptor>(this)); }
        public Dispatcher<HitEvents, SpawnDescriptor> hitEnemy { get { return Hit(); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitEnemySplash { get { return Hit(); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitAlly { get { return Hit(); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitSelf { get { return Hit(); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitEnvironment { get { return Hit(); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitProtonium { get { return Hit(); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitEqualizer { get { return Hit(); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitFusionShield { get { return Hit(); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitSecondaryImpact { get { return Hit(); } }
        // The beam's look: its own transform, a blank material, a trail and two parts (the prefab's
        // children) that hide when it starts to fade, which it does at once, with no spin or
        // widening.
        public Transform GetBeamTransform() { return transform; }
        /// <summary>
        /// One material per projectile, made on first request and kept for later calls.
        /// </summary>
        public Material GetBeamMaterial() { return material ?? (material = new Material((Shader)null)); }
        public TrailRenderer GetTrail() { return GetComponent<TrailRenderer>(); }
        /// <summary>
        /// Children 0 and 1 are taken by index, so the prefab needs at least two children or these
        /// calls throw.
        /// </summary>
        public GameObject GetFirstHiddenPart() { return transform.GetChild(0).gameObject; }
        public GameObject GetSecondHiddenPart() { return transform.GetChild(1).gameObject; }
        public Vector3 GetResetScale() { return Vector3.one; }
        public float GetSpinSpeed() { return 0f; }
        public float GetWidenSpeed() { return 0f; }
        public float GetMaterialLengthFactor() { return 1f; }
        public float GetDissipationDelay() { return 0f; }
        public float GetDissipationSpeed() { return float.MaxValue; }
        public float GetTrailTime() { return 0f; }
        public float GetDissipatingTrailFactor() { return 0f; }
        public bool IsDissipating() { return fading; }
        public void SetDissipating(bool value) { fading = value; }
        /// <summary>
        /// The progress is stored as given; nothing here clamps it.
        /// </summary>
        public float GetDissipationProgress() { return fade; }
        public void SetDissipationProgress(float value) { fade = value; }
    }
}
