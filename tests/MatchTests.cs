/*
 * Runs the game's match code inside the engine host for xUnit. TestDrive sets up the global state
 * that the hub would leave behind, and for online modes it hosts a battle server in process and
 * joins every player to it as a network client. It then loads the map's scene and runs frames on
 * demand. Tests press bound keys, send clicks and network commands, and wait on FramesUntil for
 * objects or labels to appear. Dispose restores the global state, servers and keyboard map and
 * loads the hub's scene. The shared collection keeps these tests from running in parallel with
 * others on the same engine host.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using ExitGames.Client.Photon;
using RCNetwork.Events;
using Rewired;
using Svelto.Command.Dispatcher;
using Svelto.DataStructures;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

// In a running match: a test drive of the garage's robot in the start's battle scene, as the hub
// hands it over, and the player's input through the input plug-in's actions.
[Collection("EngineHost")]
public partial class MatchTests
{
    [Fact]
    public void EscapeOpensTheMatchsPauseMenuWhichResumesOrQuitsBackToTheHub()
    {
        using (TestDrive drive = new TestDrive())
        {
            // The test drive pauses while its menu is open, and goes on when it is resumed.
            drive.Bind(StringLookup.Lookup(1458754174), KeyCode.Escape);
            drive.Key(KeyCode.Escape);
            Assert.True(GameObject.Find("PauseMenu").activeInHierarchy);
            // The menu slows the game clock below 1 while it is open.
            Assert.True(Time.timeScale < 1f);
            UICamera.Notify(GameObject.Find("Resume"), "OnClick", null);
            // Two frames for the menu to close and the time scale to return to 1 after the click.
            drive.Frames(2);
            Assert.Null(GameObject.Find("PauseMenu"));
            Assert.Equal(1f, Time.timeScale);

            // Reopens the menu to take the Quit path this time.
            drive.Key(KeyCode.Escape);

            UICamera.Notify(GameObject.Find("Quit"), "OnClick", null);
            // Quit loads the hub's scene, whose name SceneLoader holds and for which the
            // constructor registers an empty loader.
            drive.FramesUntil(() => SceneManager.GetActiveScene().name == SceneLoader.SceneName);
            Assert.Equal(SceneLoader.SceneName, SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void AHeldKeyBoundToForwardDrivesTheLocalRobotsInput()
    {
        using (TestDrive drive = new TestDrive())
        {
            // Binds W to the forward action; the key is then held across two frames and released.
            drive.Bind(StringLookup.Lookup(1458744472), KeyCode.W);
            MachineInputWrapper input = UnityEngine.Object.FindObjectOfType<MachineInputWrapper>();
            EngineHost.KeyDown(KeyCode.W);
            drive.Frames(2);
            // forwardAxis follows the key: 1 while held, back to 0 two frames after release.
            Assert.Equal(1f, input.forwardAxis);
            EngineHost.KeyUp(KeyCode.W);
            drive.Frames(2);
            Assert.Equal(0f, input.forwardAxis);
        }
    }

    [Fact]
    public void TheLocalRobotRestsOnTheMapsGround()
    {
        using (TestDrive drive = new TestDrive())
        {
            // Three seconds of falling would take it 44 below where it stands.
            float start = Time.fixedTime;
            // Counted in Time.fixedTime, so the three seconds are simulated physics time, however
            // long the frames take in real time.
            drive.FramesUntil(() => Time.fixedTime > start + 3f);
            // The window from -1 to 3 allows for settling onto the ground, but not for the roughly
            // 44-unit fall through it.
            Assert.InRange(GameObject.FindWithTag(StringLookup.Lookup(1458752397)).transform.position.y, -1f, 3f);
        }
    }

    [Fact]
    public void AMatchWhoseOtherTeamLeavesIsWonShowsItsResultAndGoesBackToTheHub()
    {
        byte[] robot = GameServer.Catalog.StartingRobot(1u).Cubes;
        PlayerRecord rival = new PlayerRecord("rival", "rival", robot, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }))
        {
            match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
            Assert.NotNull(GameObject.FindWithTag(StringLookup.Lookup(1458752397)));
            // Disconnecting the rival's client empties the other team, which wins the match for
            // the pilot.
            match.clients["rival"].Disconnect();
            // This win screen is a cloned prefab; the lost-match test checks that it stays absent
            // there.
            match.FramesUntil(() => GameObject.Find(StringLookup.Lookup(1458824450) + "(Clone)") != null);
            Assert.NotNull(GameObject.Find(StringLookup.Lookup(1458824450) + "(Clone)"));

            // The match over, its pause menu's quit goes back to the hub.
            match.Bind(StringLookup.Lookup(1458754174), KeyCode.Escape);
            match.Key(KeyCode.Escape);
            UICamera.Notify(GameObject.Find("Quit"), "OnClick", null);
            match.FramesUntil(() => SceneManager.GetActiveScene().name == SceneLoader.SceneName);
            Assert.Equal(SceneLoader.SceneName, SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void AMatchThatTheBattleServerEndsWithTheOtherTeamAheadIsLost()
    {
        byte[] robot = GameServer.Catalog.StartingRobot(1u).Cubes;
        PlayerRecord rival = new PlayerRecord("rival", "rival", robot, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }))
        {
            match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
            // The server ends the match in favour of 1, the rival's side.
            match.battle.End(1);
            match.FramesUntil(() => GameObject.Find(StringLookup.Lookup(1458824467) + "(Clone)") != null);
            Assert.NotNull(GameObject.Find(StringLookup.Lookup(1458824467) + "(Clone)"));
            // Only the loss screen appears; the win screen does not.
            Assert.Null(GameObject.Find(StringLookup.Lookup(1458824450) + "(Clone)"));
        }
    }

    [Fact]
    public void ANormalMatchsCapturePointsStandWhereTheBattleServerPutsThemAndTakeTheColourOfTheTeamThatCapturesThem()
    {
        byte[] robot = GameServer.Catalog.StartingRobot(1u).Cubes;
        PlayerRecord rival = new PlayerRecord("rival", "rival", robot, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.Normal, StringLookup.Lookup(1458828058), new[] { rival }))
        {
            // Waits for the first cloned capture-point prefab before collecting every capture
            // point in the scene.
            match.FramesUntil(() => GameObject.Find(StringLookup.Lookup(1458815817) + "(Clone)") != null);
            Dictionary<float, Simulation.BattleArena.CapturePoint.CapturePointMonoBehaviour> points = new Dictionary<float, Simulation.BattleArena.CapturePoint.CapturePointMonoBehaviour>();
            foreach (Simulation.BattleArena.CapturePoint.CapturePointMonoBehaviour point in UnityEngine.Object.FindObjectsOfType<Simulation.BattleArena.CapturePoint.CapturePointMonoBehaviour>())
                points.Add((float)Math.Round(point.transform.position.x), point);
            // Exactly three points, at x -40, 0 and 40.
            Assert.Equal(new[] { -40f, 0f, 40f }, new SortedSet<float>(points.Keys));

            // Read against the asserts below: the point at 0 takes the team colour, the one at -40
            // the enemy colour, and the one at 40 does not take the team colour.
            match.battle.Capture(1, 0);
            match.battle.Capture(0, 1);
            // Three frames for the captures to reach the spheres' materials.
            match.Frames(3);
            Assert.Equal(points[0f].team, points[0f].sphere.material.color);
            Assert.Equal(points[-40f].enemy, points[-40f].sphere.material.color);
            Assert.NotEqual(points[40f].team, points[40f].sphere.material.color);
        }
    }

    [Fact]
    public void ASelfDestructFromThePauseMenuIsConfirmedByTheBattleServerAndCountsDownToTheRespawnAtASpawnPointOfTheTeam()
    {
        byte[] robot = GameServer.Catalog.StartingRobot(1u).Cubes;
        PlayerRecord rival = new PlayerRecord("rival", "rival", robot, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        // The rival joins the battle server first, so the pilot's player id is 1 and its machine id 2.
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }, pilotLast: true))
        {
            match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
            match.Bind(StringLookup.Lookup(1458754174), KeyCode.Escape);
            match.Key(KeyCode.Escape);
            // The pause menu's Respawn button asks the battle server to self-destruct the robot.
            UICamera.Notify(GameObject.Find("Respawn"), "OnClick", null);
            match.FramesUntil(() => GameObject.Find("RespawnWait") != null);
            // The wait label first reads one looked-up text, then the test waits for it to change
            // to a second text.
            Assert.Equal(StringLookup.Lookup(1458817937), GameObject.Find("RespawnWait").GetComponent<HUDWaitTimeView>().label.text);
            match.FramesUntil(() => GameObject.Find("RespawnWait").GetComponent<HUDWaitTimeView>().label.text != StringLookup.Lookup(1458817937));
            Assert.Equal(StringLookup.Lookup(1458817924), GameObject.Find("RespawnWait").GetComponent<HUDWaitTimeView>().label.text);

            // The wait over, the note that the respawn is ready shows, and a click on it has the
            // battle server's respawn point put the robot back at its team's first spawn point; the
            // robot's respawn done, the wait's view goes.
            Transform machine = GameObject.FindWithTag(StringLookup.Lookup(1458752397)).transform;
            match.FramesUntil(() => GameObject.Find("ReadyToRespawn") != null);
            UICamera.Notify(GameObject.Find("ReadyToRespawn"), "OnClick", null);
            match.FramesUntil(() => GameObject.Find("RespawnWait") == null);
            // Asks the battle server for team 0's first spawn point; ten units of slack allow for
            // the robot settling after it is placed.
            GameServer.Battle.SpawnPoint(0, 0, out float x, out float y, out float z);
            Assert.InRange(Vector3.Distance(new Vector3(x, y, z), machine.position), 0f, 10f);
            Assert.Null(GameObject.Find("ReadyToRespawn"));
            Assert.Null(GameObject.Find("RespawnWait"));
        }
    }

    [Fact]
    public void AKillFromTheBattleServerDestroysTheLocalRobotWhichWaitsToRespawn()
    {
        byte[] robot = GameServer.Catalog.StartingRobot(1u).Cubes;
        PlayerRecord rival = new PlayerRecord("rival", "rival", robot, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }))
        {
            match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
            // The rival's machine, as its client registers it; then the rival (id 1) kills the
            // pilot (id 0).
            match.dispatchers["rival"].DispatchCommandOne(NetworkEvent.RegisterNewMachine, new PlayerSpawnMessage(1, 1, Vector3.up, Quaternion.identity, "rival", 0, Vector3.zero));
            match.Frames(5);
            // Kill takes the victim first and the killer second, which matches Kill(1, 0) in the
            // stats test, where the pilot kills the rival.
            match.battle.Kill(0, 1);
            match.FramesUntil(() => GameObject.Find("RespawnWait") != null);
            // The respawn wait opens with the same first text as after a self-destruct.
            Assert.Equal(StringLookup.Lookup(1458817937), GameObject.Find("RespawnWait").GetComponent<HUDWaitTimeView>().label.text);
        }
    }

    [Fact]
    public void TheLocalRobotsFirstWeaponIsSelectedAndToldToTheOtherPlayers()
    {
        byte[] robot = GameServer.Catalog.StartingRobot(1u).Cubes;
        PlayerRecord rival = new PlayerRecord("rival", "rival", robot, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }))
        {
            // Waits until the rival's SelectionHeard receives the pilot's broadcast weapon
            // selection.
            match.FramesUntil(() => match.selections["rival"].Heard != null);
            ItemSlotData selection = match.selections["rival"].Heard;
            // The pilot joined the battle server first: its player id is 0.
            Assert.Equal(0, selection.SlotIndex);
            // A laser cannon in slot 0, as the starting robot's first weapon.
            Assert.Equal(ItemCategory.LaserCannon, selection.Item.itemCategory);
        }
    }

    [Fact]
    public void AModuleOnTheRobotGetsTheMachinesDimensionsWhenItsTestDriveLoads()
    {
        // Two blocks side by side at x 24 and 25, with the cloak on top of the first; the cloak is
        // the module whose dimensions are checked.
        byte[] robot = GameServer.Robot.Build(1u, "Robot", GameServer.Catalog.Block, 24, 1, 24, GameServer.Catalog.Block, 25, 1, 24, GameServer.Catalog.Cloak, 24, 2, 24).Cubes;
        // Test mode with no other players, so no battle server is hosted and the map loads alone.
        using (TestDrive match = new TestDrive(GameModeType.TestMode, StringLookup.Lookup(1458756976), new PlayerRecord[0], robot))
        {
            Simulation.Hardware.BaseModuleImplementor cloak = UnityEngine.Object.FindObjectOfType<Simulation.Hardware.BaseModuleImplementor>();
            // The cloak's cube type is handled with the default module descriptor.
            Assert.IsType<DefaultModuleItemDescriptor>(GlobalState.CubeHandlers[new CubeTypeID(GameServer.Catalog.Cloak)].Descriptor());
            // Offsets that differ show that the machine's dimensions reached the module when it
            // loaded.
            Assert.NotEqual(cloak.fromOffset, cloak.toOffset);
        }
    }

    // What a player on the battle server hears of the items that the others select.
    sealed class SelectionHeard : IDispatchableCommandWithDependency
    {
        /// <summary>
        /// The last item selection handed in; it stays null until a broadcast arrives.
        /// </summary>
        public ItemSlotData Heard;

        /// <summary>
        /// The dispatcher passes the received message as the dependency; storing it is all this
        /// command does, which is why Execute is empty.
        /// </summary>
        public IDispatchableCommand Inject(object dependency)
        {
            Heard = (ItemSlotData)dependency;
            return this;
        }

        public void Execute()
        {
        }
    }

    /// <summary>
    /// One test's match. The constructor records whatever static state it is about to change, and
    /// Dispose puts it back, so each TestDrive belongs in a using block.
    /// </summary>
    sealed class TestDrive : IDisposable
    {
        /// <summary>
        /// WorldSwitchController's private static properties object, read by reflection; its fields
        /// are copied into worldBefore before any change and written back in Dispose.
        /// </summary>
        readonly object world = typeof(WorldSwitchController).GetField("properties", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        /// <summary>
        /// The Photon server in place before the test; Dispose restores it, as it does
        /// previousBattle for the network server.
        /// </summary>
        readonly PhotonServer previous = PhotonServer.Current;
        readonly Dictionary<FieldInfo, object> worldBefore = new Dictionary<FieldInfo, object>();
        readonly NetworkServer previousBattle = NetworkServer.Current;
        /// <summary>
        /// The battle server hosted in process for every mode except TestMode.
        /// </summary>
        public readonly GameServer.Battle battle = new GameServer.Battle();
        /// <summary>
        /// The clients, selections and dispatchers below are all keyed by player name and filled by
        /// Join.
        /// </summary>
        public readonly Dictionary<string, NetworkClient> clients = new Dictionary<string, NetworkClient>();
        public readonly Dictionary<string, SelectionHeard> selections = new Dictionary<string, SelectionHeard>();
        public readonly Dictionary<string, NetworkCommandDispatcher> dispatchers = new Dictionary<string, NetworkCommandDispatcher>();

        // A player on the battle server, by name.
        NetworkClient Join(string name)
        {
            NetworkClient client = new NetworkClient();
            // Each player gets its own dispatcher, kept by name so tests can send commands as that
            // player.
            NetworkCommandDispatcher dispatcher = dispatchers[name] = new NetworkCommandDispatcher { Serializer = new ConnectionIdRegistry() };
            // Registered before connecting, so no weapon broadcast sent during the join is missed.
            dispatcher.DispatchNetworkCommand<ItemSlotData>(NetworkEvent.BroadcastWeaponSelect, selections[name] = new SelectionHeard());
            new NetworkSession(client, dispatcher);
            // Port 9000 is also the one given to CubeDataStore for the game's own connection.
            client.Connect("localhost", 9000);
            // Three frames to connect before the name is sent, then two more for the server to
            // register it.
            Frames(3);
            dispatcher.DispatchCommandOne(NetworkEvent.RegisterPlayerName, new StringMessage(name));
            Frames(2);
            return client;
        }

        // What the hub hands over to a test drive (see BattleTests), and the test mode's scene
        // loaded; the hub's scene stands empty.
        public TestDrive() : this(GameModeType.TestMode, StringLookup.Lookup(1458756976), new PlayerRecord[0])
        {
        }

        // A match of the mode given on the map given, with the other players given; one on the
        // battle server joins before the map is loaded, as the lobby's EnterBattle does.
        public TestDrive(GameModeType mode, string map, PlayerRecord[] others, byte[] robot = null, bool pilotLast = false, ControlSettings controls = null, int[] order = null)
        {
            // Logs in as "pilot", the key the players, clients and dispatchers dictionaries use
            // for the local player.
            Authentication.User.Initialize("pilot", null, "session", false, null);
            GlobalState.CubeHandlers = CubeTypeParser.ParseCubeTypes(GameServer.Catalog.CubeList());
            // Resets both chat connections so that nothing from an earlier test carries over.
            foreach (ChatService2 connection in new[] { (ChatService2)GlobalEventBus.Instance().Registry(), (ChatService2)SharedServices.GetInstance().GetService() })
                connection.Reset();
            EngineHost.RunFrame();
            ((ConfigRequest)new ItemCatalogRequest()).Complete();
            // Hands the fetch task a prepared response; ClearCachedResponse in Dispose drops it
            // again.
            new FetchOperationTask().HandleResponse(new OperationResponse { OperationCode = 72, Parameters = new Dictionary<byte, object> { { 196, new Hashtable { { "#1458751116", 100 }, { "#1458751201", 100 } } } } });
            GlobalState.Profile = new ColorTable(GameServer.Catalog.Palette());
            GlobalState.WeaponStats = WeaponStatsRequest.ParseWeaponStats(GameServer.Server.WeaponStats());
            GlobalState.ItemIds = new uint[] { 0u };
            // With no robot given, the starting robot is used for both the pilot's model and its
            // player record.
            robot = robot ?? GameServer.Catalog.StartingRobot(1u).Cubes;
            // Entity id 0 matches the single id in ItemIds set above.
            GlobalState.EntityById[0u] = new ControlSettingsHolder { name = "Robot", model = new MachineModel(robot), controlSettings = controls ?? new ControlSettings() };
            Dictionary<string, PlayerRecord> players = new Dictionary<string, PlayerRecord>
            {
                { "pilot", new PlayerRecord("pilot", "pilot", robot, 0u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, order ?? GameServer.Catalog.StartingRobot(1u).WeaponOrder) },
            };
            // Others are keyed by name, so one named "pilot" would replace the local player's
            // record.
            foreach (PlayerRecord other in others)
                players[other.Name] = other;
            CubeDataStore.Players = new ReadOnlyDictionary<string, PlayerRecord>(players);
            // Copied before gameMode, isTestRun and isOnline are written, so Dispose restores the
            // values from before the test.
            foreach (FieldInfo field in world.GetType().GetFields())
                worldBefore[field] = field.GetValue(world);
            world.GetType().GetField("gameMode").SetValue(world, mode);
            world.GetType().GetField("isTestRun").SetValue(world, mode == GameModeType.TestMode);
            PhotonServer.Current = new GameServer.Server();
            // The hub's loading asks for the items' config (SceneLoader), which the battle's engines read as the robot's cubes join.
            ItemCatalogRequest items = new ItemCatalogRequest();
            items.Execute();
            // Waits up to FramesUntil's ten seconds for the request to finish.
            FramesUntil(() => items.isDone);
            // Only online modes get a battle server, clients and a loading screen.
            if (mode != GameModeType.TestMode)
            {
                CubeDataStore.ServerAddress = "localhost";
                CubeDataStore.ServerPort = 9000;
                CubeDataStore.MapName = map;
                CubeDataStore.GameMode = new GameModeKey(mode, false, false, false);
                world.GetType().GetField("isOnline").SetValue(world, true);
                Dictionary<string, int> teams = new Dictionary<string, int>();
                foreach (PlayerRecord player in players.Values)
                    teams[player.Name] = (int)player.Amount;
                battle.Host(null, teams);
                NetworkServer.Current = battle;
                RCNetwork.UNet.ConnectionConfigHelper.SetupConnection(new NetworkConfig(null), out ConnectionConfig config);
                // OrderBy on a bool puts false before true and keeps the order of ties, so with
                // pilotLast the pilot is the only true key and joins after the rival; this makes
                // the rival's player id 0 and the pilot's 1.
                foreach (string name in players.Keys.OrderBy(name => pilotLast && name == "pilot"))
                    clients[name] = Join(name);
                // The game's own client, which it takes as the first of all, is the pilot's.
                NetworkClient.allClients.Remove(clients["pilot"]);
                NetworkClient.allClients.Insert(0, clients["pilot"]);
                // The battle's loading screen, which the hub's switch to the battle shows.
                MultiplayerLoadingScreen loading = new GameObject("BattleLoading").AddComponent<MultiplayerLoadingScreen>();
                // The labels and player list that the loading screen writes to during the switch.
                loading.sceneNameLabel = loading.gameObject.AddComponent<UILabel>();
                loading.gameModeLabel = loading.gameObject.AddComponent<UILabel>();
                new GameObject("Players").AddComponent<Battle.LobbyPlayerListView>().transform.SetParent(loading.transform, false);
                // Kept through the map load, as the hub's own loading screen would be.
                UnityEngine.Object.DontDestroyOnLoad(loading.gameObject);
            }
            // The game's scenes, plus an empty loader for the hub's scene that Quit and Dispose go
            // back to, must be registered before the map loads.
            Program.RegisterScenes();
            EngineHost.RegisterScene(SceneLoader.SceneName, () => { });
            SceneManager.LoadScene(map);
            // A hundred frames for the map to load and the match to start; tests wait further with
            // FramesUntil.
            Frames(100);
        }

        // The key given to the action, as the controls screen reassigns it.
        public void Bind(string action, KeyCode key)
        {
            // Player 0's first keyboard map in category 0 and layout 0; one of its elements is
            // replaced with the new key.
            ControllerMap map = ReInput.players.GetPlayer(0).controllers.maps.GetFirstMapInCategory(ControllerType.Keyboard, 0, 0);
            // A positive button element for the named action, tied to that map.
            ActionElementMap element = new ActionElementMap { actionId = ReInput.mapping.GetAction(action).id, elementType = ControllerElementType.Button, axisContribution = Pole.Positive, controllerMap = map };
            new SaveDataManager().ReplaceElementMapWithKey(0, ControllerType.Keyboard, map, element, key);
        }

        /// <summary>
        /// Holds the key for the given number of frames, then releases it and runs one more frame
        /// so the release is read.
        /// </summary>
        public void Key(KeyCode key, int frames = 1)
        {
            EngineHost.KeyDown(key);
            Frames(frames);
            EngineHost.KeyUp(key);
            Frames(1);
        }

        public void FramesUntil(Func<bool> condition)
        {
            // Checks the condition before every frame and runs no frame if it already holds; it
            // stops after ten seconds of wall time without failing, so callers assert afterwards.
            for (Stopwatch clock = Stopwatch.StartNew(); !condition() && clock.Elapsed.TotalSeconds < 10; Thread.Sleep(10))
                EngineHost.RunFrame();
        }

        public void Frames(int count)
        {
            for (int frame = 0; frame < count; frame++)
                EngineHost.RunFrame();
        }

        public void Dispose()
        {
            // Puts back the default keyboard maps that Bind changed.
            ReInput.players.GetPlayer(0).controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
            GlobalState.CubeHandlers = null;
            GlobalState.Profile = null;
            GlobalState.WeaponStats = null;
            GlobalState.ItemIds = null;
            GlobalState.EntityById.Clear();
            new FetchOperationTask().ClearCachedResponse();
            PhotonServer.Current = previous;
            NetworkServer.Current = previousBattle;
            // Shuts down every client Join created, which also ends the pilot's connection.
            NetworkClient.ShutdownAll();
            // Writes back every world field copied before the test.
            foreach (KeyValuePair<FieldInfo, object> field in worldBefore)
                field.Key.SetValue(world, field.Value);
            // The match's objects go with its scene; the engine's runners stay for the next test.
            SceneManager.LoadScene(SceneLoader.SceneName);
            // One frame for the hub scene's load to take effect before the next test.
            EngineHost.RunFrame();
        }
    }
}
