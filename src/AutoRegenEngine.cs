/*
 * Heals AI-controlled players over time, driven by a per-frame tick. The engine keeps agent nodes
 * in a list and their heal data in a dictionary keyed by player id. It also keeps one player
 * target node, whose player id is the one player every event handler skips. Respawn, hit and
 * target-registration events only stamp times and rates into the heal data. Tick reads those
 * values each frame, picks either a respawn heal or a delayed regen, and turns the amount into a
 * segment report that a reused heal command applies. Handlers are attached once dependencies are
 * injected and detached on framework destruction.
 */
using System;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Simulation.SinglePlayer;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker.Legacy;

internal sealed class AutoRegenEngine : INodesEngine, IWaitForFrameworkDestruction, ITickable, IInitialize

{

    [Inject]
    public HitRegistrar PlayerEvents { private get; set; }

    [Inject]
    public TargetDamageTracker Healer { private get; set; }

    [Inject]
    public HealthTracker PlayerStatus { private get; set; }

    [Inject]
    public ICommandFactory CommandFactory { private get; set; }

    [Inject]
    public IServiceRequestFactory RequestFactory { private get; set; }

    [Inject]
    public PlayerEventHub RespawnEvents { private get; set; }

    public void Tick(float dt)
    {
        // Engine clock in the same units as dt. Every time stored in heal data is on this clock.
        _elapsedTime += dt;

        for (int i = _agents.Count - 1; i >= 0; i--)
        {
            AIAgentDataComponentsNode agent = _agents[i];

            IAutoRegenHealDataComponent healData = agent.autoRegenHealDataComponent;

            // The respawn phase takes priority. While fewer than _respawnHealWindow units have
            // passed since the last respawn stamp, the agent heals on the respawn curve and the
            // delayed regen branch is not checked.
            if (_elapsedTime - healData.respawnTime < _respawnHealWindow)
            {
                if (!PlayerStatus.IsFull(TargetType.Player, agent.aiBotIdData.playerId))
                {
                    HealAfterRespawn(agent, dt);
                }
            }

            else if (healData.startAutoHealTime <= _elapsedTime)
            {
                if (PlayerStatus.IsFull(TargetType.Player, agent.aiBotIdData.playerId))
                {
                    // Parking the start time at float.MaxValue stops regen until OnDamaged sets a
                    // new start time.
                    healData.startAutoHealTime = float.MaxValue;
                }

                else
                {
                    // The per-frame amount is rounded up, so a small rate still heals at least 1
                    // point; for example, rate 120 and dt 0.016 give 1.92, so 2. It is then
                    // clamped to the missing health and capped at 100000 below.
                    int num = (int)Math.Ceiling((double)(healData.autoHealRate * dt));

                    num = Math.Min(num, (int)PlayerStatus.GetMissing(TargetType.Player, agent.aiBotIdData.playerId));

                    _segments.Clear();

                    int machineId = agent.aiBotIdData.machineId;

                    TargetDamageTracker healer = Healer;

                    int targetMachineId = machineId;

                    int amount;

                    if (num > 100000)
                    {
                        amount = 100000;
                    }

                    else
                    {
                        amount = num;
                    }

                    // Fills _segments with what the damage tracker reports for this machine and
                    // amount. An empty report means nothing is applied.
                    healer.BuildTargetReport(targetMachineId, amount, ref _segments);

                    if (_segments.Count > 0)
                    {
                        // The payload and command are the single instances built at injection,
                        // filled again for each agent that heals.
                        _healPayload.Assign(machineId, _segments, TargetType.Player, TargetType.Player);

                        _healCommand.Inject(_healPayload);

                        _healCommand.Execute();
                    }
                }
            }
        }
    }

    void IInitialize.OnDependenciesInjected()
    {
        // These subscriptions pair with the removals in OnFrameworkDestroyed, so the two lists
        // must be kept in step.
        RespawnEvents.AddCompleted(OnRespawned);

        PlayerEvents.AddHitConfirmed(OnDamaged);

        PlayerEvents.AddTargetRegistered(OnTargetRegistered);

        _healCommand = CommandFactory.Build<HealSelfCommand>();

        _healPayload = new TargetPayload();

        HealthSettingsRequest settingsRequest = RequestFactory.Create<HealthSettingsRequest>();

        // The answer callback stores the settings that OnDamaged reads for the wait time and the
        // full-heal time.
        settingsRequest.SetAnswer(new ServiceAnswer<AutoRegenHealthSettingsData>((a) => { _settings = a; }));

        settingsRequest.Execute();

        IPlayerStatsRequest2 statsRequest = RequestFactory.Create<IPlayerStatsRequest2>();

        // The respawn window and duration both come from the same stats entry. Until this answer
        // arrives, both stay 0.
        statsRequest.SetAnswer(new ServiceAnswer<PlayerStats>((a) => { _respawnHealWindow = a.GetSetting(3).Scale; _respawnHealDuration = a.GetSetting(3).Offset; }));

        statsRequest.Execute();
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        RespawnEvents.RemoveCompleted(OnRespawned);

        PlayerEvents.RemoveHitConfirmed(OnDamaged);

        PlayerEvents.RemoveTargetRegistered(OnTargetRegistered);
    }

    Type[] INodesEngine.AcceptedNodes()
    {
        return new Type[] { typeof(AIAgentDataComponentsNode), typeof(PlayerTargetNode) };
    }

    public void Add(INode node)
    {
        if (node is AIAgentDataComponentsNode)
        {
            AIAgentDataComponentsNode agent = node as AIAgentDataComponentsNode;

            _agents.Add(agent);

            // Dictionary.Add throws if two agent nodes share a player id. The handlers look heal
            // data up by player id, so ids must be unique.
            _healData.Add(agent.aiBotIdData.playerId, agent.autoRegenHealDataComponent);
        }

        else if (node is PlayerTargetNode)
        {
            // Only one player target node is kept; a later one replaces the earlier one.
            _playerTargetNode = node as PlayerTargetNode;
        }
    }

    public void Remove(INode node)
    {
        if (node is AIAgentDataComponentsNode)
        {
            AIAgentDataComponentsNode agent = node as AIAgentDataComponentsNode;

            // UnorderedRemove can change the order of the remaining agents.
            _agents.UnorderedRemove(agent);

            _healData.Remove(agent.aiBotIdData.playerId);
        }

        else if (node is PlayerTargetNode)
        {
            _playerTargetNode = null;
        }
    }

    /// <summary>
    /// Spreads the health missing now over _respawnHealDuration. For example, 300 missing and
    /// duration 2 give 150 per unit of time, and dt 0.02 heals ceil(3.0) = 3. Missing health is
    /// read again each frame, so the rate shrinks as health fills. The rounding, clamp, cap and
    /// command flow match the regen branch in Tick.
    /// </summary>
    private void HealAfterRespawn(AIAgentDataComponentsNode agent, float dt)
    {
        float missing = PlayerStatus.GetMissing(TargetType.Player, agent.aiBotIdData.playerId);

        float healRate = missing / _respawnHealDuration;

        int num = (int)Math.Ceiling((double)(healRate * dt));

        num = Math.Min(num, (int)PlayerStatus.GetMissing(TargetType.Player, agent.aiBotIdData.playerId));

        _segments.Clear();

        int machineId = agent.aiBotIdData.machineId;

        TargetDamageTracker healer = Healer;

        int targetMachineId = machineId;

        int amount;

        if (num > 100000)
        {
            amount = 100000;
        }

        else
        {
            amount = num;
        }

        healer.BuildTargetReport(targetMachineId, amount, ref _segments);

        if (_segments.Count > 0)
        {
            _healPayload.Assign(machineId, _segments, TargetType.Player, TargetType.Player);

            _healCommand.Inject(_healPayload);

            _healCommand.Execute();
        }
    }

    private void OnRespawned(LoadRequest request)
    {
        // Reads the player target node's id, so a player target node must be present when respawn
        // events arrive.
        if (request.Id != _playerTargetNode.playerTargetGameObjectComponent.playerId)
        {
            // The indexer throws KeyNotFoundException for an id that has no agent node.
            _healData[request.Id].respawnTime = _elapsedTime;
        }
    }

    private void OnDamaged(TargetingContext context)
    {
        if (context.targetId == _playerTargetNode.playerTargetGameObjectComponent.playerId)
        {
            return;
        }

        IAutoRegenHealDataComponent healData = _healData[context.targetId];

        // Every hit restarts the wait, so regen begins only after secondsToWaitForHeal pass with
        // no further hits.
        healData.startAutoHealTime = _elapsedTime + _settings.secondsToWaitForHeal;

        float missing = PlayerStatus.GetMissing(TargetType.Player, context.targetId);

        // The rate is fixed at hit time, so the health missing then refills in secondsToFullHeal.
        // For example, 400 missing and 8 seconds give 50 per second.
        healData.autoHealRate = missing / _settings.secondsToFullHeal;
    }

    private void OnTargetRegistered(int playerId)
    {
        if (_playerTargetNode.playerTargetGameObjectComponent.playerId == playerId)
        {
            return;
        }

        IAutoRegenHealDataComponent healData = _healData[playerId];

        // Newly registered targets do not regen until their first hit sets a start time.
        healData.startAutoHealTime = float.MaxValue;
    }

    private float _elapsedTime;

    private PlayerTargetNode _playerTargetNode;

    private FasterList<AIAgentDataComponentsNode> _agents = new FasterList<AIAgentDataComponentsNode>();

    private Dictionary<int, IAutoRegenHealDataComponent> _healData = new Dictionary<int, IAutoRegenHealDataComponent>();

    private List<CubeSegment> _segments = new List<CubeSegment>(128);

    private AutoRegenHealthSettingsData _settings;

    private float _respawnHealWindow;

    private float _respawnHealDuration;

    private HealSelfCommand _healCommand;

    private TargetPayload _healPayload;
}
