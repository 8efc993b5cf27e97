using RCNetwork.Events;
using UnityEngine;
using Xunit;

// The shield and teleport modules in a running match.
public partial class MatchTests
{
    [Fact]
    public void TheShieldModulesKeyPutsAShieldUpAheadAndTheBattleServerTellsTheOthers()
    {
        byte[] robot = GameServer.Robot.Build(1u, "Robot", GameServer.Catalog.Block, 24, 1, 24, GameServer.Catalog.Block, 25, 1, 24, GameServer.Catalog.Laser, 25, 2, 24, GameServer.Catalog.Shield, 24, 2, 24).Cubes;
        int[] order = { ItemKeys.ToItemKey(ItemCategory.LaserCannon, ItemSize.Small), ItemKeys.ToItemKey(ItemCategory.ShieldModule, ItemSize.Medium), 0, 0, 0 };
        PlayerRecord rival = new PlayerRecord("rival", "rival", GameServer.Catalog.StartingRobot(1u).Cubes, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }, robot, order: order))
        {
            Heard spawned = new Heard();
            match.dispatchers["rival"].DispatchNetworkCommand<TransformPacket2>(NetworkEvent.SpawnShield, spawned);
            match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
            match.Bind(StringLookup.Lookup(1458745269), KeyCode.Alpha2);

            match.Key(KeyCode.Alpha2);
            Simulation.ShieldEntity shield = Object.FindObjectOfType<Simulation.ShieldEntity>();
            Assert.NotNull(shield);
            // Nothing in its way: it stands at the module's range (its stats' 40) ahead of the camera.
            Assert.True(shield.gameObject.activeSelf);
            Assert.InRange(Vector3.Distance(shield.transform.position, Camera.main.transform.position), 40f, 42f);
            match.FramesUntil(() => spawned.What != null);
            Assert.NotNull(spawned.What);
        }
    }
}
