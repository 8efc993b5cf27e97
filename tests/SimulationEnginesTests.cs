/*
 * Tests single simulation engines outside a running battle. Each test builds an engine directly or
 * through a small Svelto container, feeds it nodes whose parts are real components or
 * GarageTests.Recorder objects, drives one event or tick, and checks the effect. A Recorder comes
 * with its object from Of<T>: answers maps a member name, including get_ for a property getter, to
 * the value returned, and Calls lists the recorded calls by name. Nodes, Block, Join, HeldConfig
 * and IndestructibleType build the node database, the blocks, the config request and the catalog.
 */
using System;
using System.Collections.Generic;
using Simulation.Hardware.Movement;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

public class SimulationEnginesTests
{
    [Fact]
    public void ABreakageWaveStopsAtIndestructibleBlocks()
    {
        // Three blocks in a row, the middle one of a type that cannot be destroyed: a wave from
        // the first breaks it and goes no further, and a wave from the middle breaks nothing.
        PowerFlowSolver solver = new PowerFlowSolver { CubeRegistry = new IndestructibleType(2u) };
        // IndestructibleType throws on every catalog member but the indestructible flag, so the
        // test also shows that Propagate reads nothing else from it. Each block has 5 health and
        // its own group.
        CubeEntity first = Block(1u), middle = Block(2u), last = Block(1u);
        Join(first, middle);
        Join(middle, last);
        Dictionary<CubeEntity, int> broken = new Dictionary<CubeEntity, int>();

        // Propagate returns 5, equal to the first block's currentHealth. broken then holds only
        // that block, with 0, and nothing beyond the middle block.
        Assert.Equal(5, solver.Propagate(first, 100, 0f, ref broken));
        Assert.Equal(new[] { first }, broken.Keys);
        Assert.Equal(0, broken[first]);
        // Starting on the indestructible block returns 0.
        Assert.Equal(0, solver.Propagate(middle, 100, 0f, ref broken));
    }

    [Fact]
    public void AMovementPartAddedBeforeTheCarryConfigArrivesGetsItsSpeedLimitsFromIt()
    {
        HeldConfig config = new HeldConfig();
        // The engine's request factory is the HeldConfig itself, so its config request is that
        // same object, and nothing answers until the test does.
        CarrySpeedEngine engine = new CarrySpeedEngine { ServiceRequestFactory = config };
        // Called by hand before any part is added, so the request goes out while no part is
        // present.
        engine.OnDependenciesInjected();
        GameObject wheel = new GameObject("Wheel");
        BaseMovementImplementor holder = wheel.AddComponent<BaseMovementImplementor>();
        // ToItemKey of this descriptor is the key the config answer uses below.
        holder.itemDescriptor = new NonActivableItemDescriptor(ItemCategory.Wheel, ItemSize.NotAWeapon);
        MovementSpeedImplementor speed = wheel.AddComponent<MovementSpeedImplementor>();

        // The same MovementSpeedImplementor serves as both CameraData and Visual.
        engine.Add(new PlayerNode6 { ItemHolder = holder, CameraData = speed, Visual = speed });
        // The answer arrives after the part was added. Its metrics 7, 8, 0, 50 give the horizontal
        // speed 7, vertical speed 8 and carry mass 50 that the asserts expect.
        config.answer.succeed(new ConfigAnswer(1f, new Dictionary<int, LayoutMetrics> { { holder.itemDescriptor.ToItemKey(), new LayoutMetrics(7f, 8f, 0f, 50f, 1, 1f) } }, null));

        Assert.Equal(7f, speed.horizontalMaxSpeed);
        Assert.Equal(8f, speed.verticalMaxSpeed);
        Assert.Equal(50f, speed.maxCarryMass);
    }

    [Fact]
    public void AProjectileGivenToItsEngineIsDeactivatedAtTheNextPhysicsStep()
    {
        GameObject shot = new GameObject("Projectile");
        // The shot's BaseWeaponImplementor serves as Position; the other parts are recorders with
        // no answers set.
        PlayerEntityNode node = new PlayerEntityNode { Position = shot.AddComponent<Simulation.Hardware.Weapons.BaseWeaponImplementor>(),
            CubeInfo = GarageTests.Recorder.Of<CubeInfoSource>(out _), ActivationState = GarageTests.Recorder.Of<ActivationStateComponent>(out _) };
        // The engine's node database holds this node as entity 0.
        ProjectileEngine2 engine = new ProjectileEngine2 { nodesDB = Nodes(node) };

        engine.Add(node);
        // One physics step of 0.02 seconds deactivates the shot.
        engine.PhysicsTick(0.02f);

        Assert.False(shot.activeSelf);
    }

    [Fact]
    public void AWeaponThatSwitchedTargetsLetsGoWhenTheNewTargetLeaves()
    {
        Svelto.IoC.Container container = new Svelto.IoC.Container();
        container.BindSelf<AiTeamService>();
        container.BindSelf<TargetRegistryService>();
        container.BindSelf<TargetLockTracker>();
        // The engine is injected from a container holding the three services that Machine also
        // builds from.
        TargetDetectionEngine engine = container.Inject(new TargetDetectionEngine());
        ICollisionEvents weapon = GarageTests.Recorder.Of<ICollisionEvents>(out GarageTests.Recorder events);
        // Separate trigger enter and exit dispatchers let the test fire each on its own; both
        // collision dispatchers share one instance that is never fired.
        Svelto.ECS.Legacy.Dispatcher<ICollisionEvents, Collider> enter = new Svelto.ECS.Legacy.Dispatcher<ICollisionEvents, Collider>(weapon), exit = new Svelto.ECS.Legacy.Dispatcher<ICollisionEvents, Collider>(weapon);
        events.answers["TriggerEnterDispatcher"] = enter;
        events.answers["TriggerExitDispatcher"] = exit;
        events.answers["CollisionEnterDispatcher"] = events.answers["CollisionExitDispatcher"] = new Svelto.ECS.Legacy.Dispatcher<ICollisionEvents, Collision>(weapon);
        CameraDataNode active = GarageTests.Recorder.Of<CameraDataNode>(out GarageTests.Recorder movement);
        movement.answers["IsActive"] = true;
        MachineEvents visibility = GarageTests.Recorder.Of<MachineEvents>(out GarageTests.Recorder reset);
        reset.answers["GetOnReset"] = new Svelto.ECS.Legacy.Dispatcher<MachineEvents, int>(visibility);
        Simulation.MachineInputMonoBehaviour target = new GameObject("Weapon").AddComponent<Simulation.MachineInputMonoBehaviour>();
        engine.Add(new CapturePointNode { Weapon = weapon, Movement = active, Visibility = visibility, Target = target, Config = GarageTests.Recorder.Of<WeaponConfig>(out _), Pathing = GarageTests.Recorder.Of<PathingComponent>(out _) });
        // Two machines, ids 1 and 2, on layer LayerIndex06 with box colliders.
        Collider first = Machine(container, 1), second = Machine(container, 2);

        // Entering 1 and then 2 switches targets; the exit of 2 should leave the weapon not
        // aiming, even though machine 1 never left.
        enter.Dispatch(ref first);
        enter.Dispatch(ref second);
        exit.Dispatch(ref second);

        Assert.False(target.IsAiming());
    }

    static Collider Machine(Svelto.IoC.Container container, int id)
    {
        GameObject machine = new GameObject("Machine") { layer = PhysicsLayers.LayerIndex06 };
        container.Build<AiTeamService>().RegisterGameObject(Simulation.Hardware.Weapons.TargetType.Player, id, machine);
        // RegisterTarget gets id in both of its id arguments.
        container.Build<TargetRegistryService>().RegisterTarget(Simulation.Hardware.Weapons.TargetType.Player, id, id);
        return machine.AddComponent<BoxCollider>();
    }

    [Fact]
    public void AModuleAchievementEngineReportsNoMoreOnceTheBattleIsTornDown()
    {
        Svelto.IoC.Container container = new Svelto.IoC.Container();
        // Bound as this instance, so the controller the test holds is the one injection hands out.
        CameraController end = new CameraController();
        container.Bind<CameraController>().AsInstance(end);
        container.Bind<Achievements.IAchievementManager>().AsInstance(GarageTests.Recorder.Of<Achievements.IAchievementManager>(out GarageTests.Recorder achievements));
        ModuleAchievementEngine engine = container.Inject(new ModuleAchievementEngine());
        BodyData body = GarageTests.Recorder.Of<BodyData>(out GarageTests.Recorder local);
        // IsLocalPlayer is answered true for the body.
        local.answers["IsLocalPlayer"] = true;
        CloakEquipEvent cloak = GarageTests.Recorder.Of<CloakEquipEvent>(out GarageTests.Recorder link);
        // The cloak's Activated dispatcher is real but is never fired here.
        link.answers["Activated"] = new Svelto.ECS.Legacy.Dispatcher<CloakEquipEvent, int>(cloak);
        engine.Add(new OwnerNode { Body = body, Link = cloak });

        // The engine is torn down first, and only then is ndb(true) called; after that, no
        // ActivatedModule call may reach the recorder.
        engine.OnFrameworkDestroyed();
        end.ndb(true);

        Assert.Empty(achievements.Calls("ActivatedModule"));
    }

    [Fact]
    public void ATurretWithoutABarrelAimsFromItsMountAtThePoint()
    {
        GameObject turret = new GameObject("Turret");
        turret.AddComponent<Rigidbody>();
        Simulation.Hardware.Weapons.BaseWeaponImplementor weapon = turret.AddComponent<Simulation.Hardware.Weapons.BaseWeaponImplementor>();
        MountTransforms parts = GarageTests.Recorder.Of<MountTransforms>(out GarageTests.Recorder mount);
        // The mount transform is the turret's own transform.
        mount.answers["GetMountTransform"] = turret.transform;
        IAimController angles = GarageTests.Recorder.Of<IAimController>(out GarageTests.Recorder aim);
        aim.answers["get_aimToPoint"] = true;
        IWeaponSlot slot = GarageTests.Recorder.Of<IWeaponSlot>(out GarageTests.Recorder raycast);
        raycast.answers["GetRaycast"] = turret.AddComponent<WeaponRaycast>();
        CameraDataNode active = GarageTests.Recorder.Of<CameraDataNode>(out GarageTests.Recorder activity);
        activity.answers["IsActive"] = true;
        // The node database holds a stunnable node whose stun component is a recorder with no
        // answers.
        TurretAimEngine engine = new TurretAimEngine { nodesDB = Nodes(new StunnableNode { stunComponent = GarageTests.Recorder.Of<Simulation.IMachineStunComponent>(out _) }) };
        engine.Add(new EntityNodeSet { Slot01 = weapon, Slot02 = weapon, Slot03 = weapon, Slot04 = parts, Slot05 = weapon, Slot06 = angles, Slot07 = slot, Slot08 = active,
            Slot09 = GarageTests.Recorder.Of<IRangeSetting>(out _), Slot11 = GarageTests.Recorder.Of<WeaponConfig>(out _), Slot12 = GarageTests.Recorder.Of<AerofoilComponent>(out _), Slot13 = GarageTests.Recorder.Of<AmmoData>(out _), Slot14 = weapon });

        // One tick of 0.02 seconds must call SetAimSmoothing exactly once.
        engine.Tick(0.02f);

        Assert.Single(aim.Calls("SetAimSmoothing"));
    }

    // The engines' view of the one node given, as entity 0.
    static Svelto.ECS.EngineNodeDB Nodes(Svelto.ECS.INode node)
    {
        // The node is stored under its runtime type, both in a list and in an id map at entity 0;
        // the last two dictionaries are left empty.
        Svelto.DataStructures.FasterList<Svelto.ECS.INode> list = new Svelto.DataStructures.FasterList<Svelto.ECS.INode>();
        list.Add(node);
        return new Svelto.ECS.EngineNodeDB(new Dictionary<Type, Svelto.DataStructures.FasterList<Svelto.ECS.INode>> { { node.GetType(), list } },
            new Dictionary<Type, Dictionary<int, Svelto.ECS.INode>> { { node.GetType(), new Dictionary<int, Svelto.ECS.INode> { { 0, node } } } },
            new Dictionary<Type, Svelto.DataStructures.FasterList<Svelto.ECS.INode>>(), new Dictionary<Type, Dictionary<int, Svelto.ECS.INode>>());
    }

    // The carry config's request, whose answer the test gives when it likes.
    sealed class HeldConfig : IServiceRequestFactory, ConfigRequest
    {
        public IServiceAnswer<ConfigAnswer> answer;
        /// <summary>
        /// Hands back this object for any request type it implements, and null through the as-cast
        /// for any other; the two-argument Create throws.
        /// </summary>
        public T Create<T>() where T : class, IServiceRequest { return this as T; }
        public T Create<T, D>(D dependency) where T : class, IServiceRequest<D> { throw new NotSupportedException(); }
        /// <summary>
        /// Keeps the answer for the test to complete later; Execute and Complete do nothing, so no
        /// answer arrives unless the test gives one.
        /// </summary>
        public IServiceRequest SetAnswer(IServiceAnswer<ConfigAnswer> answer) { this.answer = answer; return this; }
        public void Execute() { }
        public void Complete() { }
    }

    static CubeEntity Block(uint type)
    {
        CubeGroup group = new CubeGroup();
        // Placed at Byte3.zero in its own group, with 5 health.
        CubeEntity cube = new CubeEntity(group, new PersistentCubeData { cubeType = new CubeTypeID(type) }, Byte3.zero, 0) { currentHealth = 5 };
        group.AddCube(cube);
        return cube;
    }

    static void Join(CubeEntity a, CubeEntity b)
    {
        // ipe is called on each block's group with the other's, once from each side.
        a.GetGroup().ipe(b.GetGroup());
        b.GetGroup().ipe(a.GetGroup());
    }

    sealed class IndestructibleType : CubeCatalog
    {
        readonly uint _type;
        public IndestructibleType(uint type) { _type = type; }
        /// <summary>
        /// Only this member answers; every other one throws NotSupportedException.
        /// </summary>
        public bool GetCubeIndestructibleFlag(uint cubeId) { return cubeId == _type; }
        public List<CubeTypeID> GetCubeTypeIds() { throw new NotSupportedException(); }
        public void Initialize(Dictionary<uint, CubeTypeData> cubeData) { throw new NotSupportedException(); }
        public CubeTypeData GetCubeTypeData(CubeTypeID cubeType) { throw new NotSupportedException(); }
        public CubeTypeID FindCubeTypeByName(GameObject cubeObject) { throw new NotSupportedException(); }
        public bool ContainsCubeType(CubeTypeID cubeType) { throw new NotSupportedException(); }
        public ItemDescriptor GetItemDescriptor(int index) { throw new NotSupportedException(); }
        public bool GetGreyOutInTutorial(CubeTypeID cubeType) { throw new NotSupportedException(); }
        public BuildVisibility GetBuildVisibility(CubeTypeID cubeType) { throw new NotSupportedException(); }
        public int GetCubeHealth(uint cubeId) { throw new NotSupportedException(); }
        public float GetHealthBoost(uint cubeId) { throw new NotSupportedException(); }
        public uint GetCloneOfCube(CubeTypeID cubeType) { throw new NotSupportedException(); }
        public ItemDescriptor GetAttackItem(CubeTypeID cubeType) { throw new NotSupportedException(); }
        public uint GetCpuRating(CubeTypeID cubeType) { throw new NotSupportedException(); }
    }
}
