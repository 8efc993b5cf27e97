/*
 * Spawns AI bots when the player target node arrives and respawns them after damage events. Adding
 * the PlayerTargetNode sends a player-list request. Its answer runs a SpawnAiMachineCommand for
 * every profile except the logged-in user, applies each bot's first item and then dispatches the
 * shop observable. A damage event whose id matches a tracked agent queues a RespawnRequest three
 * seconds ahead on a clock that PhysicsTick advances by dt. Each tick then executes the
 * WeaponHitCommand at a free spawn point for every due request. OnDependenciesInjected must run
 * before ticking, because it builds that command and subscribes the handler that
 * OnFrameworkDestroyed removes.
 */
using System.Collections.Generic;
using Simulation.SinglePlayer;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class PlayerSpawnEngine : Svelto.ECS.Internal.INodesEngine, Svelto.Ticker.Legacy.IPhysicallyTickable, Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ECS.Internal.INodeEngine
{
    /// <summary>
    /// The observable is dispatched once per player-list answer, after every profile in it has been
    /// handled.
    /// </summary>
    public PlayerSpawnEngine(ShopObservable2 buildables)
    {
        _buildables = buildables;
    }

    void Svelto.IoC.IInitialize.OnDependenciesInjected()
    {
        // Built once and reused: each due respawn injects fresh PositionSyncData into this same
        // instance and executes it.
        _createsMechEngine = CommandFactory.Build<WeaponHitCommand>();

        // Damage events reach onPlayerStatusChange through this subscription; the matching removal
        // on framework destruction detaches the handler again.
        PlayerEvents.AddTargetDamaged(onPlayerStatusChange);
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        PlayerEvents.RemoveTargetDamaged(onPlayerStatusChange);
    }

    /// <summary>
    /// Requests are only appended by onBotDied, with the current clock plus a fixed delay, so the
    /// list is ordered by due time and the scan can stop at the first one not yet due. Example: a
    /// bot hit at _currentTime 10 is due at 13, and with dt 0.02 it spawns on the first tick where
    /// the sum reaches 13.
    /// </summary>
    public void PhysicsTick(float dt)
    {
        _currentTime += dt;

        var pendingBotsToCreateLinkedListNode = _pendingBotsToCreate.First;

        bool keepLooking = true;
        while (keepLooking && pendingBotsToCreateLinkedListNode != null)
        {
            // Read before Remove, because LinkedList.Remove detaches the node and clears its
            // links.
            var next = pendingBotsToCreateLinkedListNode.Next;
            if (_currentTime >= pendingBotsToCreateLinkedListNode.Value.TimeLeft())
            {
                // The spawn point is chosen when the respawn fires, so occupancy reflects
                // positions at that moment rather than at the time of death.
                var spawningPoint = findEmptySpawnPoint(pendingBotsToCreateLinkedListNode.Value.TeamId());

                var playerCreationInfo = new PositionSyncData(
                    spawningPoint.transform.position, spawningPoint.transform.rotation,
                    pendingBotsToCreateLinkedListNode.Value.PlayerId());

                _createsMechEngine.Inject(playerCreationInfo);
                _createsMechEngine.Execute();

                _pendingBotsToCreate.Remove(pendingBotsToCreateLinkedListNode);
            }
            else
            {
                // The first request that is not yet due ends this tick's scan, since every later
                // entry is due no earlier.
                keepLooking = false;
                continue;
            }

            pendingBotsToCreateLinkedListNode = next;
        }
    }

    /// <summary>
    /// Only these three node types are delivered to Add and Remove.
    /// </summary>
    System.Type[] Svelto.ECS.Internal.INodesEngine.AcceptedNodes()
    {
        return new[] { typeof(PlayerNode13), typeof(AIAgentDataComponentsNode), typeof(PlayerTargetNode) };
    }

    /// <summary>
    /// _lastHorizontalRadius is a running maximum over added agents, and other node types
    /// contribute 0, which never lowers it. Example: agents with radius 1.5 and then 2 leave it at
    /// 2, and a later path node keeps it at 2.
    /// </summary>
    public void Add(INode obj)
    {
        float horizontalRadius = 0f;
        if (obj is PlayerTargetNode)
        {
            // Cached for the spawn-point occupancy checks and the same-team flag given to each
            // bot; adding it starts the player-list request for this player's id.
            _cachedPlayerTarget = obj as PlayerTargetNode;

            _addBehaviorTree(_cachedPlayerTarget.playerTargetGameObjectComponent.playerId);
        }
        else if (obj is PlayerNode13)
        {
            var path = obj as PlayerNode13;
            _paths.Add(path);
        }
        else if (obj is AIAgentDataComponentsNode)
        {
            var agent =  obj as AIAgentDataComponentsNode;
            horizontalRadius = agent.aiMovementData.horizontalRadius;
            _agents.Add(agent);
        }

        _lastHorizontalRadius = System.Math.Max(horizontalRadius, _lastHorizontalRadius);
    }

    public void Remove(INode obj)
    {
        if (obj is PlayerTargetNode)
        {
            // Without a cached target, later spawn-point checks consider agents only.
            _cachedPlayerTarget = null;
        }
        else if (obj is PlayerNode13)
        {
            var path = obj as PlayerNode13;
            _paths.UnorderedRemove(path);
        }
        else if (obj is AIAgentDataComponentsNode)
        {
            var agent = obj as AIAgentDataComponentsNode;
            _agents.UnorderedRemove(agent);
        }
    }

    /// <summary>
    /// Team 0 maps to Team0Start and any other value to Team1Start. If the first random point is
    /// occupied, it keeps drawing random points until one is empty or the first point's instance
    /// comes up again; in that last case the first point is returned with no further check.
    /// Example: A occupied, B occupied, C empty returns C; A occupied, B occupied, then A again
    /// returns A.
    /// </summary>
    SpawningPoint findEmptySpawnPoint(int team)
    {
        SpawnPoints.SpawnPointsType spType;
        if (team == 0)
            spType = SpawnPoints.SpawnPointsType.Team0Start;
        else
            spType = SpawnPoints.SpawnPointsType.Team1Start;

        SpawningPoint sp = SpawnPointSource.GetRandomSpawnPoint(spType);

        if (checkSpawningPointIsEmpty(sp))
            return sp;

        var spOrigInstance = sp;
        sp = SpawnPointSource.GetRandomSpawnPoint(spType);

        bool found = false;
        while (found == false && sp.GetInstanceID() != spOrigInstance.GetInstanceID())
        {
            if (checkSpawningPointIsEmpty(sp))
                found = true;
            else
                sp = SpawnPointSource.GetRandomSpawnPoint(spType);
        }

        return sp;
    }

    bool checkSpawningPointIsEmpty(SpawningPoint sp)
    {
        var spPosition = sp.transform.position;
        // The threshold is compared with squared distances, so the effective radius is about 7.07
        // units: an agent 7 units away (49) blocks the point, while one 8 units away (64) does
        // not.
        const float minDist = 50f;

        for (int i = 0; i < _agents.Count; i++)
        {
            var agentPosition = _agents[i].aiMovementData.position;
            if (Vector3.SqrMagnitude(agentPosition - spPosition) < minDist)
            {
                return false;
            }
        }

        // With no player target cached, only the agents are checked.
        if (_cachedPlayerTarget == null)
            return true;

        var playerPosition = _cachedPlayerTarget.playerTargetGameObjectComponent.rigidBody.worldCenterOfMass;

        // The >= applies the same threshold as the agent loop: a squared distance below 50 means
        // the point is occupied.
        return Vector3.SqrMagnitude(playerPosition - spPosition) >= minDist;
    }

    void _addBehaviorTree(int playerId)
    {
        // _currentId starts at the player target's id and is incremented before each bot. With
        // target id 5 the bots get 6, 7 and so on, and a later call restarts from the new target's
        // id.
        _currentId = playerId;

        ((IServiceRequestFactory)RequestFactory)
            .Create<PlayerListRequest>()
            .SetAnswer(new ServiceAnswer<ReadOnlyDictionary<string, PlayerRecord>>(
                (profiles) =>
                {
                    foreach (var keyValuePair in profiles)
                    {
                        var profile = keyValuePair.Value;
                        // The logged-in user's own profile is skipped; every other profile gets a
                        // bot.
                        if (profile.Name != Authentication.User.Instance().Username)
                        {
                            // An Amount of 0 selects team 0 starts and any other value selects
                            // team 1; the same Amount is passed on as the bot's team id.
                            SpawnPoints.SpawnPointsType team = profile.Amount == 0
                                ? SpawnPoints.SpawnPointsType.Team0Start
                                : SpawnPoints.SpawnPointsType.Team1Start;

                            const int barrelIndex = 0;
                            SpawningPoint spawningPoint = SpawnPointSource.GetRandomSpawnPoint(team);

                            var machineData = Units.GetMachine(profile.Name);

                            // Barrel index 0 picks the first Hits entry, and that rigidbody's
                            // world center of mass becomes the message's target position.
                            var toPosition = machineData.Hits[barrelIndex].cachedBody.worldCenterOfMass;

                            ++_currentId;
                            var botCreationData = new PlayerSpawnMessage(_currentId, profile.Amount,
                                spawningPoint.transform.position, spawningPoint.transform.rotation,
                                profile.Name, barrelIndex, toPosition);

                            var createsTankAgentGroup = CommandFactory.Build<SpawnAiMachineCommand>();
                            // The path is looked up by matching path player ids against the team
                            // id and can be null. The final flag is true when the bot's team
                            // equals the player target's team.
                            createsTankAgentGroup.Setup(botCreationData.playerId,
                                botCreationData.teamId,
                                profile.Name, machineData, chooseRandomTargetPath(botCreationData.teamId),
                                25f, 90f, profile.Amount == _cachedPlayerTarget.playerTargetGameObjectComponent.teamId, spawningPoint);
                            createsTankAgentGroup.Execute();

                            var firstItemDescriptorKey = machineData.OrderSimulation.GetFirstItemDescriptorKey();
                            // A key of 0 means there is no first item: the bot stays spawned and
                            // only a warning is logged.
                            if (firstItemDescriptorKey != 0)
                            {
                                var itemDescriptor = Items.GetItemDescriptor(firstItemDescriptorKey);

                                var builds = CommandFactory.Build<ApplyTargetCommand>();
                                var weaponCreationData = new ItemSlotData();
                                weaponCreationData.SetItem(machineData.ShotIndex, itemDescriptor);
                                builds.Inject(weaponCreationData);
                                builds.Execute();
                            }
                            else
                            {
                                Utility.Console.LogWarning("KIT HAS BEEN EQUIPPED WITH ZERO BARRELS: " + profile.Name);
                            }
                        }
                    }

                    // Dispatched once per answer after all profiles are processed, even when no
                    // bot was spawned.
                    _buildables.Dispatch();
                }
            ))
            .Execute();
    }

    /// <summary>
    /// Returns a uniformly random node from the first path whose player id equals idTarget, or null
    /// when none matches. A new Random is seeded from the current millisecond (0 to 999), so calls
    /// within the same millisecond pick the same index. The node array must be non-empty, because
    /// Next(0, 0) returns 0 and indexing an empty array throws.
    /// </summary>
    Simulation.SinglePlayer.PathNode chooseRandomTargetPath(int idTarget)
    {
        for (int i = 0; i < _paths.Count; i++)
        {
            var pathDataComponentsNode = _paths[i];
            if (idTarget == pathDataComponentsNode.aiPathData.GetPlayerId())
            {
                Simulation.SinglePlayer.PathNode[] startingPoints = pathDataComponentsNode.aiPathData.GetPathNodes();

                System.Random randomGen = new System.Random(System.DateTime.UtcNow.Millisecond);

                int randomIndex = randomGen.Next(0, startingPoints.Length);
                Simulation.SinglePlayer.PathNode pathToFollow = startingPoints[randomIndex];

                return pathToFollow;
            }
        }

        return null;
    }

    /// <summary>
    /// Only the first agent with the damaged id is queued and team is ignored; ids with no tracked
    /// agent are dropped.
    /// </summary>
    void onPlayerStatusChange(int id, int team)
    {
        for (int i = 0; i < _agents.Count; i++)
        {
            if (_agents[i].aiBotIdData.playerId == id)
            {
                onBotDied(_agents[i].aiBotIdData);
                return;
            }
        }
    }

    void onBotDied(Simulation.SinglePlayer.IAIBotIdDataComponent aiBotIdDataComponent)
    {
        // Measured on the tick clock: an event at _currentTime 12.4 gives a due time of 15.4,
        // which PhysicsTick then checks.
        const float respawnTime = 3f;
        var pendingBotCreation = new RespawnRequest(aiBotIdDataComponent.playerId, aiBotIdDataComponent.teamId, _currentTime + respawnTime);
        _pendingBotsToCreate.AddLast(pendingBotCreation);
    }

    /// <summary>
    /// Each injected dependency has a public setter and a private getter, so other code can supply
    /// it but not read it.
    /// </summary>
    [Svelto.IoC.Inject]
    public ServiceRelationRegistry RequestFactory
    {
        private get
        {
            return _requestFactory;
        }

        set
        {
            _requestFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    public Svelto.Command.ICommandFactory CommandFactory
    {
        private get
        {
            return _commandFactory;
        }

        set
        {
            _commandFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    public SpawnPointProvider SpawnPointSource
    {
        private get
        {
            return _spawnPointSource;
        }

        set
        {
            _spawnPointSource = value;
        }
    }

    [Svelto.IoC.Inject]
    public MachineLoader Units
    {
        private get
        {
            return _units;
        }

        set
        {
            _units = value;
        }
    }

    [Svelto.IoC.Inject]
    public HitRegistrar PlayerEvents
    {
        private get
        {
            return _playerEvents;
        }

        set
        {
            _playerEvents = value;
        }
    }

    [Svelto.IoC.Inject]
    public CubeCatalog Items
    {
        private get
        {
            return _items;
        }

        set
        {
            _items = value;
        }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    ServiceRelationRegistry _requestFactory;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Svelto.Command.ICommandFactory _commandFactory;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    SpawnPointProvider _spawnPointSource;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    MachineLoader _units;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    HitRegistrar _playerEvents;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    CubeCatalog _items;

    readonly FasterList<AIAgentDataComponentsNode> _agents = new FasterList<AIAgentDataComponentsNode>();
    readonly FasterList<PlayerNode13> _paths = new FasterList<PlayerNode13>();

    /// <summary>
    /// Ordered by due time, because entries are only appended with the current clock plus a fixed
    /// delay.
    /// </summary>
    readonly LinkedList<RespawnRequest> _pendingBotsToCreate = new LinkedList<RespawnRequest>();

    PlayerTargetNode _cachedPlayerTarget;

    int _currentId;
    /// <summary>
    /// Sum of every dt passed to PhysicsTick; all respawn due times are on this clock.
    /// </summary>
    float _currentTime = 0.0f;

    WeaponHitCommand _createsMechEngine;
    ShopObservable2 _buildables;

    float _lastHorizontalRadius = 0.0f;

    /// <summary>
    /// Immutable after construction; TimeLeft returns the absolute due time on the engine's tick
    /// clock, not a remaining duration.
    /// </summary>
    sealed class RespawnRequest
    {
        public RespawnRequest(int playerId, int teamId, float timeLeft)
        {
            SetPlayerId(playerId);
            SetTeamId(teamId);
            SetTimeLeft(timeLeft);
        }

        public int PlayerId()
        {
            return _playerId;
        }

        void SetPlayerId(int value)
        {
            _playerId = value;
        }

        public int TeamId()
        {
            return _teamId;
        }

        void SetTeamId(int value)
        {
            _teamId = value;
        }

        public float TimeLeft()
        {
            return _timeLeft;
        }

        void SetTimeLeft(float value)
        {
            _timeLeft = value;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int _playerId;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int _teamId;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        float _timeLeft;
    }
}
