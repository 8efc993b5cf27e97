using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using ExitGames.Client.Photon;
using Rewired;
using Svelto.DataStructures;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// In a running match: a test drive of the garage's robot in the start's battle scene, as the hub
// hands it over, and the player's input through the input plug-in's actions.
[Collection("EngineHost")]
public class MatchTests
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
            Assert.True(Time.timeScale < 1f);
            UICamera.Notify(GameObject.Find("Resume"), "OnClick", null);
            drive.Frames(2);
            Assert.Null(GameObject.Find("PauseMenu"));
            Assert.Equal(1f, Time.timeScale);

            drive.Key(KeyCode.Escape);

            UICamera.Notify(GameObject.Find("Quit"), "OnClick", null);
            drive.FramesUntil(() => SceneManager.GetActiveScene().name == SceneLoader.SceneName);
            Assert.Equal(SceneLoader.SceneName, SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void AHeldKeyBoundToForwardDrivesTheLocalRobotsInput()
    {
        using (TestDrive drive = new TestDrive())
        {
            drive.Bind(StringLookup.Lookup(1458744472), KeyCode.W);
            MachineInputWrapper input = UnityEngine.Object.FindObjectOfType<MachineInputWrapper>();
            EngineHost.KeyDown(KeyCode.W);
            drive.Frames(2);
            Assert.Equal(1f, input.forwardAxis);
            EngineHost.KeyUp(KeyCode.W);
            drive.Frames(2);
            Assert.Equal(0f, input.forwardAxis);
        }
    }

    sealed class TestDrive : IDisposable
    {
        readonly object world = typeof(WorldSwitchController).GetField("properties", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        readonly PhotonServer previous = PhotonServer.Current;
        readonly Dictionary<FieldInfo, object> worldBefore = new Dictionary<FieldInfo, object>();

        // What the hub hands over to a test drive (see BattleTests), and the test mode's scene
        // loaded; the hub's scene stands empty.
        public TestDrive()
        {
            Authentication.User.Initialize("pilot", null, "session", false, null);
            GlobalState.CubeHandlers = CubeTypeParser.ParseCubeTypes(GameServer.Catalog.CubeList());
            foreach (ChatService2 connection in new[] { (ChatService2)GlobalEventBus.Instance().Registry(), (ChatService2)SharedServices.GetInstance().GetService() })
                connection.Reset();
            EngineHost.RunFrame();
            ((ConfigRequest)new ItemCatalogRequest()).Complete();
            new FetchOperationTask().HandleResponse(new OperationResponse { OperationCode = 72, Parameters = new Dictionary<byte, object> { { 196, new Hashtable { { "#1458751116", 100 }, { "#1458751201", 100 } } } } });
            GlobalState.Profile = new ColorTable(GameServer.Catalog.Palette());
            GlobalState.WeaponStats = new Dictionary<int, WeaponStatsData> { { ItemKeys.ToItemKey(ItemCategory.CloakModule, ItemSize.Medium), (WeaponStatsData)RuntimeHelpers.GetUninitializedObject(typeof(WeaponStatsData)) } };
            GlobalState.ItemIds = new uint[] { 0u };
            byte[] robot = GameServer.Catalog.StartingRobot(1u).Cubes;
            GlobalState.EntityById[0u] = new ControlSettingsHolder { name = "Robot", model = new MachineModel(robot), controlSettings = new ControlSettings() };
            CubeDataStore.Players = new ReadOnlyDictionary<string, PlayerRecord>(new Dictionary<string, PlayerRecord>
            {
                { "pilot", new PlayerRecord("pilot", "pilot", robot, 0u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]) },
            });
            foreach (FieldInfo field in world.GetType().GetFields())
                worldBefore[field] = field.GetValue(world);
            world.GetType().GetField("gameMode").SetValue(world, GameModeType.TestMode);
            world.GetType().GetField("isTestRun").SetValue(world, true);
            PhotonServer.Current = new GameServer.Server();
            Program.RegisterScenes();
            EngineHost.RegisterScene(SceneLoader.SceneName, () => { });
            SceneManager.LoadScene(StringLookup.Lookup(1458756976));
            Frames(100);
        }

        // The key given to the action, as the controls screen reassigns it.
        public void Bind(string action, KeyCode key)
        {
            ControllerMap map = ReInput.players.GetPlayer(0).controllers.maps.GetFirstMapInCategory(ControllerType.Keyboard, 0, 0);
            ActionElementMap element = new ActionElementMap { actionId = ReInput.mapping.GetAction(action).id, elementType = ControllerElementType.Button, axisContribution = Pole.Positive, controllerMap = map };
            new SaveDataManager().ReplaceElementMapWithKey(0, ControllerType.Keyboard, map, element, key);
        }

        public void Key(KeyCode key, int frames = 1)
        {
            EngineHost.KeyDown(key);
            Frames(frames);
            EngineHost.KeyUp(key);
            Frames(1);
        }

        public void FramesUntil(Func<bool> condition)
        {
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
            ReInput.players.GetPlayer(0).controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
            GlobalState.CubeHandlers = null;
            GlobalState.Profile = null;
            GlobalState.WeaponStats = null;
            GlobalState.ItemIds = null;
            GlobalState.EntityById.Clear();
            new FetchOperationTask().ClearCachedResponse();
            PhotonServer.Current = previous;
            foreach (KeyValuePair<FieldInfo, object> field in worldBefore)
                field.Key.SetValue(world, field.Value);
            // The match's objects go with its scene; the engine's runners stay for the next test.
            SceneManager.LoadScene(SceneLoader.SceneName);
            EngineHost.RunFrame();
        }
    }
}
