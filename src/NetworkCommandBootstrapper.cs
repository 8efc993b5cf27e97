/*
 * Wires network and local events to commands for a match. Initialize must run first:
 * BuildDependencies creates a local event dispatcher and takes the command factory, network event
 * dispatcher and relay from the container. RegisterCommands then binds commands built by that
 * factory, local ones before network ones. Network bindings go through either the network event
 * dispatcher or the relay, and the relay is given that dispatcher as its deserializer.
 * RaiseConnectionEvents needs the dispatchers that Initialize creates and fires the connection
 * events through them.
 */
using System;
using UnityEngine;
using Svelto.IoC;
using Svelto.Context;
using Svelto.ECS;
using Svelto.Observer;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using RCNetwork;
using RCNetwork.Events;


internal sealed class NetworkCommandBootstrapper
{
    /// <summary>
    /// useTestModeSpawnPoints only matters when the run is not a test run; see the spawn source
    /// choice in RegisterNetworkCommands.
    /// </summary>
    public NetworkCommandBootstrapper(IContainer container, bool useTestModeSpawnPoints)
    {
        this.useTestModeSpawnPoints = useTestModeSpawnPoints;
        this.container = container;
    }

    public void Initialize()
    {
        BuildDependencies();
        RegisterCommands();
    }

    public void RaiseConnectionEvents()
    {
        ByteValueSerializer message;

        // The serializer carries Byte.MaxValue, which is 255, the same value as the 0x000000FF
        // passed with it.
        message = new ByteValueSerializer(Byte.MaxValue);

        networkEventDispatcher.DispatchIntEvent(NetworkEvent.OnConnectedToGameServer, 0x000000FF, message);
        // This payload event goes out with a null payload.
        networkEventDispatcher.DispatchPayloadEvent<Int32>(NetworkEvent.OnPlayerConnectedToServer, 0x000000FF, null);

        // The local dispatcher event is raised last, after both network events.
        eventDispatcher.Dispatch<NetworkEvent>(NetworkEvent.OnConnectedToServer);
    }

    private void BuildDependencies()
    {
        eventDispatcher = new EventDispatcher();

        commandFactory = container.Build<ICommandFactory>();
        networkEventDispatcher = container.Build<INetworkEventDispatcher>();

        // The container's INetworkCommandDispatcher must be a NetworkEventRelay; otherwise the as
        // cast yields null and the next line throws.
        networkEventRelay = container.Build<INetworkCommandDispatcher>() as NetworkEventRelay;
        networkEventRelay.Deserializer = networkEventDispatcher;
    }

    private void RegisterCommands()
    {
        // Local commands are registered first. SpawnMachineCommand2 below is also handed this same
        // local dispatcher.
        RegisterLocalCommands(eventDispatcher);
        RegisterNetworkCommands();
    }

    private void RegisterNetworkCommands()
    {
        networkEventDispatcher.DispatchNetworkEvent<ByteValueSerializer>(NetworkEvent.MachineDestroyed, commandFactory.Build<ForwardedCommand>());
        networkEventDispatcher.DispatchNetworkEvent<MessageBase>(NetworkEvent.RequestRespawnPoint, commandFactory.Build<RespawnPointRequestCommand>());
        networkEventRelay.DispatchNetworkCommand<PositionSyncData>(NetworkEvent.FreeRespawnPoint, commandFactory.Build<WeaponHitCommand>());
        networkEventRelay.DispatchNetworkCommand<PositionSyncData>(NetworkEvent.FreeSpawnPoint, commandFactory.Build<SpawnMachineCommand2>().SetEventDispatcher(eventDispatcher));
        networkEventRelay.DispatchNetworkCommand<TeamDeathMatchStateData>(NetworkEvent.TeamDeathMatchState, commandFactory.Build<TeamDeathMatchStateCommand>());
        networkEventRelay.DispatchNetworkCommand<FloatSerializable>(NetworkEvent.CurrentGameTime, commandFactory.Build<ApplyLoadoutCommand>());
        networkEventRelay.DispatchNetworkCommand<ByteValueSerializer>(NetworkEvent.GameWon, commandFactory.Build<VictoryCommand>());
        networkEventRelay.DispatchNetworkCommand<ByteValueSerializer>(NetworkEvent.GameLost, commandFactory.Build<DefeatCommand2>());
        networkEventRelay.DispatchNetworkCommand<InGameStatRecord>(NetworkEvent.UpdateGameStats, commandFactory.Build<SetStatCommand>());
        networkEventRelay.DispatchNetworkCommand<ShotStateSerializer>(NetworkEvent.GameModeSettings, commandFactory.Build<PromotionRewardCommand>());

        // Exactly one spawn source is bound to OnPlayerConnectedToServer. A test run takes
        // TestEnemySpawnSource whatever the flag says; otherwise the flag picks
        // TestModeEnemySpawnPoints over SpawnPointsSource.
        if (WorldSwitchController.IsTestRun() == true)
        {
            networkEventDispatcher.DispatchNetworkEvent<MessageBase>(NetworkEvent.OnPlayerConnectedToServer, commandFactory.Build<TestEnemySpawnSource>());
        }
        else
        {
            if (useTestModeSpawnPoints)
            {
                networkEventDispatcher.DispatchNetworkEvent<MessageBase>(NetworkEvent.OnPlayerConnectedToServer, commandFactory.Build<TestModeEnemySpawnPoints>());
            }
            else
            {
                networkEventDispatcher.DispatchNetworkEvent<MessageBase>(NetworkEvent.OnPlayerConnectedToServer, commandFactory.Build<SpawnPointsSource>());
            }
        }

        // DamageCube and DestroyCube are bound through different routes, to different command
        // types.
        networkEventDispatcher.DispatchNetworkEvent<WeaponCubeData>(NetworkEvent.DamageCube, commandFactory.Build<DestroyCubeCommand>());
        networkEventRelay.DispatchNetworkCommand<WeaponCubeData>(NetworkEvent.DestroyCube, commandFactory.Build<DestroyCubeCommand2>());

        networkEventDispatcher.DispatchNetworkEvent<TargetPayload>(NetworkEvent.HealSelf, commandFactory.Build<CubeCommand>());

        //Bonus
        networkEventDispatcher.DispatchNetworkEvent<IntListSerializer>(NetworkEvent.AssistBonusRequest, commandFactory.Build<KillAssistCommand>());
        networkEventDispatcher.DispatchNetworkEvent<CounterTableBlob>(NetworkEvent.DestroyCubesBonusRequest, commandFactory.Build<DestroyedCubesStatistic>());
        networkEventDispatcher.DispatchNetworkEvent<CounterTableBlob>(NetworkEvent.ProtectTeamMateBonusRequest, commandFactory.Build<DestroyedCubesStatRule>());
        networkEventDispatcher.DispatchNetworkEvent<CounterTableBlob>(NetworkEvent.HealCubesBonusRequest, commandFactory.Build<HealCubesStatTracker>());
        networkEventDispatcher.DispatchNetworkEvent<ByteValueMessage>(NetworkEvent.HeallingAssistBonusRequest, commandFactory.Build<HealAssistCommand>());
        networkEventDispatcher.DispatchNetworkEvent<ByteValueSerializer>(NetworkEvent.AlignmentRectifierStarted, commandFactory.Build<DispatchedCommand>());

        networkEventDispatcher.DispatchNetworkEvent<WeaponShotData>(NetworkEvent.HealAlly, commandFactory.Build<NanoBeamFireCommand>());
    }

    private void RegisterLocalCommands(IEventDispatcher dispatcher)
    {
        // Both commands are bound to the same OnMachineSpawned event.
        dispatcher.Add<NetworkLocalEvent>(NetworkLocalEvent.OnMachineSpawned, commandFactory.Build<MachineSpawnedCommand>());
        dispatcher.Add<NetworkLocalEvent>(NetworkLocalEvent.OnMachineSpawned, commandFactory.Build<MachineSpawnCommand>());
    }


    private readonly bool useTestModeSpawnPoints;

    private readonly IContainer container;

    /// <summary>
    /// Created in BuildDependencies with new, not taken from the container.
    /// </summary>
    private IEventDispatcher eventDispatcher;

    private NetworkEventRelay networkEventRelay;

    private INetworkEventDispatcher networkEventDispatcher;

    private ICommandFactory commandFactory;
}
