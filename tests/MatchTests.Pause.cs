/*
 * Drives the surrender vote end to end. A helper waits for the local robot, opens the pause menu
 * with Escape and clicks Surrender. The tests then check the vote panel's tally, the loss screen,
 * the cooldown note after a refused vote, and a vote that a teammate starts and the pilot answers
 * by key. Other players are plain PlayerRecord entries that differ only in name and team. A last
 * test plays a practice through BattleTests' script and reads the pause menu off the screen dump.
 */
using RCNetwork.Events;
using UnityEngine;
using Xunit;

// The pause menu of a match and the surrender: the team's vote that the battle server's stand-in
// runs, its panel, and its outcome.
public partial class MatchTests
{
    /// <summary>
    /// Builds another player on the starting robot's cubes with only its name and team set; team 0
    /// is the pilot's own team, since the pilot's record uses 0 too.
    /// </summary>
    static PlayerRecord Mate(string name, uint team)
    {
        return new PlayerRecord(name, name, GameServer.Catalog.StartingRobot(1u).Cubes, team, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]);
    }

    /// <summary>
    /// Opens the vote from the pause menu in a fixed order: wait for the local robot, wait 1.5 s,
    /// bind Escape to the pause action, press it, click Surrender, then wait for the panel.
    /// </summary>
    static void Surrender(TestDrive match)
    {
        match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
        // The stand-in's match has no wait before a surrender but the vote timer's last second.
        float start = Time.realtimeSinceStartup;
        // Counted in real time, which Time.timeScale does not slow, so the pause menu's slowed
        // clock cannot stretch this wait.
        match.FramesUntil(() => Time.realtimeSinceStartup > start + 1.5f);
        match.Bind(StringLookup.Lookup(1458754174), KeyCode.Escape);
        match.Key(KeyCode.Escape);
        // UICamera.Notify sends the button its OnClick message directly, as a click on it would.
        UICamera.Notify(GameObject.Find("Surrender"), "OnClick", null);
        match.FramesUntil(() => GameObject.Find("SurrenderVote") != null);
    }

    [Fact]
    public void ASurrenderAskedFromThePauseMenuByAPlayerAloneOnTheTeamPassesAndLosesTheMatch()
    {
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { Mate("rival", 1u) }))
        {
            Surrender(match);
            // Alone on the team, the pilot's own yes is every vote there is: one of one, enough to
            // pass.
            Assert.Equal("1/1", GameObject.Find("SurrenderVote").GetComponent<SurrenderVoteView>().votesLabel.text);
            // The loss screen is an instantiated prefab, hence the "(Clone)" suffix; the
            // lost-match test waits for the same name.
            match.FramesUntil(() => GameObject.Find(StringLookup.Lookup(1458824467) + "(Clone)") != null);
            Assert.NotNull(GameObject.Find(StringLookup.Lookup(1458824467) + "(Clone)"));
        }
    }

    [Fact]
    public void ASurrenderThatTheTeamVotesDownLeavesTheMatchOnAndTheAskerWaitsOutTheCooldown()
    {
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { Mate("mate", 0u), Mate("rival", 1u) }))
        {
            Surrender(match);
            // With a teammate, the asker's yes is counted out of two voters.
            Assert.Equal("1/2", GameObject.Find("SurrenderVote").GetComponent<SurrenderVoteView>().votesLabel.text);
            // The teammate's client votes no over the network; the panel then closes and no loss
            // screen appears.
            match.dispatchers["mate"].DispatchCommandOne(NetworkEvent.SurrenderVoteCast, new BoolMessage(false));
            match.FramesUntil(() => GameObject.Find("SurrenderVote") == null);
            Assert.Null(GameObject.Find(StringLookup.Lookup(1458824467) + "(Clone)"));

            // Asked again, the menu shows the cooldown's note in place of a vote.
            match.Key(KeyCode.Escape);
            // Clicking Surrender again while the cooldown runs must not open a second vote.
            UICamera.Notify(GameObject.Find("Surrender"), "OnClick", null);
            // A fixed five frames rather than FramesUntil, because part of the check is that the
            // vote panel does not come back.
            match.Frames(5);
            Assert.NotNull(GameObject.Find("SurrenderCoolDownBasicModeObject"));
            Assert.Null(GameObject.Find("SurrenderVote"));
        }
    }

    [Fact]
    public void AMateAsksToSurrenderAndThePlayersYesKeyCompletesTheVote()
    {
        using (TestDrive match = new TestDrive(GameModeType.TeamDeathmatch, StringLookup.Lookup(1458828058), new[] { Mate("mate", 0u), Mate("rival", 1u) }))
        {
            match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
            match.Bind(StringLookup.Lookup(1458744436), KeyCode.Y);
            // The teammate's client sends the request, so the pilot receives a vote it did not
            // start.
            match.dispatchers["mate"].DispatchCommandOne(NetworkEvent.SurrenderRequest, new TierWeightPayload(1, 0f));
            match.FramesUntil(() => GameObject.Find("SurrenderVote") != null);
            // The prompt asking the pilot for an answer shows, since the pilot is not the asker
            // here.
            Assert.NotNull(GameObject.Find("votePrompt"));
            match.Key(KeyCode.Y);
            match.FramesUntil(() => GameObject.Find(StringLookup.Lookup(1458824467) + "(Clone)") != null);
            // The asker's yes plus the pilot's key press make two of two, which passes and brings
            // the loss screen.
            Assert.Equal("2/2", GameObject.Find("SurrenderVote").GetComponent<SurrenderVoteView>().votesLabel.text);
            Assert.NotNull(GameObject.Find(StringLookup.Lookup(1458824467) + "(Clone)"));
        }
    }

    [Fact]
    public void EscapeOpensThePracticesPauseMenuOnceItsLocalServerHasStartedTheGame()
    {
        // Plays a script through BattleTests: bind Escape, click Play, press P, wait 600 for the
        // local server to start the game, press Escape, wait 5, then dump the screen.
        string output = BattleTests.Play("bind " + StringLookup.Lookup(1458754174) + " Escape\nclick Play\nkey P\nwait 600\nkey Escape\nwait 5\nscreen\n");

        // The dump indents children by two spaces, so this checks that PauseMenu holds Alive and
        // Quit directly beneath it.
        Assert.Contains("\n  PauseMenu\n    Alive\n    Quit\n", output);
    }
}
