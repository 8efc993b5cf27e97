/*
 * Checks the battle stats screen at a match's end, and that a player's stats are found by name
 * through the table that names the ids. It also counts which target indicators a Normal match's
 * HUD makes and which of them it shows.
 */
using UnityEngine;
using Xunit;

// The battle stats screen of a match: the players' names and scores as the battle server keeps
// them; and the HUD's indicators of a Normal match's targets.
public partial class MatchTests
{
    [Fact]
    public void AtTheEndOfAMatchTheBattleStatsScreenListsThePlayersWithTheirScores()
    {
        byte[] robot = GameServer.Catalog.StartingRobot(1u).Cubes;
        PlayerRecord rival = new PlayerRecord("rival", "rival", robot, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { rival }))
        {
            match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
            // The rival's client registers its machine first, so the rival has a machine in the
            // scene when the kill arrives.
            match.dispatchers["rival"].DispatchCommandOne(RCNetwork.Events.NetworkEvent.RegisterNewMachine, new PlayerSpawnMessage(1, 1, Vector3.up, Quaternion.identity, "rival", 0, Vector3.zero));
            match.Frames(5);
            // The pilot (id 0) kills the rival (id 1), then wins.
            match.battle.Kill(1, 0);
            match.Frames(5);
            match.battle.End(0);
            match.FramesUntil(() => GameObject.Find("BattleStats") != null);
            // One line per player, name then score; the pilot's single kill gives it 1, and the
            // rival has 0.
            Assert.Equal("pilot 1\nrival 0", GameObject.Find("BattleStats").GetComponent<BattleStatsView>().playersLabel.text);
        }
    }

    [Fact]
    public void ThePlayersStatsAreFoundByTheNameThatTheMatchGivesTheirIdOnceItHasIt()
    {
        StringTable2 names = new StringTable2();
        ArenaBuildStateBase stats = new ArenaBuildStateBase { PlayerNames = names };
        // The score is stored against id 1 before any name is known for that id.
        stats.UpdateStat(1, InGameStatId.Score, 5u, 0u);
        // With id 1 still unnamed, the lookup by name finds nothing.
        Assert.Null(stats.GetPlayerStats("rival"));
        names.SetString(1, "rival");
        // Once id 1 is named, the score stored earlier is found under that name, so stats are kept
        // by id and only resolved to a name at lookup.
        Assert.Equal(5u, stats.GetPlayerStats("rival").StatValues[InGameStatId.Score]);
    }

    [Fact]
    public void ANormalMatchsHudShowsTheTeamBasesIndicatorsAndKeepsTheCrystalsHidden()
    {
        using (TestDrive match = NormalMatch())
        {
            Transform indicators = GameObject.Find("TargetIndicators").transform;
            int shown = 0, made = 0;
            foreach (Transform item in indicators)
            {
                // Only clones are counted: indicators instantiated at run time, not children that
                // the container already holds in the scene.
                if (item.gameObject.name.EndsWith("(Clone)"))
                {
                    made++;
                    shown += item.gameObject.activeSelf ? 1 : 0;
                }
            }
            // Three indicators are made and two are active, so one is kept hidden.
            Assert.Equal(3, made);
            Assert.Equal(2, shown);
        }
    }
}
