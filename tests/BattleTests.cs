using System.Collections.Generic;
using System.IO;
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
        GlobalState.CubeHandlers = new Dictionary<CubeTypeID, ItemDefinition2>
        {
            { new CubeTypeID(1u), new ItemDefinition2(1u, 100, 0f, ItemCategory.NotAFunctionalItem, 63u, false, null, "cube1", SpecialCubesKind.None, ItemSize.NotAWeapon, 1, false, 0u, BuildVisibility.All, false, ItemType.NotAFunctionalItem) },
            { new CubeTypeID(3u), new ItemDefinition2(10u, 200, 0f, ItemCategory.LaserCannon, 63u, false, null, "cube3", SpecialCubesKind.None, ItemSize.Small, 3, false, 0u, BuildVisibility.All, false, ItemType.Weapon) },
        };
        Dictionary<System.Type, OperationResponse> loaded = (Dictionary<System.Type, OperationResponse>)typeof(CachedOperation<ScoreSnapshot>).GetField("cachedResponses", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        loaded[typeof(FetchOperationTask)] = new OperationResponse { OperationCode = 72, Parameters = new Dictionary<byte, object> { { 196, new Hashtable { { "#1458751116", 100 }, { "#1458751201", 100 } } } } };
        GlobalState.Profile = new ColorTable(new byte[] { 1, 0, 0, 0, 200, 200, 200, 120, 120, 120, 60, 60, 60, 1 });
        GlobalState.WeaponStats = new Dictionary<int, WeaponStatsData> { { ItemKeys.ToItemKey(ItemCategory.CloakModule, ItemSize.Medium), (WeaponStatsData)RuntimeHelpers.GetUninitializedObject(typeof(WeaponStatsData)) } };
        GlobalState.ItemIds = new uint[] { 0u };
        GlobalState.EntityById[0u] = new ControlSettingsHolder { name = "Robot", model = new MachineModel(Robot(1u)), controlSettings = new ControlSettings() };
        CubeDataStore.Players = new ReadOnlyDictionary<string, PlayerRecord>(new Dictionary<string, PlayerRecord>
        {
            { "pilot", new PlayerRecord("pilot", "pilot", Robot(1u), 0u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]) },
        });
        object world = typeof(WorldSwitchController).GetField("properties", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        world.GetType().GetField("gameMode").SetValue(world, GameModeType.TestMode);
        world.GetType().GetField("isTestRun").SetValue(world, true);
        try
        {
            Program.RegisterScenes();
            SceneManager.LoadScene(StringLookup.Lookup(1458756976));
            for (int frame = 0; frame < 100; frame++)
                EngineHost.RunFrame();

            // The local player's robot stands at one of the test mode's spawn points.
            GameObject robot = GameObject.FindWithTag(StringLookup.Lookup(1458752397));
            Assert.NotNull(robot);
            Transform points = GameObject.Find(SpawnPoints.SpawnPointsType.TestModeEnemy.ToString()).transform;
            Assert.Contains(points.GetComponentsInChildren<SpawningPoint>(), point => Vector3.Distance(Vector3.Scale(point.transform.position - robot.transform.position, new Vector3(1f, 0f, 1f)), Vector3.zero) < 1f);
        }
        finally
        {
            GlobalState.CubeHandlers = null;
            GlobalState.Profile = null;
            GlobalState.WeaponStats = null;
            GlobalState.ItemIds = null;
            GlobalState.EntityById.Clear();
            loaded.Remove(typeof(FetchOperationTask));
            world.GetType().GetField("isTestRun").SetValue(world, false);
            foreach (GameObject root in Object.FindObjectsOfType<GameObject>())
                if (root.transform.parent == null)
                    Object.Destroy(root);
            EngineHost.RunFrame();
        }
    }

    /// <summary>
    /// A robot's bytes as the garage keeps them: the number of cubes, then each cube's type, its
    /// place on the grid and its orientation.
    /// </summary>
    static byte[] Robot(params uint[] cubes)
    {
        MemoryStream stream = new MemoryStream();
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(cubes.Length);
            for (int i = 0; i < cubes.Length; i++)
            {
                writer.Write(cubes[i]);
                writer.Write(new byte[] { (byte)(10 + i), 1, 10, 0 });
            }
        }
        return stream.ToArray();
    }
}
