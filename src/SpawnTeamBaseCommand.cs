/*
 * Spawns both team bases from a payload set by Inject. For teams 0 and 1 it activates the machine
 * and writes a shared row into its cubes. It registers the base in several target registries,
 * using the team number as the id. For the non-local team it builds a spotter entity. It then
 * places and colours the base, switches its beam, attaches an effect, registers the cube for audio
 * and raises an opened event. A team is local when its number equals the user id.
 */
using Simulation;
using Simulation.Hardware.Weapons;
using Simulation.Sight;
using Svelto.Command.Dispatcher;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

sealed class SpawnTeamBaseCommand : IDispatchableCommandWithDependency
{
    [Inject]
    public TargetRegistryService StateRepository { private get; set; }

    [Inject]
    public TargetRegistry ColorRepository { private get; set; }

    [Inject]
    public MachineFactory UnitPool { private get; set; }

    [Inject]
    public AiTeamService HealthStore { private get; set; }

    [Inject]
    public RigidbodyRegistry VisualStore { private get; set; }

    [Inject]
    public TargetIdIndex FlagStore { private get; set; }

    [Inject]
    public TargetLockTracker IndexStore { private get; set; }

    [Inject]
    public WeaponTargetMap OwnershipStore { private get; set; }

    [Inject]
    public IMinimapView Selection { private get; set; }

    [Inject]
    public TeamBaseAudioPlayer Registry { private get; set; }

    [Inject]
    public IGameObjectFactory ObjectFactory { private get; set; }

    [Inject]
    public PlayerEventHub Dispatcher { private get; set; }

    [Inject]
    public MachineSpawner Views { private get; set; }

    [Inject]
    public TeamColorizer BeamVisibility { private get; set; }

    [Inject]
    public UserStatsProvider TeamSource { private get; set; }

    [Inject]
    public IEntityFactory EntityFactory { private get; set; }

    /// <summary>
    /// Set by Inject. It must be a BaseSpawnData whose Positions and Rotations have entries at
    /// indices 0 and 1.
    /// </summary>
    BaseSpawnData _spawnData;

    public IDispatchableCommand Inject(object o)
    {
        _spawnData = o as BaseSpawnData;
        return this;
    }

    public void Execute()
    {
        SpawnTeamBases();
    }

    void SpawnTeamBases()
    {
        // Both bases receive this one cell, so they share the payload's row. The row is also
        // carried in each opened event.
        GridCell cell = new GridCell();
        cell.Row = _spawnData.Row;
        SpawnTeamBase(0, cell);
        SpawnTeamBase(1, cell);
    }

    void SpawnTeamBase(int team, GridCell cell)
    {
        bool isLocalTeam = IsLocalTeam(team);
        WeaponSessionData machine = Views.GetMachine(team);
        machine.Root.SetActive(true);
        SetRow(machine.Slots, cell.Row);
        // Registration runs before placement, and every registry receives the team number as the
        // target id.
        RegisterTargets(machine, team);

        GameObject cubeObject = GetCubeObject(machine.Root);
        Transform cubeTransform = cubeObject.transform;

        // Only the non-local base gets an entity. It combines the spotter found under the cube
        // with an ownership marker set to Enemy and is keyed by the cube object's instance id.
        if (!isLocalTeam)
        {
            TeamOwnedComponent ownerTeam = new TeamOwnedComponent();
            ownerTeam.ownerTeam = TeamId.Enemy;
            SpotterStructureImplementor spotter = cubeObject.GetComponentInChildren<SpotterStructureImplementor>();
            EntityFactory.BuildEntity(cubeObject.GetInstanceID(), new AkfEntityDescriptor(new object[] { spotter, ownerTeam }));
        }

        // Positions and Rotations are indexed by team number.
        PlaceBase(machine, _spawnData.Positions[team], _spawnData.Rotations[team], cubeTransform);
        Selection.SetMarkerPosition(_spawnData.Positions[team], isLocalTeam);
        ColorizeBase(isLocalTeam, machine);
        SwitchBeam(isLocalTeam, cubeTransform);
        BuildBaseEffect(isLocalTeam, cubeTransform);
        Registry.RegisterObject(team, cubeObject);

        WeaponTargetData data = new WeaponTargetData(team, team, isLocalTeam, TargetType.TeamBase, machine, cell);
        Dispatcher.RaiseOpened(data);
    }

    GameObject GetCubeObject(GameObject root)
    {
        // Takes the first CubeInstance found under the root. A root without one makes the
        // .gameObject access throw.
        return root.GetComponentInChildren<CubeInstance>().gameObject;
    }

    void SetRow(FasterList<CubeEntity> cubes, int row)
    {
        // Writes the same row into each cube's lmf field.
        for (int i = 0; i < cubes.Count; i++)
        {
            cubes[i].lmf = row;
        }
    }

    void RegisterTargets(WeaponSessionData machine, int team)
    {
        // Team 0 gets target id 0 and team 1 gets id 1. ShotIndex is set to the same value.
        int targetId = team;
        machine.ShotIndex = targetId;

        StateRepository.AddTargetId(TargetType.TeamBase, team, targetId);
        StateRepository.RegisterTarget(TargetType.TeamBase, team, targetId);
        ColorRepository.RegisterArg(TargetType.TeamBase, targetId, machine.Wielder);
        HealthStore.RegisterGameObject(TargetType.TeamBase, targetId, machine.Root);
        // Only the first hit entry is used, both here and in PlaceBase.
        VisualStore.Register(TargetType.TeamBase, targetId, machine.Hits[0].cachedBody);
        OwnershipStore.Add(TargetType.TeamBase, targetId, machine.Rig);
        FlagStore.AddTarget(TargetType.TeamBase, team);
        IndexStore.AddTarget(TargetType.TeamBase, team, team);
    }

    void BuildBaseEffect(bool isLocalTeam, Transform parent)
    {
        GameObject effect = null;
        if (isLocalTeam)
            effect = ObjectFactory.Build(StringLookup.Lookup(1458767763));
        else
            effect = ObjectFactory.Build(StringLookup.Lookup(1458767867));

        // Parenting the effect to the cube and zeroing its local transform makes the effect sit on
        // the cube and follow it.
        effect.transform.SetParent(parent);
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localRotation = Quaternion.identity;
    }

    void PlaceBase(WeaponSessionData machine, Vector3 position, Quaternion rotation, Transform cubeTransform)
    {
        // Offsets the root so that the cube, not the root, lands on the target. The cube's local
        // position is rotated and then subtracted. Example: cube local (0,2,0), no rotation and
        // target (10,0,5) put the root at (10,-2,5).
        Vector3 basePosition = position - rotation * cubeTransform.localPosition;

        Transform baseTransform = machine.Hits[0].rootObject.transform;
        baseTransform.position = basePosition;
        baseTransform.rotation = rotation;

        Vector3 bodyPosition = machine.Hits[0].cachedBody.position;
        // After the root is placed, the cached body alone is lowered by a further 1.9 units.
        bodyPosition.y -= 1.9f;
        machine.Hits[0].cachedBody.position = bodyPosition;
    }

    void ColorizeBase(bool isLocalTeam, WeaponSessionData machine)
    {
        // The flag passed to the colorizer is true for the non-local base.
        BeamVisibility.ColorizeHierarchy(!isLocalTeam, machine.Root);
    }

    void SwitchBeam(bool isLocalTeam, Transform cubeTransform)
    {
        BaseBeamTeamSwitcher switcher = cubeTransform.GetComponent<BaseBeamTeamSwitcher>();
        switcher.SwitchBeam(isLocalTeam);
    }

    bool IsLocalTeam(int team)
    {
        // The user id is cast to int and compared with the team number. If the id is neither 0 nor
        // 1, neither base counts as local.
        return (int)TeamSource.GetUserId() == team;
    }
}
