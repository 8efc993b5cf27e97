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

    // The starting robot with the weapon given in the laser's place.
    static byte[] RobotWith(uint weapon)
    {
        System.Collections.Generic.List<uint> cubes = new System.Collections.Generic.List<uint>();
        for (uint x = 0; x < 3; x++)
            for (uint z = 0; z < 4; z++)
                cubes.AddRange(new uint[] { GameServer.Catalog.Block, 23 + x, 1, 23 + z });
        cubes.AddRange(new uint[] { GameServer.Catalog.Wheel, 22, 1, 23, GameServer.Catalog.Wheel, 26, 1, 23, GameServer.Catalog.Wheel, 22, 1, 26, GameServer.Catalog.Wheel, 26, 1, 26, weapon, 24, 2, 24 });
        return GameServer.Robot.Build(1u, "Robot", cubes.ToArray()).Cubes;
    }

    // The rival's robot 50 (or as given) ahead of the pilot's weapon once the pilot's robot stands
    // on the ground, and what the rival hears of the cubes damaged.
    static DamageHeard RivalAhead(TestDrive match, float ahead = 50f)
    {
        match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
        Transform pilot = GameObject.FindWithTag(StringLookup.Lookup(1458752397)).transform;
        DamageHeard heard = new DamageHeard();
        match.dispatchers["rival"].DispatchNetworkCommand<WeaponCubeData>(NetworkEvent.DestroyCube, heard);
        Transform muzzle = pilot.GetComponentInChildren<Simulation.Hardware.Weapons.BaseWeaponImplementor>().transform;
        match.FramesUntil(() => muzzle.position.y < 1f);
        Vector3 weapon = muzzle.position;
        match.dispatchers["rival"].DispatchCommandOne(NetworkEvent.RegisterNewMachine, new PlayerSpawnMessage(1, 1, new Vector3(weapon.x, pilot.position.y, weapon.z + ahead), Quaternion.identity, "rival", 0, Vector3.zero));
        match.Frames(5);
        return heard;
    }
}
