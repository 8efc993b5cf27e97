/*
 * Runs a team match to its end and reads the stats screen's text, then tests the stats objects
 * without a match. A name table that is filled after a stat is recorded shows how names are
 * resolved. The tracker is wired to hand-built observables, a proxy in place of its network sender
 * and a request factory that answers at once, so both the running score and the finished score can
 * be read back. The last test counts the HUD's instantiated target indicators in a Normal match.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Svelto.ServiceLayer;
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
            // The rival is registered only once the pilot's tagged robot exists; the five frames
            // after registering let the match take the rival in before the kill is reported.
            match.FramesUntil(() => GameObject.FindWithTag(StringLookup.Lookup(1458752397)) != null);
            match.dispatchers["rival"].DispatchCommandOne(RCNetwork.Events.NetworkEvent.RegisterNewMachine, new PlayerSpawnMessage(1, 1, Vector3.up, Quaternion.identity, "rival", 0, Vector3.zero));
            match.Frames(5);
            // The pilot (id 0) kills the rival (id 1), then wins.
            match.battle.Kill(1, 0);
            match.Frames(5);
            match.battle.End(0);
            match.FramesUntil(() => GameObject.Find("BattleStats") != null);
            // One line per player, name then score, separated by a newline: the pilot's 1 comes
            // from the kill and the rival stays at 0.
            Assert.Equal("pilot 1\nrival 0", GameObject.Find("BattleStats").GetComponent<BattleStatsView>().playersLabel.text);
        }
    }

    [Fact]
    public void ThePlayersStatsAreFoundByTheNameThatTheMatchGivesTheirIdOnceItHasIt()
    {
        StringTable2 names = new StringTable2();
        ArenaBuildStateBase stats = new ArenaBuildStateBase { PlayerNames = names };
        // A score of 5 is recorded for player id 1 while the name table has no entry for that id.
        stats.UpdateStat(1, InGameStatId.Score, 5u, 0u);
        // The lookup goes by name, so a stat whose id has no name yet can't be found.
        Assert.Null(stats.GetPlayerStats("rival"));
        names.SetString(1, "rival");
        // The stat recorded before the name was set is now found, so the id-to-name mapping is
        // applied at lookup time, not when the stat is stored.
        Assert.Equal(5u, stats.GetPlayerStats("rival").StatValues[InGameStatId.Score]);
    }

    [Fact]
    public void WhenTheScoringEndsThePlayersScoreIsSentAndToldAsTheFinishedTotal()
    {
        // A kill is worth the whole base score: 100 while the match runs, 300 once it is finished.
        StatsSnapshot2 scoring = new StatsSnapshot2(0f, new Dictionary<InGameStatId, float> { { InGameStatId.Kill, 1f } }, new Dictionary<InGameStatId, float>(), 300u, 100u, 0f, 0f, 0f, 1f);
        PlayerEventHub players = new PlayerEventHub();
        // Every call the tracker makes on this dispatcher is routed to SentStats.Invoke.
        INetworkEventDispatcher sender = DispatchProxy.Create<INetworkEventDispatcher, SentStats>();
        ItemObservable2 told = new ItemObservable2();
        IntObservable5 end = new IntObservable5();
        InGameStatTracker tracker = new InGameStatTracker { PlayerEvents = players, NetworkSender = sender, RequestFactory = new Scoring(scoring), StatDispatcher = told, BatchDispatcher = new DataObservable(), StatObservable = end };
        ((Svelto.IoC.IInitialize)tracker).OnDependenciesInjected();
        int score = 0, filter = 3;
        // Only Score amounts are added up; the other stats the tracker tells are ignored.
        new MatchStatsObserver(told).AddAction((ref InGameStatsData data) => score += data.Stat == InGameStatId.Score ? data.Amount : 0);
        players.RaiseRefreshed(new LoadRequest(0, "pilot", filter, true, null, false));

        // One kill at weight 1 against the running base of 100 gives 1 × 1 × 100 = 100.
        tracker.RecordStat(0, InGameStatId.Kill, 1);
        Assert.Equal(100, score);
        // Ending with the same filter value: the total reaches 300 only if the finish is told as a
        // further 200 on top of the 100 already told.
        end.Dispatch(ref filter);
        Assert.Equal(300u, ((SentStats)sender).score);
        Assert.Equal(300, score);
    }

    // The stats that the tracker sends: the last score's current value.
    public class SentStats : DispatchProxy
    {
        /// <summary>
        /// The current value of the last Score record sent; the other stats leave it unchanged.
        /// </summary>
        public uint score;
        /// <summary>
        /// Every method called on the proxy lands here, whatever its name, with the stat record
        /// read from the second argument.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args)
        {
            InGameStatRecord record = (InGameStatRecord)args[1];
            if (record.GetStatId() == InGameStatId.Score)
                score = record.GetCurrent();
            return null;
        }
    }

    // The scoring config's request, answered at once.
    sealed class Scoring : IServiceRequestFactory, GetScoringConfigRequest
    {
        readonly StatsSnapshot2 _config;
        IServiceAnswer<StatsSnapshot2> _answer;
        public Scoring(StatsSnapshot2 config) { _config = config; }
        /// <summary>
        /// The factory returns itself for any request type it implements; for any other type, "as"
        /// yields null.
        /// </summary>
        public T Create<T>() where T : class, IServiceRequest { return this as T; }
        public T Create<T, D>(D dependency) where T : class, IServiceRequest<D> { throw new NotSupportedException(); }
        public IServiceRequest SetAnswer(IServiceAnswer<StatsSnapshot2> answer) { _answer = answer; return this; }
        /// <summary>
        /// The stored answer succeeds synchronously, so the tracker has the scoring config before
        /// Execute returns.
        /// </summary>
        public void Execute() { _answer.succeed(_config); }
        public bool isDone { get { return true; } }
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
                // Only instantiated children carry Unity's "(Clone)" suffix, so children placed in
                // the scene are left out of both counts.
                if (item.gameObject.name.EndsWith("(Clone)"))
                {
                    made++;
                    shown += item.gameObject.activeSelf ? 1 : 0;
                }
            }
            Assert.Equal(3, made);
            // Of the three indicators made, two are active; the remaining one is inactive.
            Assert.Equal(2, shown);
        }
    }
}
