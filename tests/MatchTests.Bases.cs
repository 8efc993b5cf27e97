/*
 * Checks a Normal match's team bases and equalizer crystal against what the scripted battle server
 * sends. It covers base positions and beams, the crystal's rise, countdown colour and sinking, the
 * own base's charge on the HUD, and the shield and victory effects when a base is destroyed.
 * NormalMatch starts every test with one rival flying the starting robot. It runs frames until a
 * named object exists, so each test begins with the match's scene in place, and each using block
 * disposes the drive afterwards.
 */
using System;
using UnityEngine;
using Xunit;

// The team bases and the equalizer crystal of a Normal match, as the battle server places them and
// tells of them.
public partial class MatchTests
{
    static TestDrive NormalMatch()
    {
        byte[] robot = GameServer.Catalog.StartingRobot(1u).Cubes;
        PlayerRecord rival = new PlayerRecord("rival", "rival", robot, 1u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
        TestDrive match = new TestDrive(GameModeType.Normal, StringLookup.Lookup(1458828058), new[] { rival });
        // Without this wait, the tests could search for bases and indicators before the scene has
        // created them.
        match.FramesUntil(() => GameObject.Find(StringLookup.Lookup(1458771446)) != null);
        return match;
    }

    [Fact]
    public void ANormalMatchsTeamBasesStandWhereTheBattleServerPutsThemEachWithTheBeamOfItsSide()
    {
        using (TestDrive match = NormalMatch())
        {
            // Bases are found by one name plus their team index, 0 for the pilot's own base and 1
            // for the enemy's. Each must stand within one unit of the point the battle server
            // gives it.
            GameObject own = GameObject.Find(StringLookup.Lookup(1458771359) + "0"), enemy = GameObject.Find(StringLookup.Lookup(1458771359) + "1");
            Assert.InRange(Vector3.Distance(new Vector3(0f, 0f, -130f), own.transform.position), 0f, 1f);
            Assert.InRange(Vector3.Distance(new Vector3(0f, 0f, 30f), enemy.transform.position), 0f, 1f);
            // The own base shows only its local-team beam, while the enemy base shows its enemy
            // beam.
            Assert.True(own.GetComponentInChildren<BaseBeamTeamSwitcher>().localTeamBeam.activeSelf);
            Assert.False(own.GetComponentInChildren<BaseBeamTeamSwitcher>().enemyTeamBeam.activeSelf);
            Assert.True(enemy.GetComponentInChildren<BaseBeamTeamSwitcher>().enemyTeamBeam.activeSelf);
        }
    }

    [Fact]
    public void TheEqualizerCrystalWaitsUnderTheArenaRisesForTheLeadingTeamAndItsCountdownShowsInTheTeamsColour()
    {
        using (TestDrive match = NormalMatch())
        {
            Transform crystal = GameObject.Find("6").transform;
            // Before any team leads, the crystal waits between 18 and 20 units below zero height.
            Assert.InRange(crystal.position.y, -20f, -18f);

            // A team leads (TEAM_LEADING, team 0): the crystal rises to where the server put it.
            match.battle.Equalizer(6, 0, 0);
            // Two seconds of game time give the rise time to finish before the position is read.
            float start = Time.time;
            match.FramesUntil(() => Time.time > start + 2f);
            Assert.InRange(Vector3.Distance(new Vector3(0f, 1f, -25f), crystal.position), 0f, 1f);

            // Its countdown (BombPlanted, 30 seconds) shows on the HUD in the local team's colour.
            match.battle.Equalizer(23, 0, 30);
            match.Frames(3);
            UILabel countdown = Array.Find(GameObject.Find("TargetIndicators").GetComponentsInChildren<UILabel>(), label => label.text == StringLookup.Lookup(1458815081));
            // Team 0 is the local team here, so its countdown label must be blue.
            Assert.Equal(Color.blue, countdown.color);

            // The match's end (ENDGAME) sinks it again.
            match.battle.Equalizer(8, 0, 0);
            start = Time.time;
            match.FramesUntil(() => Time.time > start + 2f);
            Assert.InRange(crystal.position.y, -20f, -18f);
        }
    }

    [Fact]
    public void TheOwnBasesFigureOnTheHudRisesFromEmptyAsTheBattleServerChargesIt()
    {
        using (TestDrive match = NormalMatch())
        {
            // The own base's indicator is the first made (team 0's base, the pilot's, spawns first).
            UISprite own = GameObject.Find("TargetIndicators").GetComponentsInChildren<UISprite>()[0];
            // The fill starts empty, and a single charge from the server must show as a quarter,
            // 0.25, after three frames for the HUD to update.
            Assert.Equal(0f, own.fillAmount);
            match.battle.ChargeBase(0);
            match.Frames(3);
            Assert.Equal(0.25f, own.fillAmount);
        }
    }

    [Fact]
    public void ANormalMatchWonByDestroyingTheEnemyBaseTakesDownItsShieldAndShowsTheVictory()
    {
        using (TestDrive match = NormalMatch())
        {
            // The shield is taken before the base is destroyed because it is deactivated
            // afterwards. The held reference still lets the test read its state and position.
            GameObject shield = GameObject.Find(StringLookup.Lookup(1458771359) + "1").GetComponentInChildren<FusionShieldController>().gameObject;
            match.battle.DestroyBase(1);
            match.FramesUntil(() => GameObject.Find("Supernova") != null);
            Assert.False(shield.activeSelf);
            // The Supernova effect must appear within 0.1 units of the shield that it takes down.
            Assert.InRange(Vector3.Distance(shield.transform.position, GameObject.Find("Supernova").transform.position), 0f, 0.1f);
            match.FramesUntil(() => GameObject.Find(StringLookup.Lookup(1458824450) + "(Clone)") != null);
            Assert.NotNull(GameObject.Find(StringLookup.Lookup(1458824450) + "(Clone)"));
        }
    }
}
