/*
 * Pairs events with commands: a subclass calls Initialise with a command factory, a local event
 * dispatcher and a network command dispatcher. The three are stored, and then every binding hands
 * an event to one of them with a new command from the factory. Local events go to the event
 * dispatcher. Server messages go to the network command dispatcher, and each call names the
 * payload type that command is given. Which server messages get bound depends on the game mode
 * read once during Initialise, and a shared block that runs in every mode follows.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;

// ReSharper disable once CheckNamespace
abstract class NetworkCommandBinder2
{
    /// <summary>
    /// These three stay null until Initialise runs; both bind methods read them.
    /// </summary>
    ICommandFactory _commandFactory;
    IEventDispatcher _eventDispatcher;
    INetworkCommandDispatcher _networkCommandDispatcher;
    /// <summary>
    /// Nothing is bound at construction, so a subclass must call Initialise before any of these
    /// events are handled.
    /// </summary>
    protected NetworkCommandBinder2() {}

    /// <summary>
    /// The three references are assigned before either bind method runs, because both methods read
    /// them.
    /// </summary>
    protected void Initialise(ICommandFactory commandFactory, IEventDispatcher eventDispatcher, INetworkCommandDispatcher networkCommandDispatcher)
    {
        _commandFactory = commandFactory;
        _eventDispatcher = eventDispatcher;
        _networkCommandDispatcher = networkCommandDispatcher;
        
        // Local bindings are made first, then the server-message bindings.
        BindLocalEvents();
        BindNetworkEvents();
    }

    void BindLocalEvents()
    {
        // OnMachineSpawned gets three separate commands, each a new instance from the factory,
        // handed to the dispatcher in this order.
        _eventDispatcher.Add<RCNetwork.Events.NetworkLocalEvent>(RCNetwork.Events.NetworkLocalEvent.OnMachineSpawned, _commandFactory.Build<MachineSpawnedCommand>());
        _eventDispatcher.Add<RCNetwork.Events.NetworkLocalEvent>(RCNetwork.Events.NetworkLocalEvent.OnMachineSpawned , _commandFactory.Build<MachineSpawnCommand>());
        _eventDispatcher.Add<RCNetwork.Events.NetworkLocalEvent>(RCNetwork.Events.NetworkLocalEvent.OnMachineSpawned , _commandFactory.Build<SpawnPlayerCommand>());

        // These use the NetworkEvent enum rather than NetworkLocalEvent. A disconnect is given two
        // commands, and a connect is given one.
        _eventDispatcher.Add<RCNetwork.Events.NetworkEvent>(RCNetwork.Events.NetworkEvent.OnDisconnectedFromServer , _commandFactory.Build<ConnectionLostCommand>());
        _eventDispatcher.Add<RCNetwork.Events.NetworkEvent>(RCNetwork.Events.NetworkEvent.OnDisconnectedFromServer , _commandFactory.Build<DelegatedCommand>());
        _eventDispatcher.Add<RCNetwork.Events.NetworkEvent>(RCNetwork.Events.NetworkEvent.OnConnectedToServer , _commandFactory.Build<DispatchedCommand2>());
    }
    void BindNetworkEvents() {
        // The mode is read only here, so a later mode change does not rebind anything from this
        // method. A mode with no case below gets only the shared bindings after the switch.
        switch(WorldSwitchController.GetGameMode()) {
            case GameModeType.Normal:
                // In Normal mode TimeToGameStart gets these three request commands plus
                // ActionCommandExecutor from the shared block, making four commands for that one
                // event.
                _networkCommandDispatcher.DispatchNetworkCommand<FloatSerializable>(RCNetwork.Events.NetworkEvent.TimeToGameStart, _commandFactory.Build<RequestTeamBaseCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<FloatSerializable>(RCNetwork.Events.NetworkEvent.TimeToGameStart, _commandFactory.Build<RequestCapturePointsCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<FloatSerializable>(RCNetwork.Events.NetworkEvent.TimeToGameStart, _commandFactory.Build<RequestEqualizerModelCommand>());
                // These pair the server's team base, capture point and equalizer registrations
                // with their spawn commands, each with its own payload type.
                _networkCommandDispatcher.DispatchNetworkCommand<BaseSpawnData>(RCNetwork.Events.NetworkEvent.TeamBase, _commandFactory.Build<SpawnTeamBaseCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<CapturePointData>(RCNetwork.Events.NetworkEvent.RegisterCapturePoints, _commandFactory.Build<SpawnCapturePointsCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<TransformPacket>(RCNetwork.Events.NetworkEvent.RegisterEqualizer, _commandFactory.Build<SpawnEqualizerCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<FlagPairData>(RCNetwork.Events.NetworkEvent.SetShieldStates, _commandFactory.Build<ItemUseCommand>());
                // FreeRespawnPoint is a separate event from the FreeSpawnPoint bound in the shared
                // block. It is bound to the same command in Normal, Pit and TeamDeathmatch.
                _networkCommandDispatcher.DispatchNetworkCommand<PositionSyncData>(RCNetwork.Events.NetworkEvent.FreeRespawnPoint, _commandFactory.Build<WeaponHitCommand>());
                // SetRespawnWaitingTime goes to DispatchDataCommand in Normal, Pit and
                // TeamDeathmatch, but not in SuddenDeath.
                _networkCommandDispatcher.DispatchNetworkCommand<CompactPayload>(RCNetwork.Events.NetworkEvent.SetRespawnWaitingTime, _commandFactory.Build<DispatchDataCommand>());
                // Winning or losing by base destruction uses different commands from a plain
                // GameWon or GameLost here. In TeamDeathmatch both kinds of win share one command,
                // and both kinds of loss share another.
                _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.GameWonBaseDestroyed, _commandFactory.Build<GameWonCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.GameLostBaseDestroyed, _commandFactory.Build<BattleEndCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.GameWon, _commandFactory.Build<VictoryCommand>());
                // DefeatCommand2 handles GameLost in Normal, SuddenDeath and TeamDeathmatch; Pit
                // uses DefeatCommand.
                _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.GameLost, _commandFactory.Build<DefeatCommand2>());
                // These four surrender bindings are the same in Normal and TeamDeathmatch.
                _networkCommandDispatcher.DispatchNetworkCommand<FlagListMessage>(RCNetwork.Events.NetworkEvent.SurrenderVoteStarted, _commandFactory.Build<ApplyPayloadCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<FlagListMessage>(RCNetwork.Events.NetworkEvent.CurrentSurrenderVotes, _commandFactory.Build<ApplyPayloadCommand3>());
                _networkCommandDispatcher.DispatchNetworkCommand<IntFloatRecord>(RCNetwork.Events.NetworkEvent.SurrenderDeclined, _commandFactory.Build<AimTargetCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<PlayerStatsData2>(RCNetwork.Events.NetworkEvent.SetSurrenderTimes, _commandFactory.Build<LaunchCommand>());
                // PlayerThreateningBase and RemoteEnemySpotted are bound the same way in
                // SuddenDeath. RemoteEnemySpotted is also bound in TeamDeathmatch.
                _networkCommandDispatcher.DispatchNetworkCommand<BaseThreatData>(RCNetwork.Events.NetworkEvent.PlayerThreateningBase, _commandFactory.Build<ConditionalCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.RemoteEnemySpotted, _commandFactory.Build<EnemySpottedCommand>());
                // CurrentGameTime goes to ApplyLoadoutCommand in Normal, SuddenDeath and
                // TeamDeathmatch, but Pit binds it to ResetLevelCommand.
                _networkCommandDispatcher.DispatchNetworkCommand<FloatSerializable>(RCNetwork.Events.NetworkEvent.CurrentGameTime, _commandFactory.Build<ApplyLoadoutCommand>());
                // GameModeSettings with a GameModeData payload and PositionCommand is used in
                // Normal, SuddenDeath and Pit. TeamDeathmatch binds the same event with a
                // different payload type.
                _networkCommandDispatcher.DispatchNetworkCommand<GameModeData>(RCNetwork.Events.NetworkEvent.GameModeSettings, _commandFactory.Build<PositionCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<EffectBatch>(RCNetwork.Events.NetworkEvent.DamagedByEnemyShield, _commandFactory.Build<PlayerTargetCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<TileState>(RCNetwork.Events.NetworkEvent.EqualizerNotification, _commandFactory.Build<EqualizerCrystalCommand>());
                // Capture point progress uses CompactRecord, the same payload type as the team
                // base events in the shared block.
                _networkCommandDispatcher.DispatchNetworkCommand<CompactRecord>(RCNetwork.Events.NetworkEvent.CapturePointProgress, _commandFactory.Build<DispatchCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<PlayerCubeSlotData>(RCNetwork.Events.NetworkEvent.CapturePointNotification, _commandFactory.Build<CapturePointCommand>());
                // BuffTeamPlayers is bound this way in Normal and TeamDeathmatch only.
                _networkCommandDispatcher.DispatchNetworkCommand<SerializedState>(RCNetwork.Events.NetworkEvent.BuffTeamPlayers, _commandFactory.Build<DispatchCommand2>());
                break;
            // Every SuddenDeath binding also appears in Normal, except GameWon, which goes to
            // WinGameCommand instead of VictoryCommand.
            case GameModeType.SuddenDeath:
                _networkCommandDispatcher.DispatchNetworkCommand<BaseThreatData>(RCNetwork.Events.NetworkEvent.PlayerThreateningBase, _commandFactory.Build<ConditionalCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.RemoteEnemySpotted, _commandFactory.Build<EnemySpottedCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.GameWon, _commandFactory.Build<WinGameCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.GameLost, _commandFactory.Build<DefeatCommand2>());
                _networkCommandDispatcher.DispatchNetworkCommand<FloatSerializable>(RCNetwork.Events.NetworkEvent.CurrentGameTime, _commandFactory.Build<ApplyLoadoutCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<GameModeData>(RCNetwork.Events.NetworkEvent.GameModeSettings, _commandFactory.Build<PositionCommand>());
                break;
            // Pit is the only mode that binds PitLeaderBoardUpdate and PitModeState, and it uses
            // its own win and loss commands.
            case GameModeType.Pit:
                
                // In Pit, game time updates go to ResetLevelCommand instead of the loadout command
                // the other modes use.
                _networkCommandDispatcher.DispatchNetworkCommand<FloatSerializable>(RCNetwork.Events.NetworkEvent.CurrentGameTime, _commandFactory.Build<ResetLevelCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<PositionSyncData>(RCNetwork.Events.NetworkEvent.FreeRespawnPoint, _commandFactory.Build<WeaponHitCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<CustomGameSettings2>(RCNetwork.Events.NetworkEvent.PitLeaderBoardUpdate, _commandFactory.Build<ProcessHitCommand>());
                // Pit uses VictoryCommand2 and DefeatCommand here, unlike the other modes.
                _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.GameWon, _commandFactory.Build<VictoryCommand2>());
                _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.GameLost, _commandFactory.Build<DefeatCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<CompactPayload>(RCNetwork.Events.NetworkEvent.SetRespawnWaitingTime, _commandFactory.Build<DispatchDataCommand>());
                // PitModeState carries a ValueMapState payload.
                _networkCommandDispatcher.DispatchNetworkCommand<ValueMapState>(RCNetwork.Events.NetworkEvent.PitModeState, _commandFactory.Build<PlaceCubeCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<GameModeData>(RCNetwork.Events.NetworkEvent.GameModeSettings, _commandFactory.Build<PositionCommand>());
                break;
            // TeamDeathmatch has no team base or capture point spawning; it adds its own
            // TeamDeathMatchState binding.
            case GameModeType.TeamDeathmatch:
                _networkCommandDispatcher.DispatchNetworkCommand<PositionSyncData>(RCNetwork.Events.NetworkEvent.FreeRespawnPoint, _commandFactory.Build<WeaponHitCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<CompactPayload>(RCNetwork.Events.NetworkEvent.SetRespawnWaitingTime, _commandFactory.Build<DispatchDataCommand>());
                
                // Base-destroyed wins and losses reach the same commands as plain GameWon and
                // GameLost in this mode.
                _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.GameWonBaseDestroyed, _commandFactory.Build<VictoryCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.GameLostBaseDestroyed, _commandFactory.Build<DefeatCommand2>());
                _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.GameWon, _commandFactory.Build<VictoryCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.GameLost, _commandFactory.Build<DefeatCommand2>());
                
                _networkCommandDispatcher.DispatchNetworkCommand<FlagListMessage>(RCNetwork.Events.NetworkEvent.SurrenderVoteStarted, _commandFactory.Build<ApplyPayloadCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<FlagListMessage>(RCNetwork.Events.NetworkEvent.CurrentSurrenderVotes, _commandFactory.Build<ApplyPayloadCommand3>());
                _networkCommandDispatcher.DispatchNetworkCommand<IntFloatRecord>(RCNetwork.Events.NetworkEvent.SurrenderDeclined, _commandFactory.Build<AimTargetCommand>());
                _networkCommandDispatcher.DispatchNetworkCommand<PlayerStatsData2>(RCNetwork.Events.NetworkEvent.SetSurrenderTimes, _commandFactory.Build<LaunchCommand>());

                _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.RemoteEnemySpotted, _commandFactory.Build<EnemySpottedCommand>());

                _networkCommandDispatcher.DispatchNetworkCommand<FloatSerializable>(RCNetwork.Events.NetworkEvent.CurrentGameTime, _commandFactory.Build<ApplyLoadoutCommand>());

                // TeamDeathMatchState is bound only in this mode.
                _networkCommandDispatcher.DispatchNetworkCommand<TeamDeathMatchStateData>(RCNetwork.Events.NetworkEvent.TeamDeathMatchState, _commandFactory.Build<TeamDeathMatchStateCommand>());
                // Here GameModeSettings is read as a ShotStateSerializer and goes to
                // PromotionRewardCommand, not GameModeData and PositionCommand as in the other
                // three modes.
                _networkCommandDispatcher.DispatchNetworkCommand<ShotStateSerializer>(RCNetwork.Events.NetworkEvent.GameModeSettings, _commandFactory.Build<PromotionRewardCommand>());

                _networkCommandDispatcher.DispatchNetworkCommand<SerializedState>(RCNetwork.Events.NetworkEvent.BuffTeamPlayers, _commandFactory.Build<DispatchCommand2>());
                break;
        }
        
        // Everything from here on runs after the switch for every mode, including any mode without
        // a case. Final score, stats and bonus messages are bound first.
        _networkCommandDispatcher.DispatchNetworkCommand<SlotCountRecord>(RCNetwork.Events.NetworkEvent.SetFinalGameScore, _commandFactory.Build<UpdateScoreStatCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<InGameStatRecord>(RCNetwork.Events.NetworkEvent.UpdateGameStats, _commandFactory.Build<SetStatCommand>());
        // BonusesFlushDone and SendBonus take the MessageBase payload type.
        _networkCommandDispatcher.DispatchNetworkCommand<MessageBase>(RCNetwork.Events.NetworkEvent.BonusesFlushDone, _commandFactory.Build<ServiceCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<MessageBase>(RCNetwork.Events.NetworkEvent.SendBonus, _commandFactory.Build<SimpleCommand>());
        // InitialiseGameStats carries a StatGroupsSnapshot for the stats commands bound just
        // above.
        _networkCommandDispatcher.DispatchNetworkCommand<StatGroupsSnapshot>(RCNetwork.Events.NetworkEvent.InitialiseGameStats, _commandFactory.Build<InitialiseGameStatsCommand>());
        // This is the only server binding whose command is handed the local event dispatcher
        // through SetEventDispatcher. The value that call returns is what gets bound.
        _networkCommandDispatcher.DispatchNetworkCommand<PositionSyncData>(RCNetwork.Events.NetworkEvent.FreeSpawnPoint, _commandFactory.Build<SpawnMachineCommand2>().SetEventDispatcher(_eventDispatcher));

        // Registration of new and existing machines and client unregistration use three different
        // payload types.
        _networkCommandDispatcher.DispatchNetworkCommand<PlayerSpawnMessage>(RCNetwork.Events.NetworkEvent.RegisterNewMachine, _commandFactory.Build<ProcessNodeCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<PlayerSyncData>(RCNetwork.Events.NetworkEvent.RegisterExistingMachine, _commandFactory.Build<DispatchCommandAdapter>());
        _networkCommandDispatcher.DispatchNetworkCommand<IntValueSerializer>(RCNetwork.Events.NetworkEvent.ClientUnregistered, _commandFactory.Build<ClearWeaponCommand>());

        // MachineDestroyedConfirmed and ConfirmedKill both carry a StatusPayload but go to
        // different commands.
        _networkCommandDispatcher.DispatchNetworkCommand<StatusPayload>(RCNetwork.Events.NetworkEvent.MachineDestroyedConfirmed, _commandFactory.Build<ScoreUpdateCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<EntityStateSerializer>(RCNetwork.Events.NetworkEvent.OnServerReceivedInputChange, _commandFactory.Build<ApplyDependencyCommand>());
        // Cube destruction, weapon effects and missed shots each get their own payload type.
        // MultipleFireMisses carries a WeaponSnapshot rather than a single ShotData.
        _networkCommandDispatcher.DispatchNetworkCommand<WeaponCubeData>(RCNetwork.Events.NetworkEvent.DestroyCube, _commandFactory.Build<DestroyCubeCommand2>());
        _networkCommandDispatcher.DispatchNetworkCommand<PlayerStateSerializable>(RCNetwork.Events.NetworkEvent.FireWeaponEffect, _commandFactory.Build<SpawnEnemyCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<ShotData>(RCNetwork.Events.NetworkEvent.FireMiss, _commandFactory.Build<FireWeaponCommand2>());
        _networkCommandDispatcher.DispatchNetworkCommand<WeaponSnapshot>(RCNetwork.Events.NetworkEvent.MultipleFireMisses, _commandFactory.Build<FireWeaponCommand3>());
        // TimeToGameStart is bound in every mode here. In Normal mode it also has the three
        // request commands added earlier.
        _networkCommandDispatcher.DispatchNetworkCommand<FloatSerializable>(RCNetwork.Events.NetworkEvent.TimeToGameStart, _commandFactory.Build<ActionCommandExecutor>());
        // EndGame is bound to BattleStartCommand with a ByteValueSerializer payload.
        _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.EndGame, _commandFactory.Build<BattleStartCommand>());
        // The seven team base events below all carry a CompactRecord, and each goes to its own
        // command.
        _networkCommandDispatcher.DispatchNetworkCommand<CompactRecord>(RCNetwork.Events.NetworkEvent.TeamBaseState, _commandFactory.Build<ForwardPairCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<CompactRecord>(RCNetwork.Events.NetworkEvent.TeamBaseCaptureStart, _commandFactory.Build<DependentCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<CompactRecord>(RCNetwork.Events.NetworkEvent.TeamBaseCaptureReset, _commandFactory.Build<PayloadCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<CompactRecord>(RCNetwork.Events.NetworkEvent.TeamBaseCaptureStop, _commandFactory.Build<ApplyPayloadCommand2>());
        _networkCommandDispatcher.DispatchNetworkCommand<CompactRecord>(RCNetwork.Events.NetworkEvent.TeamBaseSectionComplete, _commandFactory.Build<ProcessPayloadCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<CompactRecord>(RCNetwork.Events.NetworkEvent.TeamBaseFinalSectionComplete, _commandFactory.Build<DespawnCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<CompactRecord>(RCNetwork.Events.NetworkEvent.TeamBaseInitialise, _commandFactory.Build<SpawnCommand>());
        // GetClientPings and SetClientPing share the ChannelMessage payload type.
        _networkCommandDispatcher.DispatchNetworkCommand<ChannelMessage>(RCNetwork.Events.NetworkEvent.GetClientPings, _commandFactory.Build<SetClientPingCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<ChannelMessage>(RCNetwork.Events.NetworkEvent.SetClientPing, _commandFactory.Build<ApplyElapsedTimeCommand>());
        
        // Client exit, player warnings, alignment rectifier start and map pings follow.
        _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.OnClientExitWorld, _commandFactory.Build<CheckTargetCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<ErrorPacket>(RCNetwork.Events.NetworkEvent.WarnPlayer, _commandFactory.Build<DisconnectByServerCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.AlignmentRectifierStarted, _commandFactory.Build<DispatchedCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<PingMessage>(RCNetwork.Events.NetworkEvent.MapPingEvent, _commandFactory.Build<ApplyDamageCommand>());
        
        // HealSelfResponse and HealAllyResponse use different payload types and commands.
        _networkCommandDispatcher.DispatchNetworkCommand<TargetPayload>(RCNetwork.Events.NetworkEvent.HealSelfResponse, _commandFactory.Build<CubeCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<StatusPayload>(RCNetwork.Events.NetworkEvent.ConfirmedKill, _commandFactory.Build<DispatchRequestCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<ItemSnapshot>(RCNetwork.Events.NetworkEvent.LockOnNotificationBroadcast, _commandFactory.Build<FireWeaponCommand4>());
        
        // Shield spawning takes a TransformPacket2 payload, unlike equalizer registration in
        // Normal mode, which uses TransformPacket.
        _networkCommandDispatcher.DispatchNetworkCommand<TransformPacket2>(RCNetwork.Events.NetworkEvent.SpawnShield, _commandFactory.Build<SpawnShieldCommand>());
        
        // MakeInvisible and MakeVisible share the CountData payload but go to different commands.
        _networkCommandDispatcher.DispatchNetworkCommand<CountData>(RCNetwork.Events.NetworkEvent.MakeInvisible, _commandFactory.Build<PlayerTargetCommand2>());
        _networkCommandDispatcher.DispatchNetworkCommand<CountData>(RCNetwork.Events.NetworkEvent.MakeVisible, _commandFactory.Build<DamageTargetCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<SerializedCameraState>(RCNetwork.Events.NetworkEvent.ActivateTeleportEffect, _commandFactory.Build<PlayerBlinkedCommand>());
        // The EMP locator and the EMP machine effect are separate events with different payloads.
        _networkCommandDispatcher.DispatchNetworkCommand<SpawnPointData>(RCNetwork.Events.NetworkEvent.SpawnEmpLocator, _commandFactory.Build<SpawnEmpLocatorCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<SyncState>(RCNetwork.Events.NetworkEvent.SpawnEmpMachineEffect, _commandFactory.Build<SpawnEmpEffectCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<TransformSnapshot>(RCNetwork.Events.NetworkEvent.Taunt, _commandFactory.Build<DispatchEventCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<ItemSlotData>(RCNetwork.Events.NetworkEvent.BroadcastWeaponSelect, _commandFactory.Build<ApplyTargetCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<WeaponShotData>(RCNetwork.Events.NetworkEvent.HealAllyResponse, _commandFactory.Build<NanoBeamFireCommand>());
        _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.EnergyModuleActivated, _commandFactory.Build<ValueDispatchCommand>());
        // Loading progress is broadcast as a PlayerScoreData payload.
        _networkCommandDispatcher.DispatchNetworkCommand<PlayerScoreData>(RCNetwork.Events.NetworkEvent.BroadcastLoadingProgress, _commandFactory.Build<LoadingProgressCommand>());
        
        // GameAborted carries only MessageBase and goes to LeaveMultiplayerCommand.
        _networkCommandDispatcher.DispatchNetworkCommand<MessageBase>(RCNetwork.Events.NetworkEvent.GameAborted, _commandFactory.Build<LeaveMultiplayerCommand>());
        
        _networkCommandDispatcher.DispatchNetworkCommand<ByteValueSerializer>(RCNetwork.Events.NetworkEvent.RemoteRadarModuleActivated, _commandFactory.Build<IntDispatchCommand>());
        
        // EACMessage is the last binding and carries a SerializedPayload.
        _networkCommandDispatcher.DispatchNetworkCommand<SerializedPayload>(RCNetwork.Events.NetworkEvent.EACMessage, _commandFactory.Build<RequestCommand>());
    }
}
