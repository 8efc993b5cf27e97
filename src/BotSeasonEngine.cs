/*
 * Collects the player's end-of-match statistics in a practice-mode bot match and submits them
 * through season service requests. Add and Remove track the single player target node and the AI
 * agent nodes by player id. The three observers passed to the constructor deliver stat changes,
 * the match result and the server event. OnResult records the winning team, OnStatChanged keeps
 * the player's per-stat totals and the bots' scores, and OnServerEvent turns that state into a
 * snapshot and runs three requests in series. A coroutine queued on injection waits until the
 * requests complete or an error dialog is dismissed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Authentication;
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.Observer.InterNamespace;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class BotSeasonEngine : INodesEngine, IWaitForFrameworkDestruction, IInitialize, INodeEngine, IEngine
{
    [Inject]
    public WorldSwitchController TaskScheduler
    {
        private get;
        set;
    }

    [Inject]
    public SeasonRequestFactory SeasonRequests
    {
        private get;
        set;
    }

    [Inject]
    public ServiceContext RobotRequests
    {
        private get;
        set;
    }

    /// <summary>
    /// Set when the serial requests finish or when either error dialog button is pressed;
    /// WaitForReady ends once it is true.
    /// </summary>
    private bool isDone;
    /// <summary>
    /// AI agent nodes keyed by player id; an Add with an id that is already present replaces the
    /// earlier node.
    /// </summary>
    private Dictionary<int, Simulation.SinglePlayer.AIAgentDataComponentsNode> aiAgents = new Dictionary<int, Simulation.SinglePlayer.AIAgentDataComponentsNode>();
    /// <summary>
    /// Running totals of the player's mapped stats, filled by OnStatChanged and read by
    /// BuildSnapshot.
    /// </summary>
    private Dictionary<RosterStat, int> playerStats = new Dictionary<RosterStat, int>();
    private ServerEventObserver serverEventObserver;
    private bool hasResult;
    /// <summary>
    /// Stays -1 until OnResult reports a team id.
    /// </summary>
    private int winningTeam = -1;
    private PlayerTargetNode playerTarget;
    private MatchStatsObserver statsObserver;
    private SpeedTierObserver speedTierObserver;

    /// <summary>
    /// Subscribes to all three observers here, so stat, result and server events reach the engine
    /// from construction onward.
    /// </summary>
    public BotSeasonEngine(MatchStatsObserver matchStatsObserver, ServerEventObserver eventObserver, SpeedTierObserver tierObserver)
    {
        this.statsObserver = matchStatsObserver;
        this.statsObserver.AddAction(new ObserverAction<InGameStatsData>(this.OnStatChanged));
        this.serverEventObserver = eventObserver;
        this.serverEventObserver.AddAction(new ObserverAction<InGameStatsData>(this.OnServerEvent));
        this.speedTierObserver = tierObserver;
        this.speedTierObserver.AddAction(new ObserverAction<int>(this.OnResult));
    }

    public void OnDependenciesInjected()
    {
        // Queues WaitForReady on the scheduler's task list once the injected properties are set.
        this.TaskScheduler.GetTasks().Add(this.WaitForReady());
    }

    public Type[] AcceptedNodes()
    {
        return new Type[]
        {
            typeof(PlayerTargetNode),
            typeof(Simulation.SinglePlayer.AIAgentDataComponentsNode)
        };
    }

    /// <summary>
    /// Stores the single player target or indexes an AI agent by its player id; nodes of any other
    /// type are ignored.
    /// </summary>
    public void Add(INode node)
    {
        bool flag = node is PlayerTargetNode;
        if (flag)
        {
            this.playerTarget = (node as PlayerTargetNode);
        }
        else
        {
            bool flag2 = node is Simulation.SinglePlayer.AIAgentDataComponentsNode;
            if (flag2)
            {
                Simulation.SinglePlayer.AIAgentDataComponentsNode aiAgentDataComponentsNode = node as Simulation.SinglePlayer.AIAgentDataComponentsNode;
                this.aiAgents[aiAgentDataComponentsNode.aiBotIdData.playerId] = aiAgentDataComponentsNode;
            }
        }
    }

    public void Remove(INode node)
    {
        bool flag = node is Simulation.SinglePlayer.AIAgentDataComponentsNode;
        if (flag)
        {
            Simulation.SinglePlayer.AIAgentDataComponentsNode aiAgentDataComponentsNode = node as Simulation.SinglePlayer.AIAgentDataComponentsNode;
            this.aiAgents.Remove(aiAgentDataComponentsNode.aiBotIdData.playerId);
        }
        else
        {
            bool flag2 = node is PlayerTargetNode;
            if (flag2)
            {
                this.playerTarget = null;
            }
        }
    }

    public void OnFrameworkDestroyed()
    {
        this.statsObserver.RemoveAction(new ObserverAction<InGameStatsData>(this.OnStatChanged));
    }

    #region Execution methods

    /// <summary>
    /// Yields once per step until isDone is true; if no result has been recorded when it first
    /// runs, it marks itself done and ends at once.
    /// </summary>
    private IEnumerator WaitForReady()
    {
        if (!this.hasResult)
        {
            this.isDone = true;
        }
        while (!this.isDone)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Builds one snapshot and runs three requests in series: apply season XP, then the snapshot
    /// request, then the season XP request. The order matters because the apply answer injects the
    /// returned per-user XP map into seasonXpRequest, which replaces the empty map given here only
    /// when the response has at least one entry. Any failure opens the error dialog, and completion
    /// of the series sets isDone.
    /// </summary>
    private void OnServerEvent(ref InGameStatsData data)
    {
        GameModeSnapshot snapshot = this.BuildSnapshot(this.winningTeam);
        SeasonXpRequest seasonXpRequest = this.RobotRequests.Create<SeasonXpRequest>();
        StringIntMap parameters = new StringIntMap();
        seasonXpRequest.Inject(parameters);
        seasonXpRequest.SetAnswer(new ServiceAnswer(new Action(() =>
        {
            Utility.Console.Log(StringLookup.Lookup(1458826492));
        }), new Action<ServiceBehaviour>(this.OnRequestFailed)));
        ServiceRelation parameters2 = new ServiceRelation(snapshot);
        ApplySeasonXpRequest applyRequest = this.SeasonRequests.Create<ApplySeasonXpRequest, ServiceRelation>(parameters2);
        applyRequest.Inject(parameters2);
        applyRequest.SetAnswer(new ServiceAnswer<SaveSeasonXPRequestResponse>(new Action<SaveSeasonXPRequestResponse>(response =>
        {
            bool flag = response.UserSeasonXPs.Count > 0;
            if (flag)
            {
                StringIntMap xpParameters = new StringIntMap(response.UserSeasonXPs);
                Utility.Console.Log(StringLookup.Lookup(1458826583));
                Utility.Console.Log(response.UserSeasonXPs.Count.ToString() + StringLookup.Lookup(1458826422));
                seasonXpRequest.Inject(xpParameters);
            }
        }), new Action<ServiceBehaviour>(this.OnRequestFailed)));
        ITask2 request = this.SeasonRequests.Create<ITask2>();
        request.Inject(snapshot);
        request.SetAnswer(new ServiceAnswer(new Action(delegate
        {
            Utility.Console.Log(StringLookup.Lookup(1458826301));
        }), new Action<ServiceBehaviour>(this.OnRequestFailed)));
        SerialTaskCollection serialTaskCollection = new SerialTaskCollection();
        serialTaskCollection.Add(applyRequest);
        serialTaskCollection.Add(request);
        serialTaskCollection.Add(seasonXpRequest);
        serialTaskCollection.onComplete += new Action(this.OnTasksComplete);
        TaskRunner.Instance.Run(serialTaskCollection);
    }

    private void OnResult(ref int teamId)
    {
        this.hasResult = true;
        this.winningTeam = teamId;
    }

    /// <summary>
    /// Counts the bots whose score is strictly higher than the player's, and among them those on
    /// the player's team. Example: player score 50, with bots at 70 on the same team, 60 on the
    /// other team and 50 gives botsAhead 2 and teammatesAhead 1. The player's tuning entry goes
    /// into the winners list only when their team equals winningTeamId, otherwise into the losers
    /// list. playerTarget must be set.
    /// </summary>
    private GameModeSnapshot BuildSnapshot(int winningTeamId)
    {
        // Zero when no Score stat has been recorded for the player.
        int playerScore = 0;
        bool flag = this.playerStats.ContainsKey(RosterStat.Score);
        if (flag)
        {
            playerScore = this.playerStats[RosterStat.Score];
        }
        int botsAhead = 0;
        int teammatesAhead = 0;
        foreach (KeyValuePair<int, Simulation.SinglePlayer.AIAgentDataComponentsNode> keyValuePair in this.aiAgents)
        {
            Simulation.SinglePlayer.AIAgentDataComponentsNode value = keyValuePair.Value;
            bool flag2 = playerScore < value.aiScoreComponent.score;
            if (flag2)
            {
                bool flag3 = value.aiBotIdData.teamId == this.playerTarget.playerTargetGameObjectComponent.teamId;
                if (flag3)
                {
                    teammatesAhead++;
                }
                botsAhead++;
            }
        }
        bool isWinner = this.playerTarget.playerTargetGameObjectComponent.teamId == winningTeamId;
        TuningParameters item = new TuningParameters(Authentication.User.Instance().Username, isWinner, (uint)playerScore, this.playerStats, botsAhead, teammatesAhead, 0, true, this.playerTarget.playerRobotMasteryComponent.masteryLevel);
        List<TuningParameters> winners = new List<TuningParameters>();
        List<TuningParameters> losers = new List<TuningParameters>();
        if (isWinner)
        {
            winners.Add(item);
        }
        else
        {
            losers.Add(item);
        }
        GameModeSnapshot result = new GameModeSnapshot(winners, losers, new GameModeKey(GameModeType.PraticeMode, WorldSwitchController.IsOnline(), false, false));
        return result;
    }

    /// <summary>
    /// Shows an error dialog built from the failed request's texts; either button sets isDone,
    /// which releases WaitForReady.
    /// </summary>
    private void OnRequestFailed(ServiceBehaviour behaviour)
    {
        DialogOptions dialogueParams = new DialogOptions(behaviour.errorTitle, behaviour.errorBody, behaviour.mainText, behaviour.alternativeText, new Action(this.OnDialogMainAction), new Action(this.OnDialogAlternativeAction));
        ErrorReporter.pdg(dialogueParams, null, true);
    }

    private void OnTasksComplete()
    {
        this.isDone = true;
    }

    /// <summary>
    /// An event whose Count equals the player's id adds to the player's mapped stat, starting from
    /// zero for a new key. Any other Count is taken as an AI player id, and only Score events are
    /// applied, to that agent's score; the agent must already be in aiAgents or the dictionary
    /// indexer throws.
    /// </summary>
    private void OnStatChanged(ref InGameStatsData data)
    {
        bool flag = data.Count == this.playerTarget.playerTargetGameObjectComponent.playerId;
        if (flag)
        {
            RosterStat key;
            bool flag2 = this.TryMapStat(data.Stat, out key);
            if (flag2)
            {
                bool flag3 = !this.playerStats.ContainsKey(key);
                if (flag3)
                {
                    this.playerStats[key] = 0;
                }
                this.playerStats[key] += data.Amount;
            }
        }
        else
        {
            bool flag4 = data.Stat == InGameStatId.Score;
            if (flag4)
            {
                this.aiAgents[data.Count].aiScoreComponent.score += data.Amount;
            }
        }
    }

    /// <summary>
    /// Maps the eight listed in-game stat ids one to one onto roster stats; any other id returns
    /// false and leaves stat as None.
    /// </summary>
    private bool TryMapStat(InGameStatId statId, out RosterStat stat)
    {
        stat = RosterStat.None;
        bool result = true;
        switch (statId)
        {
            case InGameStatId.DestroyedCubes:
                stat = RosterStat.DestroyedCubes;
                break;
            case InGameStatId.DestroyedCubesDefendingTheBase:
                stat = RosterStat.DestroyedCubesDefendingTheBase;
                break;
            case InGameStatId.DestroyedCubesInProtection:
                stat = RosterStat.DestroyedCubesInProtection;
                break;
            case InGameStatId.HealAssist:
                stat = RosterStat.HealAssist;
                break;
            case InGameStatId.HealCubes:
                stat = RosterStat.HealCubes;
                break;
            case InGameStatId.Kill:
                stat = RosterStat.Kill;
                break;
            case InGameStatId.KillAssist:
                stat = RosterStat.KillAssist;
                break;
            case InGameStatId.Score:
                stat = RosterStat.Score;
                break;
            default:
                result = false;
                break;
        }
        return result;
    }

    private void OnDialogMainAction()
    {
        this.isDone = true;
    }

    private void OnDialogAlternativeAction()
    {
        this.isDone = true;
    }

    #endregion
}
