/*
 * Awards a healing-assist bonus: when a positive health change from another player leaves the
 * local player at full health, it dispatches HeallingAssistBonusRequest with the healer's ID,
 * guarded by a per-healer flag. Healers enter healerData from the HealthTracker progress event,
 * and only if they are not the local player; the delta event then reads those records. ResetData
 * forwards to each record's own ResetData. IdentifiedPayload below pairs an ID with an
 * ItemPayload.
 */
using System.Collections.Generic;

internal sealed class HealAssistTracker : Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction
{
    [Svelto.IoC.Inject]
    internal TargetLockTracker Targets
    {
        get
        {
            return this.targets;
        }
        private set
        {
            this.targets = value;
        }
    }

    [Svelto.IoC.Inject]
    internal INetworkCommandDispatcher NetworkEvents
    {
        private get
        {
            return this.networkEvents;
        }
        set
        {
            this.networkEvents = value;
        }
    }

    [Svelto.IoC.Inject]
    internal HealthTracker WeaponEvents
    {
        private get
        {
            return this.weaponEvents;
        }
        set
        {
            this.weaponEvents = value;
        }
    }

    [Svelto.IoC.Inject]
    public Svelto.Command.ICommandFactory CommandFactory
    {
        private get
        {
            return this.commandFactory;
        }
        set
        {
            this.commandFactory = value;
        }
    }

    void Svelto.IoC.IInitialize.OnDependenciesInjected()
    {
        // Both listeners are removed in OnFrameworkDestroyed with freshly built delegates, which
        // match these because they bind the same method and instance.
        this.WeaponEvents.AddProgressListener(new System.Action<int, int>(this.RegisterHealer));
        this.WeaponEvents.AddDeltaListener(new System.Action<int, int, int, Simulation.Hardware.Weapons.TargetType>(this.OnHealthChanged));
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.WeaponEvents.RemoveProgressListener(new System.Action<int, int>(this.RegisterHealer));
        this.WeaponEvents.RemoveDeltaListener(new System.Action<int, int, int, Simulation.Hardware.Weapons.TargetType>(this.OnHealthChanged));
    }

    public void ResetData()
    {
        foreach (KeyValuePair<int, HealerRuntimeData> keyValuePair in this.healerData)
        {
            keyValuePair.Value.ResetData();
        }
    }

    /// <summary>
    /// Skips the local player as healer and keeps any existing record, so a repeated progress event
    /// does not replace a record or its assistBonusGiven flag.
    /// </summary>
    private void RegisterHealer(int healerId, int targetId)
    {
        if (!this.Targets.IsLocalTarget(Simulation.Hardware.Weapons.TargetType.Player, healerId))
        {
            if (!this.healerData.ContainsKey(healerId))
            {
                this.healerData[healerId] = new HealerRuntimeData();
            }
        }
    }

    /// <summary>
    /// Every test must pass: a positive amount, healer differs from target, target is the local
    /// player, targetType is Player and the target's fraction is at least 1. Healer 7 healing local
    /// player 3 by 20 up to full sets the flag for 7 and sends one request; later full heals by 7
    /// send nothing.
    /// </summary>
    private void OnHealthChanged(int healerId, int targetId, int amount, Simulation.Hardware.Weapons.TargetType targetType)
    {
        if (amount <= 0)
        {
            return;
        }
        if (healerId != targetId)
        {
            if (this.Targets.IsLocalTarget(Simulation.Hardware.Weapons.TargetType.Player, targetId))
            {
                if (targetType == Simulation.Hardware.Weapons.TargetType.Player)
                {
                    if (this.WeaponEvents.GetFraction(Simulation.Hardware.Weapons.TargetType.Player, targetId) >= 1f)
                    {
                        // Indexing healerData assumes RegisterHealer already recorded this healer;
                        // otherwise the dictionary throws KeyNotFoundException.
                        if (!this.healerData[healerId].assistBonusGiven)
                        {
                            this.healerData[healerId].assistBonusGiven = true;
                            this.NetworkEvents.DispatchCommandOne(RCNetwork.Events.NetworkEvent.HeallingAssistBonusRequest, new ByteValueMessage(healerId));
                        }
                    }
                }
            }
        }
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TargetLockTracker targets;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private INetworkCommandDispatcher networkEvents;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private HealthTracker weaponEvents;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.Command.ICommandFactory commandFactory;

    /// <summary>
    /// One record per non-local healer ID, kept between events so assistBonusGiven persists across
    /// heals.
    /// </summary>
    private Dictionary<int, HealerRuntimeData> healerData = new Dictionary<int, HealerRuntimeData>();
}

/// <summary>
/// Holds an unsigned ID together with the payload it identifies; both fields stay writable after
/// construction.
/// </summary>
internal sealed class IdentifiedPayload
{
    public IdentifiedPayload(uint id, ItemPayload payload)
    {
        this.Id = id;
        this.Payload = payload;
    }

    public uint Id;

    public ItemPayload Payload;
}
