using System.Linq;
using RCNetwork.Events;
using UnityEngine;
using Xunit;

// Firing the weapons other than the laser in a running match, at another player's robot.
public partial class MatchTests
{
    // The pilot's robot: the starting robot with the weapon given where its laser stands, in the
    // first weapon slot, its shot fired at the rival's robot; what the battle server tells the rival.
    static WeaponCubeData Fire(uint weapon, ItemCategory category)
    {
        System.Collections.Generic.List<uint> cubes = new System.Collections.Generic.List<uint>();
        for (uint x = 0; x < 3; x++)
            for (uint z = 0; z < 4; z++)
                cubes.AddRange(new uint[] { GameServer.Catalog.Block, 23 + x, 1, 23 + z });
        cubes.AddRange(new uint[] { GameServer.Catalog.Wheel, 22, 1, 23, GameServer.Catalog.Wheel, 26, 1, 23, GameServer.Catalog.Wheel, 22, 1, 26, GameServer.Catalog.Wheel, 26, 1, 26, weapon, 24, 2, 24 });
        byte[] robot = GameServer.Robot.Build(1u, "Robot", cubes.ToArray()).Cubes;
        int[] order = { ItemKeys.ToItemKey(category, ItemSize.Small), 0, 0, 0, 0 };
        PlayerRecord rival = new PlayerRecord("rival", "rival", GameServer.Catalog.StartingRobot(1u).Cubes, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }, robot, order: order))
        {
            match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
            Transform pilot = GameObject.FindWithTag(StringLookup.Lookup(1458752397)).transform;
            DamageHeard heard = new DamageHeard();
            match.dispatchers["rival"].DispatchNetworkCommand<WeaponCubeData>(NetworkEvent.DestroyCube, heard);
            Transform muzzle = pilot.GetComponentInChildren<Simulation.Hardware.Weapons.BaseWeaponImplementor>().transform;
            match.FramesUntil(() => muzzle.position.y < 1f);
            Vector3 shot = muzzle.position;
            match.dispatchers["rival"].DispatchCommandOne(NetworkEvent.RegisterNewMachine, new PlayerSpawnMessage(1, 1, new Vector3(shot.x, pilot.position.y, shot.z + 50f), Quaternion.identity, "rival", 0, Vector3.zero));
            match.Frames(5);
            match.Bind(StringLookup.Lookup(1458744559), KeyCode.F);
            EngineHost.KeyDown(KeyCode.F);
            match.FramesUntil(() => heard.Heard != null);
            EngineHost.KeyUp(KeyCode.F);
            return heard.Heard;
        }
    }

    [Fact]
    public void ThePlasmaFiredAtARivalsRobotDamagesItsCubesAsTheBattleServerTellsEveryPlayer()
    {
        WeaponCubeData heard = Fire(GameServer.Catalog.Plasma, ItemCategory.PlasmaCannon);
        Assert.Equal(ItemCategory.PlasmaCannon, heard.Descriptor.itemCategory);
        Assert.Contains(heard.Segments, struck => struck.machineId == 2 && new[] { 20, 120, 220 }.Contains(struck.value));
    }
}
