using System;
using UnityEngine;
using Xunit;

// The team bases and the equalizer crystal of a Normal match, as the battle server places them.
public partial class MatchTests
{
    [Fact]
    public void ANormalMatchsTeamBasesStandWhereTheBattleServerPutsThem()
    {
        byte[] robot = GameServer.Catalog.StartingRobot(1u).Cubes;
        PlayerRecord rival = new PlayerRecord("rival", "rival", robot, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.Normal, StringLookup.Lookup(1458828058), new[] { rival }))
        {
            match.FramesUntil(() => GameObject.Find(StringLookup.Lookup(1458771359) + "1") != null);
            Assert.NotNull(GameObject.Find(StringLookup.Lookup(1458771359) + "0"));
            Assert.NotNull(GameObject.Find(StringLookup.Lookup(1458771359) + "1"));
        }
    }
}
