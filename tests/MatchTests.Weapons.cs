using System.Linq;
using RCNetwork.Events;
using UnityEngine;
using Xunit;

// Firing the weapons other than the laser in a running match, at another player's robot.
public partial class MatchTests
{
    // The pilot's robot: the starting robot with the weapon given where its laser stands, in the
    // first weapon slot, fired at the rival's robot 50 (or as given) ahead with the key held for two
    // shots (or one); what the battle server tells the rival of the last.
    static WeaponCubeData Fire(uint weapon, ItemCategory category, float ahead = 50f, int shots = 2)
    {
        int[] order = { ItemKeys.ToItemKey(category, ItemSize.Small), 0, 0, 0, 0 };
        PlayerRecord rival = new PlayerRecord("rival", "rival", GameServer.Catalog.StartingRobot(1u).Cubes, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }, RobotWith(weapon), order: order))
        {
            DamageHeard heard = RivalAhead(match, ahead);
            match.Bind(StringLookup.Lookup(1458744559), KeyCode.F);
            EngineHost.KeyDown(KeyCode.F);
            match.FramesUntil(() => heard.Heard != null);
            // The key held on: the next shot is told too.
            if (shots > 1)
            {
                heard.Heard = null;
                match.FramesUntil(() => heard.Heard != null);
            }
            EngineHost.KeyUp(KeyCode.F);
            return heard.Heard;
        }
    }

    // Each weapon with a straight shot, selected in the first slot and fired from the fire key held
    // (the chaingun spins up first): the battle server tells the rival of the cubes that each shot
    // struck on the rival's robot (2), the second too (one hit leaves the robot standing), which
    // share the damage dealt, the weapon's (its stats).
    [Theory]
    [InlineData(GameServer.Catalog.Rail, ItemCategory.RailGun, 70)]
    [InlineData(GameServer.Catalog.Chaingun, ItemCategory.Chaingun, 20)]
    [InlineData(GameServer.Catalog.Rocket, ItemCategory.RocketLauncher, 100)]
    public void EachWeaponFiredAtARivalsRobotDamagesItsCubesAsTheBattleServerTellsEveryPlayer(uint weapon, ItemCategory category, int damage)
    {
        WeaponCubeData heard = Fire(weapon, category);
        Assert.Equal(category, heard.Descriptor.itemCategory);
        Assert.Equal(damage, heard.Segments.Where(struck => struck.machineId == 2).Sum(struck => struck.value));
    }

    // The plasma and the mortar, fired once at a rival's robot 20 ahead (their shots fall under
    // gravity; the first flies, its projectiles made with the weapon): where the shot strikes, its
    // rays find the cubes within its weapon's damage radius (its stats'), which share its damage
    // (more than one cube struck, each ray's hit by its share, rounded up).
    [Theory]
    [InlineData(GameServer.Catalog.Plasma, ItemCategory.PlasmaCannon, 80)]
    [InlineData(GameServer.Catalog.Mortar, ItemCategory.Mortar, 90)]
    public void APlasmaOrMortarShotDamagesTheCubesWithinItsWeaponsDamageRadiusOfWhereItStrikes(uint weapon, ItemCategory category, int damage)
    {
        WeaponCubeData heard = Fire(weapon, category, 20f, 1);
        // The splash's rays are spread at random (TargetFinder.FireSpreadRays): now and then all of
        // a shot's find the struck cube alone, and a second match's first shot is read.
        if (heard.Segments.Count(cube => cube.machineId == 2) == 1)
            heard = Fire(weapon, category, 20f, 1);
        CubeSegment[] struck = heard.Segments.Where(cube => cube.machineId == 2).ToArray();
        Assert.True(struck.Length > 1);
        Assert.InRange(struck.Sum(cube => cube.value), damage, damage + 12);
    }

    // The multi-ray, fired once at a rival's robot 5 ahead (its first shot, its projectiles made
    // with the weapon): its shot's rays, spread about its line, strike more than one of the rival's
    // cubes, which share its damage (its stats' 50).
    [Fact]
    public void AMultiRayShotStrikesMoreThanOneCubeOfARivalsRobot()
    {
        WeaponCubeData heard = Fire(GameServer.Catalog.MultiRay, ItemCategory.Ion, 5f, 1);
        CubeSegment[] struck = heard.Segments.Where(cube => cube.machineId == 2).ToArray();
        Assert.True(struck.Length > 1);
        Assert.Equal(50, struck.Sum(cube => cube.value));
    }

    // A shot that strikes nothing flies on from the muzzle at its weapon's speed (the laser's 500):
    // its sweep, which the tick sets a step ahead each tick, leaves its flight's start where it was.
    [Fact]
    public void AShotThatStrikesNothingFliesOnFromTheMuzzleAtItsWeaponsSpeed()
    {
        PlayerRecord rival = new PlayerRecord("rival", "rival", GameServer.Catalog.StartingRobot(1u).Cubes, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }))
        {
            match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
            Transform pilot = GameObject.FindWithTag(StringLookup.Lookup(1458752397)).transform;
            match.FramesUntil(() => pilot.position.y < 1f);
            match.dispatchers["rival"].DispatchCommandOne(NetworkEvent.RegisterNewMachine, new PlayerSpawnMessage(1, 1, pilot.position - 50f * Vector3.forward, Quaternion.identity, "rival", 0, Vector3.zero));
            match.Frames(5);
            match.Bind(StringLookup.Lookup(1458744559), KeyCode.F);
            Simulation.Hardware.Weapons.LaserProjectileMonoBehaviour shot = null;
            EngineHost.KeyDown(KeyCode.F);
            match.FramesUntil(() => (shot = System.Array.Find(Object.FindObjectsOfType<Simulation.Hardware.Weapons.LaserProjectileMonoBehaviour>(), flying => flying.GetIsOn())) != null);
            EngineHost.KeyUp(KeyCode.F);
            Vector3 muzzle = shot.GetStartPosition();
            match.FramesUntil(() => Time.timeSinceLevelLoad - shot.GetRangeMax() > 0.2f);

            Assert.True(shot.GetIsOn());
            Assert.Equal(muzzle, shot.GetStartPosition());
            float flown = Vector3.Distance(muzzle, shot.transform.position), elapsed = Time.timeSinceLevelLoad - shot.GetRangeMax();
            Assert.InRange(flown / elapsed, 400f, 510f);
        }
    }
}
