/*
 * Sends match analytics. Once dependencies are injected, it listens for world switches and quit
 * notifications. On a world switch it queues ReportMatchResult on the switch controller's task
 * collection, sets the labels from the scene name and a mode name, and runs ReportMatchStart.
 * ReportMatchResult merges the cube counts given to SetCubeCounts with the local player's stat
 * record into a name-to-value table. It then sends the event that matches the game result,
 * followed by a level-ended event. ReportMatchStart loads the profile and sends level-started,
 * adding details only when the load succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine.SceneManagement;

internal sealed class MatchResultReporter : CubeStatsBase, IInitialize, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Per-group cube counts given to SetCubeCounts; when null, no cube stats are added.
    /// </summary>
    IDictionary<int, int> _cubeCounts;

    [Inject]
    internal WorldSwitchController worldSwitchService { private get; set; }

    [Inject]
    internal MatchService matchService { private get; set; }

    [Inject]
    internal IServiceRequestFactory requestFactory { private get; set; }

    [Inject]
    internal GameStateHolder gameStateProvider { private get; set; }

    [Inject]
    internal MachineLoader inventoryService { private get; set; }

    [Inject]
    internal TargetLockTracker cubeRegistry { private get; set; }

    [Inject]
    internal ArenaBuildStateBase statsService { private get; set; }

    [Inject]
    internal QuitNotifier sceneService { private get; set; }

    /// <summary>
    /// Subscribes here because the injected properties are not set while the constructor runs;
    /// OnFrameworkDestroyed removes both subscriptions.
    /// </summary>
    void IInitialize.OnDependenciesInjected()
    {
        worldSwitchService.AddModeChangedListener(OnWorldSwitched);
        sceneService.Subscribe(OnQuit);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        worldSwitchService.RemoveModeChangedListener(OnWorldSwitched);
        sceneService.Unsubscribe(OnQuit);
    }

    public void SetCubeCounts(IDictionary<int, int> cubeCounts)
    {
        _cubeCounts = cubeCounts;
    }

    IEnumerator ReportMatchResult()
    {
        // Entries in _cubeCounts that map to the same local or remote key are summed under
        // that key.
        var stats = new Dictionary<string, uint>();
        string result = gameStateProvider.GetGameStateResult().ToString();
        uint score = 0u;

        if (_cubeCounts != null)
        {
            foreach (KeyValuePair<int, int> pair in _cubeCounts)
            {
                // Each group adds to one of two keys, depending on whether it is local.
                // TryGetValue leaves existing at 0 for a new key, so counts {1:4, 2:6, 3:5} with
                // groups 1 and 3 local give 9 and 6.
                string key = cubeRegistry.IsLocalGroup(pair.Key) ? StringLookup.Lookup(1458815248) : StringLookup.Lookup(1458815239);
                uint existing;
                stats.TryGetValue(key, out existing);
                stats[key] = existing + (uint)pair.Value;
            }
        }

        // Player stats and outcome events are sent only when a stats service was injected;
        // otherwise only level-ended goes out, with score 0.
        if (statsService != null)
        {
            string username = Authentication.User.Instance().Username;
            PlayerStatsRecord record = statsService.GetPlayerStats(username);

            if (record != null)
            {
                Dictionary<InGameStatId, uint> values = record.StatValues;

                // Score falls back to Points when there is no Score entry; if neither is present,
                // the indexer throws.
                if (values.ContainsKey(InGameStatId.Score))
                    score = values[InGameStatId.Score];
                else
                    score = values[InGameStatId.Points];

                // stats.Add throws on a duplicate key, so these stat keys must differ from the two
                // cube-count keys.
                stats.Add(StringLookup.Lookup(1458753179), score);

                if (values.ContainsKey(InGameStatId.Kill))
                    stats.Add(StringLookup.Lookup(1458815341), values[InGameStatId.Kill]);
                if (values.ContainsKey(InGameStatId.RobotDestroyed))
                    stats.Add(StringLookup.Lookup(1458815324), values[InGameStatId.RobotDestroyed]);
                if (values.ContainsKey(InGameStatId.KillAssist))
                    stats.Add(StringLookup.Lookup(1458815302), values[InGameStatId.KillAssist]);
                if (values.ContainsKey(InGameStatId.DestroyedCubes))
                    stats.Add(StringLookup.Lookup(1458815148), values[InGameStatId.DestroyedCubes]);
                if (values.ContainsKey(InGameStatId.HealCubes))
                    stats.Add(StringLookup.Lookup(1458815126), values[InGameStatId.HealCubes]);
                if (values.ContainsKey(InGameStatId.CurrentKillStreak))
                    stats.Add(StringLookup.Lookup(1458815229), values[InGameStatId.CurrentKillStreak]);
                if (values.ContainsKey(InGameStatId.BestKillStreak))
                    stats.Add(StringLookup.Lookup(1458815192), values[InGameStatId.BestKillStreak]);
                if (values.ContainsKey(InGameStatId.BattleArenaObjectives))
                    stats.Add(StringLookup.Lookup(1458815170), values[InGameStatId.BattleArenaObjectives]);
            }

            // Won, Lost and Draw carry the stats. Leave and the two disconnect results send only
            // the labels, with the reason added for a game-server disconnect. Any other result
            // sends nothing here.
            switch (gameStateProvider.GetGameStateResult())
            {
                case GameStateResult.Won:
                    AnalyticsEvents.SendBattleWon(GetSecondLabel(), GetFirstLabel(), result, stats);
                    break;
                case GameStateResult.Lost:
                    AnalyticsEvents.SendBattleLost(GetSecondLabel(), GetFirstLabel(), result, stats);
                    break;
                case GameStateResult.Draw:
                    AnalyticsEvents.SendBattleDraw(GetSecondLabel(), GetFirstLabel(), result, stats);
                    break;
                case GameStateResult.Leave:
                    AnalyticsEvents.SendBattleLeft(GetSecondLabel(), GetFirstLabel());
                    break;
                case GameStateResult.DisconnectByClient:
                    AnalyticsEvents.SendDisconnectByClient(GetSecondLabel(), GetFirstLabel());
                    break;
                case GameStateResult.DisconnectByGameServer:
                    AnalyticsEvents.SendDisconnectByGameServer(GetSecondLabel(), GetFirstLabel(), gameStateProvider.GetReason().ToString());
                    break;
            }
        }

        // Sent on every pass, with score still 0 when no record was found.
        AnalyticsEvents.SendLevelEnded(GetSecondLabel(), GetFirstLabel(), result, score);

        // Completes in a single step; the iterator form lets it sit in the world switch task
        // collection.
        yield break;
    }

    void OnWorldSwitched(WorldSwitchMode mode)
    {
        ((TaskCollection)worldSwitchService.GetTasks()).Add(ReportMatchResult());

        string sceneName = SceneManager.GetActiveScene().name;
        string modeName = GetModeName(mode);
        SetLabels(sceneName, modeName);

        TaskRunner.Instance.Run(ReportMatchStart);
    }

    IEnumerator ReportMatchStart()
    {
        ProfileRequest2 request = requestFactory.Create<ProfileRequest2>();
        TaskService<LoadoutSettings> profileTask = new TaskService<LoadoutSettings>(request);

        // Waits for the profile request. On failure, level-started carries only the labels.
        yield return profileTask;

        if (profileTask.succeeded)
        {
            LoadoutSettings settings = profileTask.result;
            uint slots = settings.Slots;
            bool hasCapacity = settings.Capacity != 0u;
            string controlType = settings.Controls.controlType.ToString();
            bool verticalStrafing = settings.Controls.verticalStrafing;
            string username = Authentication.User.Instance().Username;
            WeaponSessionData machine = inventoryService.GetMachine(username);
            // Counts the cosmetic cubes on the local player's machine by walking its slots.
            int cosmeticCount = CountCubesInCategory((IEnumerator<CubeEntity>)machine.Slots.GetEnumerator(), CubeCategory.Cosmetic);

            AnalyticsEvents.SendLevelStarted(GetSecondLabel(), GetFirstLabel(), slots, hasCapacity, controlType, verticalStrafing, cosmeticCount);
        }
        else
        {
            AnalyticsEvents.SendLevelStarted(GetSecondLabel(), GetFirstLabel());
        }
    }

    /// <summary>
    /// Starts from BuildDescription. Test mode becomes a fixed label if the match service can
    /// advance or this is a test run, and empty otherwise. Online normal, ranked and hosted are
    /// then checked in that order, so a match that is both ranked and hosted gets the ranked label.
    /// Any other description is returned unchanged.
    /// </summary>
    string GetModeName(WorldSwitchMode mode)
    {
        string modeName = BuildDescription();

        // Test mode is reported under a named label only for a tutorial or test runs. Otherwise
        // the mode name is empty.
        if (modeName == GameModeType.TestMode.ToString())
        {
            if (matchService.CanAdvance() || WorldSwitchController.IsTestRun())
                modeName = StringLookup.Lookup(1458702882);
            else
                modeName = string.Empty;
        }
        else if (modeName == GameModeType.Normal.ToString() && WorldSwitchController.IsOnline())
        {
            modeName = StringLookup.Lookup(1458815018);
        }
        else if (WorldSwitchController.IsRanked())
        {
            modeName = StringLookup.Lookup(1458815007);
        }
        else if (WorldSwitchController.IsHosted())
        {
            modeName = StringLookup.Lookup(1458758789);
        }

        return modeName;
    }

    /// <summary>
    /// Quit sends only its own event with the current labels; it does not run ReportMatchResult.
    /// </summary>
    void OnQuit()
    {
        AnalyticsEvents.SendBattleQuit(GetSecondLabel(), GetFirstLabel());
    }
}
