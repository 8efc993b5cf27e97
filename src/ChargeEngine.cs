/*
 * Maintains a charge value on a heat source, capped by a maximum computed from the local player's
 * rating and profile data. The profile is requested once after injection and the rating arrives
 * through a listener. RefreshMaxCharge computes the cap only once both are present. Adding nodes
 * wires up spawn, stun and health events. Tick refills the charge while recharging, and zoom
 * changes and spawn activations drain it. SetCharge writes the charge together with its ratio and
 * plays the full-charge sound.
 */
using System;
using System.Diagnostics;
using Simulation;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.ServiceLayer;

internal sealed class ChargeEngine : Svelto.ECS.Internal.INodesEngine, Svelto.Ticker.Legacy.ITickable, Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ECS.IQueryableNodeEngine, Svelto.ECS.Internal.INodeEngine, Svelto.ECS.IEngine, Svelto.Ticker.Legacy.ITickableBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IServiceRequestFactory serviceRequestFactory;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HitRegistrar ammoService;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RatingTracker targetService;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TargetLockTracker playerService;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IEngineNodeDB engineNodeDB;
    /// <summary>
    /// Zoom changes drain charge directly; subscribed in the constructor and removed in
    /// OnFrameworkDestroyed.
    /// </summary>
    private ZoomObserver zoomObserver;
    /// <summary>
    /// Set when an EngineNode2 is added and cleared on removal; Tick and OnZoomChanged check it for
    /// null, while the other event handlers use it without a check.
    /// </summary>
    private IHeatSource heatSource;
    /// <summary>
    /// Cap on the charge, 0 until RefreshMaxCharge has both a rating and a profile; it is also the
    /// divisor for the charge ratio in SetCharge.
    /// </summary>
    private float maxCharge;
    /// <summary>
    /// Local player's rating; 0 means none received yet, which blocks RefreshMaxCharge.
    /// </summary>
    private uint rating;
    /// <summary>
    /// Answer of the profile request; Tick does nothing while it is null.
    /// </summary>
    private ProfileData2 profile;
    /// <summary>
    /// Starts true, so no full-charge sound plays until the ratio has first dropped to 0.6 or
    /// below.
    /// </summary>
    private bool fullChargeSoundPlayed = true;

    public ChargeEngine(ZoomObserver zoomObserver)
    {
        this.zoomObserver = zoomObserver;
        this.zoomObserver.AddAction(new ObserverAction<float>(this.OnZoomChanged));
    }

    /// <summary>
    /// The container sets these properties; the getters are private, so only this class reads them.
    /// </summary>
    [Svelto.IoC.Inject]
    internal Svelto.ServiceLayer.IServiceRequestFactory ServiceRequestFactory
    {
        private get
        {
            return this.serviceRequestFactory;
        }
        set
        {
            this.serviceRequestFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    internal HitRegistrar AmmoService
    {
        private get
        {
            return this.ammoService;
        }
        set
        {
            this.ammoService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal RatingTracker TargetService
    {
        private get
        {
            return this.targetService;
        }
        set
        {
            this.targetService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal TargetLockTracker PlayerService
    {
        private get
        {
            return this.playerService;
        }
        set
        {
            this.playerService = value;
        }
    }

    private IEngineNodeDB GetNodesDB()
    {
        return this.engineNodeDB;
    }

    public IEngineNodeDB nodesDB
    {
        set
        {
            this.engineNodeDB = value;
        }
    }

    /// <summary>
    /// Add and Remove dispatch on exactly these four types.
    /// </summary>
    public Type[] AcceptedNodes()
    {
        return new Type[]
        {
            typeof(EngineNode2),
            typeof(SpawnNode2),
            typeof(StunnableNode),
            typeof(PlayerNode5)
        };
    }

    public void Add(INode node)
    {
        if (node is EngineNode2)
        {
            this.heatSource = (node as EngineNode2).HeatSource;
            // Pushes the current cap into the newly added heat source so it starts full.
            this.SetCharge(this.maxCharge);
        }
        else if (node is SpawnNode2)
        {
            SpawnNode2 spawnNode = node as SpawnNode2;
            // Spawn activations drain charge by the spawned node's health value; see
            // OnActivationConfirmed.
            spawnNode.Activatable.activationConfirmed.subscribers += new Action<IActivatable, int>(this.OnActivationConfirmed);
        }
        else if (node is StunnableNode)
        {
            StunnableNode stunnableNode = node as StunnableNode;
            // Only the local player's stun events are subscribed.
            if (stunnableNode.ownerComponent.IsLocalPlayer())
            {
                stunnableNode.stunComponent.machineStunned.subscribers += new Action<IMachineStunComponent, int>(this.OnMachineStunned);
            }
        }
        else if (node is PlayerNode5)
        {
            PlayerNode5 playerNode = node as PlayerNode5;
            playerNode.identity.GetHealthObserver().subscribers += new Action<IHealthState, int>(this.OnHealthChanged);
        }
    }

    public void Remove(INode node)
    {
        if (node is EngineNode2)
        {
            this.heatSource = null;
        }
        else if (node is SpawnNode2)
        {
            SpawnNode2 spawnNode = node as SpawnNode2;
            spawnNode.Activatable.activationConfirmed.subscribers -= new Action<IActivatable, int>(this.OnActivationConfirmed);
        }
        else if (node is StunnableNode)
        {
            StunnableNode stunnableNode = node as StunnableNode;
            stunnableNode.stunComponent.machineStunned.subscribers -= new Action<IMachineStunComponent, int>(this.OnMachineStunned);
        }
        else if (node is PlayerNode5)
        {
            PlayerNode5 playerNode = node as PlayerNode5;
            playerNode.identity.GetHealthObserver().subscribers -= new Action<IHealthState, int>(this.OnHealthChanged);
        }
    }

    private void OnRatingChanged(int playerId, uint value, bool changed)
    {
        // Ratings of any player other than the local target are ignored; a stored value of 0 makes
        // RefreshMaxCharge keep the old cap.
        if (this.PlayerService.IsLocalTarget(TargetType.Player, playerId))
        {
            this.rating = value;
            this.RefreshMaxCharge();
        }
    }

    void IInitialize.OnDependenciesInjected()
    {
        // Whichever of rating and profile arrives last lets RefreshMaxCharge compute the cap.
        this.TargetService.AddRatingListener(new Action<int, uint, bool>(this.OnRatingChanged));
        IUpdateRequest request = this.ServiceRequestFactory.Create<IUpdateRequest>();
        Action<ProfileData2> action = delegate (ProfileData2 data)
        {
            this.profile = data;
            this.RefreshMaxCharge();
        };
        // On failure only a warning is logged, so maxCharge stays 0 and Tick stays idle because
        // profile remains null.
        request.SetAnswer(new ServiceAnswer<ProfileData2>(action, new Action<ServiceBehaviour>(ChargeEngine.OnProfileRequestFailed)));
        request.Execute();
        this.AmmoService.AddTargetRegistered(new Action<int>(this.OnTargetRegistered));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.TargetService.RemoveRatingListener(new Action<int, uint, bool>(this.OnRatingChanged));
        this.zoomObserver.RemoveAction(new ObserverAction<float>(this.OnZoomChanged));
        this.AmmoService.RemoveTargetRegistered(new Action<int>(this.OnTargetRegistered));
    }

    private void OnTargetRegistered(int playerId)
    {
        if (this.PlayerService.IsLocalTarget(TargetType.Player, playerId))
        {
            // The heat source is refilled to the cap, then SetCharge re-reads it so the ratio and
            // sound flag follow.
            this.heatSource.SetCharge(this.maxCharge);
            this.SetCharge(this.heatSource.GetCharge());
        }
    }

    private void OnMachineStunned(IMachineStunComponent stunComponent, int nodeId)
    {
        // A stun empties the charge and halts recharging; an unstun only resumes recharging, and
        // refilling then happens through Tick.
        if (stunComponent.stunned)
        {
            this.heatSource.SetCharge(0f);
            this.heatSource.SetRecharging(false);
            this.SetCharge(0f);
        }
        else
        {
            this.heatSource.SetRecharging(true);
        }
    }

    public void Tick(float deltaTime)
    {
        // Nothing happens until both a heat source and a profile exist.
        if (this.heatSource != null && this.profile != null)
        {
            float num = this.heatSource.GetCharge();
            if (this.heatSource.IsRecharging())
            {
                // The refill rate is profile.hoe fractions of the cap per second, clamped to the
                // cap. With maxCharge 100, hoe 0.5 and deltaTime 0.02, each tick adds 1, so 99.5
                // becomes 100 rather than 100.5.
                num = Math.Min(num + this.maxCharge * this.profile.hoe * deltaTime, this.maxCharge);
            }
            // SetCharge runs when the value changed or recharging is off; when the charge is full
            // and recharging, nothing is written.
            if (this.heatSource.GetCharge() != num || !this.heatSource.IsRecharging())
            {
                this.SetCharge(num);
            }
        }
    }

    private void RefreshMaxCharge()
    {
        // Both inputs must be present, and a rating of 0 counts as absent.
        if (this.rating > 0u && this.profile != null)
        {
            this.maxCharge = this.profile.hog(this.rating);
            if (this.heatSource != null)
            {
                // Resets the charge to the new cap, so any rating or profile change refills it.
                this.SetCharge(this.maxCharge);
            }
        }
    }

    private void SetCharge(float charge)
    {
        this.heatSource.SetCharge(charge);
        // The ratio is charge over the cap: 60 of 100 gives 0.6, which re-arms the sound, and
        // reaching exactly 100 later gives 1 and plays it once.
        this.heatSource.SetChargeRatio(this.heatSource.GetCharge() / this.maxCharge);
        if ((double)this.heatSource.GetChargeRatio() <= 0.6)
        {
            this.fullChargeSoundPlayed = false;
        }
        // The exact comparison with 1 means the sound plays only when the charge lands exactly on
        // the cap, as the Min and Clamp calls produce.
        if (this.heatSource.GetChargeRatio() == 1f && !this.fullChargeSoundPlayed)
        {
            Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458818455), Fabric.EventAction.PlaySound);
            this.fullChargeSoundPlayed = true;
        }
    }

    private void OnZoomChanged(ref float delta)
    {
        IHeatSource source = this.heatSource;
        if (source == null)
        {
            return;
        }
        // Subtracts the zoom delta without clamping and without going through SetCharge, so the
        // ratio and sound flag change only at the next SetCharge call.
        source.SetCharge(source.GetCharge() - delta);
    }

    private void OnActivationConfirmed(IActivatable activatable, int nodeId)
    {
        SpawnNode2 spawnNode;
        // Activations for nodes not found in the node database are ignored.
        if (this.GetNodesDB().TryQueryNode<SpawnNode2>(nodeId, out spawnNode))
        {
            float num = this.heatSource.GetCharge() - spawnNode.Health.GetValue();
            // Drains by the spawned node's health value, clamped between 0 and the cap; charge 80
            // minus health 100 gives 0.
            this.SetCharge(UnityEngine.Mathf.Clamp(num, 0f, this.maxCharge));
        }
    }

    private void OnHealthChanged(IHealthState healthState, int nodeId)
    {
        StunnableNode stunnableNode;
        // Any health change on a node that is not stunned resumes recharging, and a node without a
        // StunnableNode entry is ignored.
        if (this.GetNodesDB().TryQueryNode<StunnableNode>(nodeId, out stunnableNode) && !stunnableNode.stunComponent.stunned)
        {
            this.heatSource.SetRecharging(true);
        }
    }

    private static void OnProfileRequestFailed(ServiceBehaviour behaviour)
    {
        // Logs the same looked-up message through both loggers; the request is not retried.
        Logger.srx(StringLookup.Lookup(1458818553), StringLookup.Lookup(1458818513), null, null);
        Utility.Console.LogWarning(StringLookup.Lookup(1458818553));
    }
}
