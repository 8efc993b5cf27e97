/*
 * Spawns the equalizer crystal using a TransformPacket that Inject stores before Execute runs.
 * Execute takes a prebuilt machine from MachineSpawner and sets every cube's health to the
 * packet's Sequence. It registers the machine under its ShotIndex with team -1 and places it at
 * the packet's pose. It then builds its ECS entity, activates the root and raises an opened event
 * through PlayerEventHub.
 */
using Simulation.BattleArena.Equalizer;
using Simulation.Hardware;
using Simulation.Hardware.Weapons;
using Simulation.Sight;
using Svelto.Command.Dispatcher;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using UnityEngine;

internal sealed class SpawnEqualizerCommand : IDispatchableCommandWithDependency
{
    [Inject]
    public TargetRegistryService EntityIndex { private get; set; }
    [Inject]
    public TargetRegistry EntityTargets { private get; set; }
    [Inject]
    public MachineSpawner EntityBuilder { private get; set; }
    [Inject]
    public AiTeamService EntityPositions { private get; set; }
    [Inject]
    public RigidbodyRegistry EntityHealth { private get; set; }
    [Inject]
    public TargetIdIndex EntityOwners { private get; set; }
    [Inject]
    public TargetLockTracker ArenaStateLink { private get; set; }
    [Inject]
    public WeaponTargetMap EntityLinks { private get; set; }
    [Inject]
    public IMinimapView EntityStats { private get; set; }
    [Inject]
    public PlayerEventHub WeaponDispatcher { private get; set; }
    [Inject]
    public IEntityFactory EntityFactory { get; private set; }

    private TransformPacket spawnData;

    public IDispatchableCommand Inject(object data)
    {
        // The as cast gives null for any other type, and Execute then fails on its first use of
        // spawnData.
        spawnData = data as TransformPacket;

        return this;
    }

    public void Execute()
    {
        WeaponSessionData mapComponent = EntityBuilder.GetTarget();

        // The same -1 team goes into registration, the implementor and the opened event.
        int team = -1;

        ApplySequence(mapComponent.Slots);
        RegisterTarget(mapComponent, mapComponent.ShotIndex, team);
        EntityStats.CentreOn(spawnData.Position);
        PlaceMachine(mapComponent, spawnData.Position, spawnData.Rotation);

        // The implementor is filled before BuildEntity so the entity starts with these values. The
        // root is still hidden here, so its parts are looked up among inactive objects too.
        EqualizerImplementor eq = mapComponent.Root.GetComponentInChildren<EqualizerImplementor>(true);
        eq.machineId = 0;
        eq.playerId = 0;
        eq.team = team;
        eq.rb = mapComponent.Hits[0].cachedBody;
        eq.root = mapComponent.Root;
        eq.machineMap = mapComponent.Rig;

        RemoveEntityImplementor removeEntity = mapComponent.Root.AddComponent<RemoveEntityImplementor>();
        SpotterStructureImplementor spotter = mapComponent.Root.GetComponentInChildren<SpotterStructureImplementor>(true);

        ParamsDescriptor ed = new ParamsDescriptor(new object[] { eq, removeEntity, spotter });
        
        // The entity ID is the root's instance ID, the same key later components of this object
        // share.
        EntityFactory.BuildEntity(mapComponent.Root.GetInstanceID(), ed);
        
        // Activation comes after BuildEntity, so the entity exists before the root's components
        // become active.
        mapComponent.Root.SetActive(true);

        GridCell data = new GridCell();
        // The packet's Sequence is passed on as the grid column of the event data.
        data.Column = spawnData.Sequence;

        WeaponTargetData parameter = new WeaponTargetData(0, team, false, TargetType.EqualizerCrystal, mapComponent, data);

        WeaponDispatcher.RaiseOpened(parameter);
    }

    /// <summary>
    /// Both lmf and currentHealth take the Sequence value; with Sequence 5, every cube starts at 5
    /// health.
    /// </summary>
    private void ApplySequence(FasterList<CubeEntity> cubes)
    {
        for (int i = 0; i < cubes.Count; ++i)
        {
            CubeEntity cube = cubes[i];
            cube.lmf = spawnData.Sequence;
            cube.currentHealth = spawnData.Sequence;
        }
    }

    private void RegisterTarget(WeaponSessionData mapComponent, int iev, int team)
    {
        // ShotIndex serves both as the target ID and as the second key, so every registry sees the
        // same number.
        int id = iev;
        EntityIndex.AddTargetId(TargetType.EqualizerCrystal, id, iev);
        EntityIndex.RegisterTarget(TargetType.EqualizerCrystal, id, iev);
        EntityTargets.RegisterArg(TargetType.EqualizerCrystal, iev, mapComponent.Wielder);
        EntityPositions.RegisterGameObject(TargetType.EqualizerCrystal, iev, mapComponent.Root);
        EntityHealth.Register(TargetType.EqualizerCrystal, iev, mapComponent.Hits[0].cachedBody);
        EntityLinks.Add(TargetType.EqualizerCrystal, iev, mapComponent.Rig);
        EntityOwners.AddTarget(TargetType.EqualizerCrystal, id);
        ArenaStateLink.AddTarget(TargetType.EqualizerCrystal, id, team);
    }

    private void PlaceMachine(WeaponSessionData mapComponent, Vector3 position, Quaternion rotation)
    {
        // Moves the hull so that the first muzzle, not the hull origin, lands on position. For
        // example, with identity rotation, position (0,0,0) and a muzzle at local (0,1,0), the
        // hull goes to (0,-1,0). This needs Muzzles and Hits to be non-empty.
        Vector3 positionOfHull = position - rotation * mapComponent.Muzzles[0].localPosition;
        Transform hullTransform = mapComponent.Hits[0].rootObject.transform;
        hullTransform.position = positionOfHull;
        hullTransform.rotation = rotation;
    }
}
