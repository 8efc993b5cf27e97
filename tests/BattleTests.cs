using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("EngineHost")]
public class BattleTests
{
    [Fact]
    public void ATestDriveSpawnsTheLocalRobotAtATestModeSpawnPoint()
    {
        // What the hub hands over: the signed-in user, what its start-up loaded (the cube list,
        // the cosmetic limits, the palette, the weapon stats), the garage's selected robot, the
        // robot's cubes in the player list, and the test mode as the mode to load.
        Authentication.User.Initialize("pilot", null, "session", false, null);
        GlobalState.CubeHandlers = CubeTypeParser.ParseCubeTypes(GameServer.Catalog.CubeList());
        // The connections of earlier sessions are closed, and what they cached forgotten.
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
        object world = typeof(WorldSwitchController).GetField("properties", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        world.GetType().GetField("gameMode").SetValue(world, GameModeType.TestMode);
        world.GetType().GetField("isTestRun").SetValue(world, true);
        PhotonServer previous = PhotonServer.Current;
        PhotonServer.Current = new GameServer.Server();
        try
        {
            Program.RegisterScenes();
            SceneManager.LoadScene(StringLookup.Lookup(1458756976));
            for (int frame = 0; frame < 100; frame++)
                EngineHost.RunFrame();

            // The local player's robot stands at one of the test mode's spawn points.
            GameObject body = GameObject.FindWithTag(StringLookup.Lookup(1458752397));
            Assert.NotNull(body);
            Transform points = GameObject.Find(SpawnPoints.SpawnPointsType.TestModeEnemy.ToString()).transform;
            Assert.Contains(points.GetComponentsInChildren<SpawningPoint>(), point => Vector3.Distance(Vector3.Scale(point.transform.position - body.transform.position, new Vector3(1f, 0f, 1f)), Vector3.zero) < 1f);
        }
        finally
        {
            GlobalState.CubeHandlers = null;
            GlobalState.Profile = null;
            GlobalState.WeaponStats = null;
            GlobalState.ItemIds = null;
            GlobalState.EntityById.Clear();
            new FetchOperationTask().ClearCachedResponse();
            PhotonServer.Current = previous;
            world.GetType().GetField("isTestRun").SetValue(world, false);
            foreach (GameObject root in Object.FindObjectsOfType<GameObject>())
                if (root.transform.parent == null)
                    Object.Destroy(root);
            EngineHost.RunFrame();
        }
    }
}
