/*
 * Records shots against rigidbodies and defers the collider and effect rebuild to the late tick.
 * RegisterShot and RegisterRigidbodyShot get a bounds builder from the injected ShotService, and a
 * hit effect pool as well for players. They update the builder from the hit candidates or cubes,
 * adjust the body's mass, and store everything in a per-GameObject ShooterState marked pending.
 * LateTick then rebuilds each pending state once, with a layer and bounds scale chosen from the
 * target type and the stored flag, and clears the pending mark.
 */
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

sealed class ShotLateTicker : ILateTickable
{
    /// <summary>
    /// Keyed by GameObject instance ID; a state is created on a body's first shot and reused
    /// afterwards, so each body has at most one state.
    /// </summary>
    readonly Dictionary<int, ShooterState> _shooters = new Dictionary<int, ShooterState>();

    /// <summary>
    /// Must be injected before either Register method runs, since both call it without a null
    /// check.
    /// </summary>
    [Inject]
    public TargetRegistry ShotService { private get; set; }

    public void LateTick(float deltaTime)
    {
        var enumerator = _shooters.GetEnumerator();
        while (enumerator.MoveNext())
        {
            ShooterState state = enumerator.Current.Value;
            // Several registrations for one body before a late tick leave only the last one's
            // data, because Initialize overwrites the state.
            if (state.isPending)
            {
                Rigidbody rigidbody = state.GetRigidbody();
                // A destroyed or inactive body is skipped, but the pending mark is still cleared
                // below, so that shot is dropped rather than retried.
                if (rigidbody != null && rigidbody.gameObject.activeSelf)
                {
                    bool isActive = state.IsActive();
                    TargetType targetType = state.GetTargetType();
                    int layer = GetLayer(isActive, targetType);
                    float boundsScale = GetBoundsScale(isActive, targetType);

                    state.GetProfile().Rebuild(layer, boundsScale, rigidbody.transform);

                    if (targetType == TargetType.Player)
                    {
                        state.GetEffects().Refresh(rigidbody.transform, layer, state.GetProfile(), rigidbody.centerOfMass);
                    }
                }

                state.isPending = false;
            }
        }
    }

    public void RegisterShot(TargetingContext context)
    {
        // With no hit candidates the call does nothing, and any earlier state for the body stays
        // as it was.
        if (context.hitCandidates.Count > 0)
        {
            ColliderBoundsBuilder builder = ShotService.GetArg(context.targetType, context.weaponSlot);
            builder.UpdateForward(context.hitCandidates);
            WeaponBodyFactory.AdjustMass(context.body, context.hitCandidates, null);

            HitEffectPool effects = null;
            if (context.targetType == TargetType.Player)
            {
                effects = ShotService.GetGe(context.targetType, context.weaponSlot);
            }

            ShooterState state = GetShooterState(context.body.gameObject);
            // The obstructed flag is stored as the state's active flag, which later selects the
            // layer and bounds scale.
            state.Initialize(context.body, context.targetType, context.isObstructed, builder, effects);
        }
    }

    /// <summary>
    /// Same flow as RegisterShot, except the builder is updated in reverse from cube entities and
    /// AdjustMass receives the cubes instead of the candidates.
    /// </summary>
    public void RegisterRigidbodyShot(Rigidbody rigidbody, FasterList<CubeEntity> cubes, int weaponSlot, bool isObstructed, TargetType targetType)
    {
        if (cubes.Count > 0)
        {
            ColliderBoundsBuilder builder = ShotService.GetArg(targetType, weaponSlot);
            builder.UpdateReverse(cubes);
            WeaponBodyFactory.AdjustMass(rigidbody, null, cubes);

            HitEffectPool effects = null;
            if (targetType == TargetType.Player)
            {
                effects = ShotService.GetGe(targetType, weaponSlot);
            }

            ShooterState state = GetShooterState(rigidbody.gameObject);
            state.Initialize(rigidbody, targetType, isObstructed, builder, effects);
        }
    }

    /// <summary>
    /// TeamBase always maps to LayerIndex20. Otherwise an active state gets LayerIndex02, and an
    /// inactive one gets LayerIndex06 outside multiplayer targets and LayerIndex04 inside them.
    /// </summary>
    static int GetLayer(bool isActive, TargetType targetType)
    {
        if (targetType == TargetType.TeamBase)
        {
            return PhysicsLayers.LayerIndex20;
        }

        int layer;
        if (isActive)
        {
            layer = PhysicsLayers.LayerIndex02;
        }
        else if (!WorldSwitchController.IsMultiplayerTarget())
        {
            layer = PhysicsLayers.LayerIndex06;
        }
        else
        {
            layer = PhysicsLayers.LayerIndex04;
        }

        return layer;
    }

    static float GetBoundsScale(bool isActive, TargetType targetType)
    {
        if (targetType == TargetType.TeamBase)
        {
            return 4f;
        }

        // For example, an active Player target gets 1.5 and an inactive one gets 4; TeamBase gets
        // 4 whatever the flag.
        return isActive ? 1.5f : 4f;
    }

    ShooterState GetShooterState(GameObject gameObject)
    {
        ShooterState state;
        if (!_shooters.TryGetValue(gameObject.GetInstanceID(), out state))
        {
            state = new ShooterState();
            _shooters[gameObject.GetInstanceID()] = state;
        }

        return state;
    }

    sealed class ShooterState
    {
        bool _isActive;
        ColliderBoundsBuilder _profile;
        HitEffectPool _effects;
        Rigidbody _rigidbody;
        TargetType _targetType;

        public bool isPending;

        public bool IsActive()
        {
            return _isActive;
        }

        void SetActive(bool value)
        {
            _isActive = value;
        }

        public ColliderBoundsBuilder GetProfile()
        {
            return _profile;
        }

        void SetProfile(ColliderBoundsBuilder value)
        {
            _profile = value;
        }

        public HitEffectPool GetEffects()
        {
            return _effects;
        }

        void SetEffects(HitEffectPool value)
        {
            _effects = value;
        }

        public Rigidbody GetRigidbody()
        {
            return _rigidbody;
        }

        void SetRigidbody(Rigidbody value)
        {
            _rigidbody = value;
        }

        public TargetType GetTargetType()
        {
            return _targetType;
        }

        void SetTargetType(TargetType value)
        {
            _targetType = value;
        }

        public void Initialize(Rigidbody rigidbody, TargetType targetType, bool isActive, ColliderBoundsBuilder profile, HitEffectPool effects)
        {
            isPending = true;
            SetRigidbody(rigidbody);
            SetTargetType(targetType);
            SetActive(isActive);
            SetProfile(profile);
            SetEffects(effects);
        }
    }
}
