using System.Linq;
using RCNetwork.Events;
using UnityEngine;
using Xunit;

// What a shot tells of the cubes that it breaks, and the pilot's robot with another weapon fired at
// a rival's robot ahead.
public partial class MatchTests
{
    [Fact]
    public void AShotTellsTheDamageItDealsAndWhetherItDestroysTheCubeSoEveryClientHidesIt()
    {
        // A cube of 100 that one shot leaves at 40 and another destroys: the first tells 60 dealt,
        // the second, the cube's last tick, no amount, and each reads as sent.
        CubeEntity cube = new CubeEntity(null, null, new Byte3(1, 2, 3), 0) { currentHealth = 100 };
        WeaponCubeData sent = new WeaponCubeData();
        sent.Segments.Add(CubeResultFactory.Create(2, cube, 40));
        sent.Segments.Add(CubeResultFactory.Create(2, cube, 0));
        WeaponCubeData heard = new WeaponCubeData();
        heard.Deserialize(sent.Serialize());
        Assert.Equal(new[] { 60, 0 }, heard.Segments.Select(segment => segment.value));
        Assert.Equal(new[] { false, true }, heard.Segments.Select(segment => segment.isLastTickTrigger));
    }

    // The weapons in the order's first three slots: the third slot's key selects the third, which
    // the battle server tells the rival.
    [Fact]
    public void TheThirdSlotsKeySelectsTheThirdWeaponOfTheOrder()
    {
        int[] order = { ItemKeys.ToItemKey(ItemCategory.PlasmaCannon, ItemSize.Small), ItemKeys.ToItemKey(ItemCategory.RailGun, ItemSize.Small), ItemKeys.ToItemKey(ItemCategory.Chaingun, ItemSize.Small), 0, 0 };
        PlayerRecord rival = new PlayerRecord("rival", "rival", GameServer.Catalog.StartingRobot(1u).Cubes, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }, RobotWith(GameServer.Catalog.Plasma, GameServer.Catalog.Rail, GameServer.Catalog.Chaingun), order: order))
        {
            match.FramesUntil(() => match.selections["rival"].Heard != null);
            match.selections["rival"].Heard = null;
            match.Bind(StringLookup.Lookup(1458745255), KeyCode.Alpha3);
            match.Key(KeyCode.Alpha3);
            match.FramesUntil(() => match.selections["rival"].Heard != null);
            Assert.Equal(ItemCategory.Chaingun, match.selections["rival"].Heard.Item.itemCategory);
        }
    }

    // The laser's fire key held for three shots: the muzzle flash shown at a shot hides itself,
    // which gives it back to its pool, so that each shot shows the same one.
    [Fact]
    public void AMuzzleFlashHidesAfterItsShotAndGoesBackToItsPool()
    {
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new PlayerRecord[0]))
        {
            Transform muzzle = Object.FindObjectOfType<Simulation.Hardware.Weapons.BaseWeaponImplementor>().transform;
            match.Bind(StringLookup.Lookup(1458744559), KeyCode.F);
            float start = Time.timeSinceLevelLoad;
            EngineHost.KeyDown(KeyCode.F);
            match.FramesUntil(() => Time.timeSinceLevelLoad - start > 1.2f);
            EngineHost.KeyUp(KeyCode.F);
            Transform flash = Assert.Single(muzzle.Cast<Transform>(), child => child.name == "LaserFlash");
            Assert.False(flash.gameObject.activeSelf);
        }
    }

    // The starting robot with the weapons given in the laser's place and the cells behind it.
    static byte[] RobotWith(params uint[] weapons)
    {
        System.Collections.Generic.List<uint> cubes = new System.Collections.Generic.List<uint>();
        for (uint x = 0; x < 3; x++)
            for (uint z = 0; z < 4; z++)
                cubes.AddRange(new uint[] { GameServer.Catalog.Block, 23 + x, 1, 23 + z });
        cubes.AddRange(new uint[] { GameServer.Catalog.Wheel, 22, 1, 23, GameServer.Catalog.Wheel, 26, 1, 23, GameServer.Catalog.Wheel, 22, 1, 26, GameServer.Catalog.Wheel, 26, 1, 26 });
        for (uint weapon = 0; weapon < weapons.Length; weapon++)
            cubes.AddRange(new uint[] { weapons[weapon], 24, 2, 24 + weapon });
        return GameServer.Robot.Build(1u, "Robot", cubes.ToArray()).Cubes;
    }

    // The rival's robot (or another player's of the team given) 50 (or as given) ahead of the pilot's
    // weapon once the pilot's robot stands on the ground, and what that player hears of the cubes
    // damaged.
    static DamageHeard RivalAhead(TestDrive match, float ahead = 50f, string name = "rival", int team = 1)
    {
        match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
        Transform pilot = GameObject.FindWithTag(StringLookup.Lookup(1458752397)).transform;
        DamageHeard heard = new DamageHeard();
        match.dispatchers[name].DispatchNetworkCommand<WeaponCubeData>(NetworkEvent.DestroyCube, heard);
        Transform muzzle = pilot.GetComponentInChildren<Simulation.Hardware.Weapons.BaseWeaponImplementor>().transform;
        match.FramesUntil(() => muzzle.position.y < 1f);
        Vector3 weapon = muzzle.position;
        match.dispatchers[name].DispatchCommandOne(NetworkEvent.RegisterNewMachine, new PlayerSpawnMessage(1, team, new Vector3(weapon.x, pilot.position.y, weapon.z + ahead), Quaternion.identity, name, 0, Vector3.zero));
        match.Frames(5);
        return heard;
    }

    // The chaingun blocked in hand (its parts all disabled), the laser selected, then the chaingun
    // unblocked: selected again, its fire is no longer blocked at the next tick.
    [Fact]
    public void AWeaponUnblockedWhileAnotherIsInHandFiresWhenSelectedAgain()
    {
        ItemObservable blocked = new ItemObservable();
        ItemDescriptorObservable unblocked = new ItemDescriptorObservable();
        InventoryEvents selector = new InventoryEvents();
        CrosshairContext gate = new CrosshairContext();
        BattleChaingunItemController controller = new BattleChaingunItemController(new IntObserver(new IntObservable6()), new ItemDescriptorObserver3(blocked), new ItemDescriptorObserver(unblocked), new ItemDescriptorObserver2(new ItemUsageDispatcher())) { PauseGate = gate, ItemSelector = selector };
        ((Svelto.IoC.IInitialize)controller).OnDependenciesInjected();
        new Svelto.ECS.EnginesRoot(new Svelto.ECS.NodeSchedulers.UnitySumbmissionNodeScheduler()).AddEngine(controller);
        controller.Add(new EngineNode2());
        ItemDescriptor chaingun = new DefaultItemDescriptor(ItemCategory.Chaingun, ItemSize.Small);
        selector.RaiseItemAdded(1, chaingun);
        blocked.Dispatch(ref chaingun);
        selector.RaiseItemAdded(0, new DefaultItemDescriptor(ItemCategory.LaserCannon, ItemSize.Small));
        unblocked.Dispatch(ref chaingun);
        selector.RaiseItemAdded(1, chaingun);
        controller.Tick(0f);
        Assert.False((bool)typeof(CrosshairContext).GetField("fireBlocked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(gate));
    }
}
