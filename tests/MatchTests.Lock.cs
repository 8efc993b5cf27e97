using RCNetwork.Events;
using UnityEngine;
using Xunit;

// The rocket launcher's lock-on in a running match.
public partial class MatchTests
{
    // The rocket launcher in the first weapon slot, the rival's robot 50 ahead and the camera 3 above
    // and 6 behind the pilot's weapon aimed at it: the lock engages on the rival (player 1, machine
    // 2) up to its full stage (3), which the battle server tells the rival, and the rocket fired
    // carries it.
    [Fact]
    public void TheRocketLauncherInTheFirstSlotLocksOnARivalAheadAndItsRocketCarriesTheLock()
    {
        int[] order = { ItemKeys.ToItemKey(ItemCategory.RocketLauncher, ItemSize.Small), 0, 0, 0, 0 };
        PlayerRecord rival = new PlayerRecord("rival", "rival", GameServer.Catalog.StartingRobot(1u).Cubes, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }, RobotWith(GameServer.Catalog.Rocket), order: order))
        {
            RivalAhead(match);
            Heard locked = new Heard();
            match.dispatchers["rival"].DispatchNetworkCommand<ItemSnapshot>(NetworkEvent.LockOnNotificationBroadcast, locked);
            Vector3 muzzle = GameObject.FindWithTag(StringLookup.Lookup(1458752397)).GetComponentInChildren<Simulation.Hardware.Weapons.BaseWeaponImplementor>().transform.position;
            Camera.main.transform.position = muzzle + new Vector3(0f, 3f, -6f);
            Camera.main.transform.LookAt(muzzle + new Vector3(0f, 0f, 50f));
            match.FramesUntil(() => locked.What != null);
            ItemSnapshot notice = Assert.IsType<ItemSnapshot>(locked.What);
            Assert.Equal(1, notice.Rank);
            Assert.Equal(3, notice.Tier);

            match.Bind(StringLookup.Lookup(1458744559), KeyCode.F);
            Simulation.Hardware.Weapons.RocketLauncher.RocketLauncherProjectileMonoBehaviour rocket = null;
            EngineHost.KeyDown(KeyCode.F);
            match.FramesUntil(() => (rocket = Object.FindObjectOfType<Simulation.Hardware.Weapons.RocketLauncher.RocketLauncherProjectileMonoBehaviour>()) != null);
            EngineHost.KeyUp(KeyCode.F);
            Assert.Equal(2, rocket.lockData.PositionZ);
            Assert.True(rocket.lockData.IsGrounded);
        }
    }

    // The rival's robot 50 ahead of the pilot's rocket launcher and 10 aside, the camera 3 above and 6
    // behind the launcher: a rocket fired with the camera aimed straight ahead passes the rival and
    // flies out of range; then the camera aimed at the rival gives the full lock, and aimed ahead again
    // (the rival still within the lock's cone), the next rocket (the pooled one used again) turns
    // toward the locked machine and strikes it.
    [Fact]
    public void ARocketFiredWithTheFullLockTurnsTowardTheLockedRivalOffItsLineAndStrikesIt()
    {
        int[] order = { ItemKeys.ToItemKey(ItemCategory.RocketLauncher, ItemSize.Small), 0, 0, 0, 0 };
        PlayerRecord rival = new PlayerRecord("rival", "rival", GameServer.Catalog.StartingRobot(1u).Cubes, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }, RobotWith(GameServer.Catalog.Rocket), order: order))
        {
            match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
            Transform pilot = GameObject.FindWithTag(StringLookup.Lookup(1458752397)).transform;
            Transform muzzle = pilot.GetComponentInChildren<Simulation.Hardware.Weapons.BaseWeaponImplementor>().transform;
            match.FramesUntil(() => muzzle.position.y < 1f);
            Vector3 weapon = muzzle.position;
            DamageHeard heard = new DamageHeard();
            match.dispatchers["rival"].DispatchNetworkCommand<WeaponCubeData>(NetworkEvent.DestroyCube, heard);
            match.dispatchers["rival"].DispatchCommandOne(NetworkEvent.RegisterNewMachine, new PlayerSpawnMessage(1, 1, new Vector3(weapon.x + 10f, pilot.position.y, weapon.z + 50f), Quaternion.identity, "rival", 0, Vector3.zero));
            match.Frames(5);
            Camera.main.transform.position = weapon + new Vector3(0f, 3f, -6f);
            Camera.main.transform.LookAt(weapon + new Vector3(0f, 0f, 50f));
            match.Bind(StringLookup.Lookup(1458744559), KeyCode.F);
            Simulation.Hardware.Weapons.RocketLauncher.RocketLauncherProjectileMonoBehaviour rocket = null;
            EngineHost.KeyDown(KeyCode.F);
            match.FramesUntil(() => (rocket = Object.FindObjectOfType<Simulation.Hardware.Weapons.RocketLauncher.RocketLauncherProjectileMonoBehaviour>()) != null);
            EngineHost.KeyUp(KeyCode.F);
            match.FramesUntil(() => !rocket.gameObject.activeSelf);
            Assert.Null(heard.Heard);

            Heard locked = new Heard();
            match.dispatchers["rival"].DispatchNetworkCommand<ItemSnapshot>(NetworkEvent.LockOnNotificationBroadcast, locked);
            Camera.main.transform.LookAt(weapon + new Vector3(10f, 0f, 50f));
            match.FramesUntil(() => locked.What != null);
            Camera.main.transform.LookAt(weapon + new Vector3(0f, 0f, 50f));
            match.Frames(5);
            EngineHost.KeyDown(KeyCode.F);
            match.FramesUntil(() => heard.Heard != null);
            EngineHost.KeyUp(KeyCode.F);
            Assert.All(heard.Heard.Segments, segment => Assert.Equal(2, segment.machineId));
        }
    }
}
