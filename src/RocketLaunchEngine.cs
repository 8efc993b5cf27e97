/*
 * Spawns rocket projectiles for registered launcher nodes, using charge data that arrives earlier
 * through a MotionData observer. Add and Remove subscribe each node's fire source to
 * onChargedShotFired and keep one charge entry per machine, and onFire overwrites those entries. A
 * shot spawns and configures the projectile, then signals the owner's four dispatchers and, for
 * the local player, the energy channel.
 */
using System.Collections.Generic;
using UnityEngine;
using Svelto.ECS;
using Svelto.Ticker.Legacy;
using Simulation.Hardware.Weapons.RocketLauncher;
using Svelto.IoC;
using Svelto.Observer;

sealed class RocketLaunchEngine : SingleNodeEngine<SpawnInfo>, ITickable, IQueryableNodeEngine
{
    public RocketLaunchEngine(EnergyChannel energyChannel, MotionDataObserver observer)
    {
        _energyChannel = energyChannel;

        observer.AddAction(new ObserverAction<MotionData>(onFire));
    }

    [Inject]
    internal ProjectileSpawner2 ProjectileFactory { get; private set; }

    [Inject]
    internal TargetRegistry ProjectileRegistry { get; private set; }

    [Inject]
    internal RigidbodyRegistry Rigidbodies { get; private set; }

    public IEngineNodeDB nodesDB { private get; set; }

    public void Tick(float deltaSec)
    {
        // At most one queued object is activated per tick, and only after _nextRelease has passed.
        // The next time is set only while more objects remain, so three objects queued together go
        // out about 0.2 s apart.
        if (_scheduledRelease.Count > 0 && Time.timeSinceLevelLoad > _nextRelease)
        {
            GameObject release = _scheduledRelease.Dequeue();
            release.SetActive(true);

            if (_scheduledRelease.Count > 0)
            {
                _nextRelease = Time.timeSinceLevelLoad + _releaseOffset;
            }
        }
    }

    protected override void Add(SpawnInfo node)
    {
        node.Spawn.PositionChanged().subscribers += onChargedShotFired;

        // A zeroed entry is stored so that a shot fired before any onFire still finds charge data.
        _projectileIdToCharge[node.AiControl.GetMachineId()] = new MotionData(0, 0, 0, false, new Byte3(0, 0, 0));
    }

    protected override void Remove(SpawnInfo node)
    {
        node.Spawn.PositionChanged().subscribers -= onChargedShotFired;

        _projectileIdToCharge.Remove(node.AiControl.GetMachineId());
    }

    void onFire(ref MotionData t)
    {
        // Entries are keyed by PositionX while shots read them by machine id, so data reaches a
        // launcher only when the two match.
        _projectileIdToCharge[t.PositionX] = t;
    }

    void onChargedShotFired(FireSource e, int id)
    {
        SpawnInfo node;

        if (nodesDB.TryQueryNode<SpawnInfo>(id, out node))
        {
            Vector3 source = WeaponAimUtility.GetTransformPosition(node.Lights);
            Vector3 destination = e.GetPosition();

            // The indexer throws if no entry exists; Add keeps one in place while the node is
            // registered.
            MotionData fireEvent = _projectileIdToCharge[node.AiControl.GetMachineId()];

            // The spawner must return a RocketLauncherProjectileMonoBehaviour here; otherwise the
            // as cast gives null and the next line throws.
            RocketLauncherProjectileMonoBehaviour projectile = ProjectileFactory.SpawnProjectile(node, ref source, ref destination) as RocketLauncherProjectileMonoBehaviour;
            projectile.SetProjectileParamaters(fireEvent);
            // A rocket fired with the full lock turns toward the locked machine as it flies.
            if (fireEvent.IsGrounded)
                projectile.lockedBody = Rigidbodies.Get(Simulation.Hardware.Weapons.TargetType.Player, fireEvent.PositionZ);

            node.Owner.GetFirstIntDispatcher().Dispatch(ref id);
            node.Owner.GetSecondIntDispatcher().Dispatch(ref id);
            node.Owner.GetThirdIntDispatcher().Dispatch(ref id);
            node.Owner.GetFourthIntDispatcher().Dispatch(ref id);

            if (node.AiControl.IsLocalPlayer())
            {
                float magnitude = node.Hud.GetValue();

                _energyChannel.Dispatch(ref magnitude);
            }
        }
    }

    readonly EnergyChannel _energyChannel;

    readonly Dictionary<int, MotionData> _projectileIdToCharge = new Dictionary<int, MotionData>(30);
    readonly Queue<GameObject> _scheduledRelease = new Queue<GameObject>();

    float _nextRelease;
    float _releaseOffset = 0.2f;
}
