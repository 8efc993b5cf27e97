using RCNetwork.Events;
using UnityEngine;
using Xunit;

// The EMP module in a running match.
public partial class MatchTests
{
    // The pilot and the rival (player 1) each with the laser and an EMP, the pilot's in its second
    // slot with its key (Alpha2) bound, the rival's robot 30 ahead. The key drops the pilot's locator
    // where the camera's aim meets the ground, about 20 ahead (within the module's range, its stats'
    // 40), which the rival hears with its owner; the rival's locator, told at the pilot's robot,
    // counts down (its stats' 2 seconds) and stuns the robot in its radius (10), which the rival
    // hears.
    [Fact]
    public void TheEmpModulesKeyDropsALocatorThatTheOthersHearAndARivalsLocatorStunsTheRobotInItsRadius()
    {
        byte[] robot = GameServer.Robot.Build(1u, "Robot", GameServer.Catalog.Block, 24, 1, 24, GameServer.Catalog.Block, 25, 1, 24, GameServer.Catalog.Laser, 25, 2, 24, GameServer.Catalog.Emp, 24, 2, 24).Cubes;
        int[] order = { ItemKeys.ToItemKey(ItemCategory.LaserCannon, ItemSize.Small), ItemKeys.ToItemKey(ItemCategory.EmpModule, ItemSize.Medium), 0, 0, 0 };
        PlayerRecord rival = new PlayerRecord("rival", "rival", robot, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, order);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }, robot, order: order))
        {
            RivalAhead(match, 30f);
            match.Bind(StringLookup.Lookup(1458745269), KeyCode.Alpha2);
            Heard dropped = new Heard(), stunned = new Heard();
            match.dispatchers["rival"].DispatchNetworkCommand<SpawnPointData>(NetworkEvent.SpawnEmpLocator, dropped);
            match.dispatchers["rival"].DispatchNetworkCommand<SyncState>(NetworkEvent.SpawnEmpMachineEffect, stunned);
            Transform pilot = GameObject.FindWithTag(StringLookup.Lookup(1458752397)).transform;
            Camera.main.transform.position = pilot.position + new Vector3(0f, 3f, -6f);
            Camera.main.transform.LookAt(pilot.position + new Vector3(0f, 0f, 20f));

            match.Key(KeyCode.Alpha2);
            Vector3 ours = Object.FindObjectOfType<Simulation.EmpTargetingLocatorMonoBehaviour>().transform.position;
            Assert.InRange(ours.z - pilot.position.z, 15f, 25f);
            Assert.InRange(ours.y, -0.5f, 0.5f);
            // The locator's marker, 17 across at scale 1, is scaled to the module's radius.
            Assert.InRange(Object.FindObjectOfType<Simulation.EmpTargetingLocatorMonoBehaviour>().transform.localScale.x * 17f, 9.5f, 10.5f);
            match.FramesUntil(() => dropped.What != null);
            SpawnPointData heard = Assert.IsType<SpawnPointData>(dropped.What);
            Assert.Equal(0, heard.Level);
            Assert.InRange(Vector3.Distance(heard.Position, ours), 0f, 0.1f);

            match.dispatchers["rival"].DispatchCommandOne(NetworkEvent.BroadcastSpawnEmpLocator, new SpawnPointData().Configure(pilot.position, 10f, 3f, 2f, 1, 0));
            match.FramesUntil(() => stunned.What != null);
            Assert.True(pilot.GetComponentInParent<Simulation.MachineStunMonoBehaviour>().stunned);
            SyncState stun = Assert.IsType<SyncState>(stunned.What);
            Assert.True(stun.IsEnabled);
            Assert.Equal(0, stun.Mode);
        }
    }
}
