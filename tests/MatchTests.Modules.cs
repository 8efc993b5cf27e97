/*
 * Runs team deathmatches on the battle server and checks modules and map pings, from the key press
 * through to what another player hears. ModuleMatch builds a robot carrying a laser and the module
 * under test, orders them into the first two weapon slots and binds Alpha2, so that pressing that
 * key uses the module. Each test registers a Heard command on another player's dispatcher for the
 * network event it expects. When the event is relayed, Heard stores its data, and the test runs
 * frames until that data is non-null. Stat values the checks depend on are set directly on the
 * module before its key is pressed.
 */
using RCNetwork.Events;
using Svelto.Command.Dispatcher;
using UnityEngine;
using Xunit;

// Modules and pings in a running match.
public partial class MatchTests
{
    // What a player on the battle server hears.
    sealed class Heard : IDispatchableCommandWithDependency
    {
        /// <summary>
        /// Stays null until the dispatcher injects the event's data, so a non-null value is the
        /// test's sign that the event arrived.
        /// </summary>
        public object What;

        /// <summary>
        /// Stores the data and returns the command itself. Execute does nothing, so storing the
        /// data is the command's whole effect.
        /// </summary>
        public IDispatchableCommand Inject(object dependency)
        {
            What = dependency;
            return this;
        }

        public void Execute()
        {
        }
    }

    // A match of the pilot's robot with the laser and the module given, the module in the second
    // weapon slot with its key (Alpha2) bound, and a rival on the battle server; once the pilot's
    // robot stands in it.
    static TestDrive ModuleMatch(uint module, ItemCategory category)
    {
        // Two blocks side by side at height 1 carry the laser on top of the second block and the
        // module on top of the first.
        byte[] robot = GameServer.Robot.Build(1u, "Robot", GameServer.Catalog.Block, 24, 1, 24, GameServer.Catalog.Block, 25, 1, 24, GameServer.Catalog.Laser, 25, 2, 24, module, 24, 2, 24).Cubes;
        // Five slots: the small laser first, the module's category at medium size second, and the
        // other three left at 0.
        int[] order = { ItemKeys.ToItemKey(ItemCategory.LaserCannon, ItemSize.Small), ItemKeys.ToItemKey(category, ItemSize.Medium), 0, 0, 0 };
        PlayerRecord rival = new PlayerRecord("rival", "rival", GameServer.Catalog.StartingRobot(1u).Cubes, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }, robot, order: order);
        // The binding waits until the pilot's robot exists, which is found by its tag.
        match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
        match.Bind(StringLookup.Lookup(1458745269), KeyCode.Alpha2);
        return match;
    }

    [Fact]
    public void TheCloakModulesKeyCloaksTheLocalRobotWhichDrainsItsPowerAndTheOthersHearItUntilTheKeyAgainUncloaksIt()
    {
        using (TestDrive match = ModuleMatch(GameServer.Catalog.Cloak, ItemCategory.CloakModule))
        {
            Heard invisible = new Heard(), visible = new Heard();
            match.dispatchers["rival"].DispatchNetworkCommand<CountData>(NetworkEvent.MakeInvisible, invisible);
            match.dispatchers["rival"].DispatchNetworkCommand<CountData>(NetworkEvent.MakeVisible, visible);
            Simulation.MachineInvisibilityMonoBehaviour machine = Object.FindObjectOfType<Simulation.MachineInvisibilityMonoBehaviour>();
            Simulation.Hardware.Modules.CloakModuleEntityDescriptorHolder cloak = Object.FindObjectOfType<Simulation.Hardware.Modules.CloakModuleEntityDescriptorHolder>();
            // The power that the cloak drains a second, as its stats give it.
            cloak.GetComponent<Simulation.Hardware.BaseModuleImplementor>().manaCost = 1f;
            PowerBarImplementor power = Object.FindObjectOfType<PowerBarImplementor>();
            // The charge before cloaking is the reference. The wait below ends only once the rival
            // has heard the cloak and the charge has fallen by more than 0.1.
            float charge = power.GetCharge();

            match.Key(KeyCode.Alpha2);
            // Right after the press, the invisibility behaviour is off. Of the cloak's two
            // objects, the first is shown and the second is hidden.
            Assert.False(machine.IsEnabled());
            Assert.True(cloak.GetFirstObject().activeSelf);
            Assert.False(cloak.GetSecondObject().activeSelf);
            match.FramesUntil(() => invisible.What != null && power.GetCharge() < charge - 0.1f);
            Assert.NotNull(invisible.What);
            Assert.True(power.GetCharge() < charge - 0.1f);

            // A second press reverses this, and the rival must then hear the visible event.
            match.Key(KeyCode.Alpha2);
            Assert.True(machine.IsEnabled());
            Assert.True(cloak.GetSecondObject().activeSelf);
            match.FramesUntil(() => visible.What != null);
            Assert.NotNull(visible.What);
        }
    }

    [Fact]
    public void APingPutOnTheMinimapFromTheMapAndPingKeysStandsOnTheMapWithThePlayersNameAndTheBattleServerTellsItToTheTeam()
    {
        PlayerRecord mate = new PlayerRecord("mate", "mate", GameServer.Catalog.StartingRobot(1u).Cubes, 0u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { mate }))
        {
            Heard ping = new Heard();
            // The listener is registered before the robot spawns, so a ping sent at any later
            // point still reaches it.
            match.dispatchers["mate"].DispatchNetworkCommand<PingMessage>(NetworkEvent.MapPingEvent, ping);
            match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
            match.Bind(StringLookup.Lookup(1458744343), KeyCode.M);
            match.Bind(StringLookup.Lookup(1458745115), KeyCode.G);

            // The map key held opens the ping mode on the minimap; a ping key let go there puts a
            // ping a quarter of the way across the map from its first corner (MapBounds).
            EngineHost.SetMousePosition(new Vector3(Screen.width - 100f, 100f));
            EngineHost.KeyDown(KeyCode.M);
            match.Frames(5);
            // The ping key is pressed while the map key is still held, and the map key is released
            // only afterwards.
            match.Key(KeyCode.G);
            EngineHost.KeyUp(KeyCode.M);
            match.Frames(2);
            GameObject placed = GameObject.Find(Simulation.PingType.MOVE_HERE + "(Clone)");
            // The ping must land at world x 75 and z -75, and its label must carry the local
            // player's name.
            Assert.Equal(new Vector2(75f, -75f), new Vector2(placed.transform.position.x, placed.transform.position.z));
            Assert.Equal("pilot", placed.GetComponent<Simulation.MapPingComponent>().pingLabel.text);
            match.FramesUntil(() => ping.What != null);
            // The mate must receive a ping of the same type that was placed.
            Assert.Equal(Simulation.PingType.MOVE_HERE, ((PingMessage)ping.What).pingType);
        }
    }

    [Fact]
    public void TheEnergyModulesKeyUsesItsPowerAndTheBattleServerTellsTheOthers()
    {
        using (TestDrive match = ModuleMatch(GameServer.Catalog.Energy, ItemCategory.EnergyModule))
        {
            Heard activated = new Heard();
            match.dispatchers["rival"].DispatchNetworkCommand<ByteValueSerializer>(NetworkEvent.EnergyModuleActivated, activated);
            // The power that the module takes, as its stats give it.
            Object.FindObjectOfType<Simulation.Hardware.BaseModuleImplementor>().manaCost = 1f;
            PowerBarImplementor power = Object.FindObjectOfType<PowerBarImplementor>();
            float charge = power.GetCharge();

            match.Key(KeyCode.Alpha2);
            // With a cost of one, the charge must fall by about one, within 0.1 either way.
            Assert.InRange(power.GetCharge(), charge - 1.1f, charge - 0.9f);
            match.FramesUntil(() => activated.What != null);
            Assert.NotNull(activated.What);
        }
    }

    [Fact]
    public void TheRadarModulesKeyTurnsItsRadarOnAndTheBattleServerTellsTheOthers()
    {
        using (TestDrive match = ModuleMatch(GameServer.Catalog.Radar, ItemCategory.RadarModule))
        {
            Heard activated = new Heard();
            match.dispatchers["rival"].DispatchNetworkCommand<ByteValueSerializer>(NetworkEvent.RemoteRadarModuleActivated, activated);
            Simulation.Hardware.Modules.RadarModuleImplementor radar = Object.FindObjectOfType<Simulation.Hardware.Modules.RadarModuleImplementor>();
            // How long the radar lasts, as its stats give it.
            radar.radarDuration = 10f;

            match.Key(KeyCode.Alpha2);
            // The radar is active right after the press, while the rival's notice arrives over
            // later frames.
            Assert.True(radar.isRadarActive.value);
            match.FramesUntil(() => activated.What != null);
            Assert.NotNull(activated.What);
        }
    }
}
