/*
 * Checks that a Sudden Death match's HUD shows each team base's charge as the battle server
 * reports it. The test sets both bases on the server and reads the own and enemy labels.
 */
using System;
using UnityEngine;
using Xunit;

// The team bases' charge on the HUD of a Sudden Death match.
public partial class MatchTests
{
    [Fact]
    public void ASuddenDeathMatchShowsTheChargeOfEachTeamsBaseAsTheBattleServerTellsIt()
    {
        byte[] robot = GameServer.Catalog.StartingRobot(1u).Cubes;
        PlayerRecord rival = new PlayerRecord("rival", "rival", robot, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        using (TestDrive match = new TestDrive(GameModeType.SuddenDeath, StringLookup.Lookup(1458828058), new[] { rival }))
        {
            match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
            TeamBaseStatsView view = GameObject.Find("TeamBaseStats").GetComponent<TeamBaseStatsView>();
            // Base 0 belongs to the pilot's team and base 1 to the rival's, so 2 should reach the
            // own label and 3 the enemy one.
            match.battle.BaseState(0, 2f);
            match.battle.BaseState(1, 3f);
            // Waits on the later update only; the own label, sent first, is checked as well.
            match.FramesUntil(() => view.enemyTeamLabel.text == "3");
            Assert.Equal("2", view.ownTeamLabel.text);
            Assert.Equal("3", view.enemyTeamLabel.text);
        }
    }
}
