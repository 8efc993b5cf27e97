using RCNetwork.Events;
using Svelto.Command.Dispatcher;
using UnityEngine;
using Xunit;

// Firing in a running match: the local robot's laser, fired from the player's input, at another
// player's robot.
public partial class MatchTests
{
    [Fact]
    public void TheLaserFiredAtARivalsRobotDamagesItsCubesAsTheBattleServerTellsEveryPlayer()
    {
        byte[] robot = GameServer.Catalog.StartingRobot(1u).Cubes;
        PlayerRecord rival = new PlayerRecord("rival", "rival", robot, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }))
        {
            // The rival's robot, the same as the pilot's, 50 ahead of the pilot's laser: in its line.
            DamageHeard heard = RivalAhead(match);

            // The fire key held: the shot strikes the rival's front and the battle server tells
            // every player, the rival too, of the damage: from the pilot's machine (0) to the
            // rival's (2), the laser's 60 shared by the cubes struck (up to three along its line).
            match.Bind(StringLookup.Lookup(1458744559), KeyCode.F);
            EngineHost.KeyDown(KeyCode.F);
            match.FramesUntil(() => heard.Heard != null);
            EngineHost.KeyUp(KeyCode.F);
            Assert.Equal(0, heard.Heard.Index);
            Assert.All(heard.Heard.Segments, struck => Assert.Equal(2, struck.machineId));
            Assert.Equal(60, System.Linq.Enumerable.Sum(heard.Heard.Segments, struck => struck.value));
        }
    }

    // What a player on the battle server hears of the cubes that a shot damaged.
    sealed class DamageHeard : IDispatchableCommandWithDependency
    {
        public WeaponCubeData Heard;

        public IDispatchableCommand Inject(object dependency)
        {
            Heard = (WeaponCubeData)dependency;
            return this;
        }

        public void Execute()
        {
        }
    }
}
