/*
 * Periodically sends the local player's physics and aim state to a network client. Injected
 * services provide spawn messages, target lookups and a task collection. OnDependenciesInjected
 * queues a routine and subscribes to spawn callbacks that cache the Rigidbody and the
 * WeaponRaycast. Tick adds up frame time and, once 0.1 seconds have built up, calls
 * SendAimSnapshot. That method builds a PhysicsSnapshot2 and passes it to the sink set through
 * SetWeaponSink. A snapshot goes out only when sendingDisabled is false, both cached objects exist
 * and the local target id is registered as a Player target.
 */
using Simulation;
using Simulation.Hardware.Weapons;
using System;
using System.Collections;
using Svelto.ECS;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Tasks;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class AimTicker : ITickable, IInitialize, ITickableBase
{
    private PlayerSpawner messages;

    private TargetLockTracker targetQuery;

    private TargetIdIndex targetFilter;

    private WorldSwitchNotifier taskRunner;

    private IMonoBehaviourFactory viewFactory;

    private NetworkClientBase weaponSink;

    private Rigidbody body;

    private WeaponRaycast weaponRaycast;

    /// <summary>
    /// Seconds since the last send attempt; Tick resets it to zero after each attempt.
    /// </summary>
    private float elapsed;

    /// <summary>
    /// Starts true, so SendAimSnapshot returns early until something sets it to false.
    /// </summary>
    private bool sendingDisabled = true;

    [Inject]
    internal PlayerSpawner Messages
    {
        private get
        {
            return this.messages;
        }
        set
        {
            this.messages = value;
        }
    }

    [Inject]
    internal TargetLockTracker TargetQuery
    {
        private get
        {
            return this.targetQuery;
        }
        set
        {
            this.targetQuery = value;
        }
    }

    [Inject]
    internal TargetIdIndex TargetFilter
    {
        private get
        {
            return this.targetFilter;
        }
        set
        {
            this.targetFilter = value;
        }
    }

    [Inject]
    internal WorldSwitchNotifier TaskRunner
    {
        private get
        {
            return this.taskRunner;
        }
        set
        {
            this.taskRunner = value;
        }
    }

    [Inject]
    internal IMonoBehaviourFactory ViewFactory
    {
        private get
        {
            return this.viewFactory;
        }
        set
        {
            this.viewFactory = value;
        }
    }

    /// <summary>
    /// Must be called before the first snapshot goes out, because SendAimSnapshot calls
    /// SendRobotState on this sink without a null check.
    /// </summary>
    public void SetWeaponSink(NetworkClientBase sink)
    {
        this.weaponSink = sink;
    }

    private NetworkClientBase GetWeaponSink()
    {
        return this.weaponSink;
    }

    /// <summary>
    /// Draws a sphere of radius 0.2 at the body's centre of mass in world space: the local
    /// centerOfMass is rotated by the body's rotation and offset by its position. Nothing is drawn
    /// before a body has spawned.
    /// </summary>
    public void DrawGizmos()
    {
        if (this.body != null)
        {
            Gizmos.DrawSphere(this.body.rotation * this.body.centerOfMass + this.body.position, 0.2f);
        }
    }

    public void PauseFiring()
    {
        this.sendingDisabled = false;
    }

    public void ResumeFiring()
    {
        this.sendingDisabled = true;
    }

    /// <summary>
    /// Example: with ticks of 0.06 seconds, elapsed reaches 0.12 on the second tick, a send is
    /// attempted and elapsed drops to 0, so the extra 0.02 is dropped rather than carried over.
    /// </summary>
    public void Tick(float delta)
    {
        this.elapsed += delta;
        if (this.elapsed >= 0.1f)
        {
            this.SendAimSnapshot();
            this.elapsed = 0f;
        }
    }

    /// <summary>
    /// Dereferences TaskRunner and Messages, so both must already be injected when this runs.
    /// </summary>
    void IInitialize.OnDependenciesInjected()
    {
        ((TaskCollection)this.TaskRunner.GetTasks()).Add(this.ResumeRoutine());
        // These two callbacks fill body and weaponRaycast; until both have fired, SendAimSnapshot
        // does nothing.
        this.Messages.SubscribeSpawned(new Action<RigidbodyStripper>(this.OnBodySpawned));
        this.Messages.SubscribeRaycast(new Action<WeaponRaycast>(this.OnRaycastSpawned));
    }

    private IEnumerator ResumeRoutine()
    {
        this.sendingDisabled = true;
        yield break;
    }

    private void OnBodySpawned(RigidbodyStripper stripper)
    {
        this.body = stripper.cachedBody;
    }

    private void OnRaycastSpawned(WeaponRaycast raycast)
    {
        this.weaponRaycast = raycast;
    }

    private void SendAimSnapshot()
    {
        if (this.sendingDisabled || this.weaponRaycast == null || this.body == null)
        {
            return;
        }
        // Only an id that TargetFilter holds under TargetType.Player passes; any other id skips
        // the send.
        if (!this.TargetFilter.HasTarget(TargetType.Player, this.TargetQuery.GetLocalTargetId()))
        {
            return;
        }
        // Captures the body, its local centre of mass, the raycast's aim point and Time.time at
        // the moment of sending.
        PhysicsSnapshot2 snapshot = new PhysicsSnapshot2(this.body, this.body.centerOfMass, this.weaponRaycast.aimPoint, Time.time);
        this.GetWeaponSink().SendRobotState(snapshot);
    }
}
