/// <summary>
/// Accumulates each player's match stats and a derived score, and broadcasts every change over the
/// network and to local observers. On injection it loads the scoring config asynchronously and
/// subscribes to player spawns. Each spawn seeds a zeroed stat table and score accumulator for the
/// player ID and groups IDs by the spawn's Index. The first StatObservable notification finalizes
/// the score of every player in the group it names and stops further recording. RecordStat needs
/// the player to have spawned and the config to have loaded.
/// </summary>
internal sealed class InGameStatTracker : global::Svelto.IoC.IInitialize, global::Svelto.Context.IWaitForFrameworkDestruction
{
    [global::Svelto.IoC.InjectAttribute]
    public PlayerEventHub PlayerEvents { private get; set; }
    [global::Svelto.IoC.InjectAttribute]
    public INetworkEventDispatcher NetworkSender { private get; set; }
    [global::Svelto.IoC.InjectAttribute]
    public global::Svelto.ServiceLayer.IServiceRequestFactory RequestFactory { private get; set; }
    [global::Svelto.IoC.InjectAttribute]
    public ItemObservable2 StatDispatcher { private get; set; }
    [global::Svelto.IoC.InjectAttribute]
    public DataObservable BatchDispatcher { private get; set; }
    [global::Svelto.IoC.InjectAttribute]
    public IntObservable5 StatObservable { private get; set; }
    
    /// <summary>
    /// For each player ID, holds every InGameStatId value with its running total; Score holds the
    /// last computed score.
    /// </summary>
    private global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<global::InGameStatId, int>> _playerStats = new global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<global::InGameStatId, int>>();
    private global::System.Collections.Generic.Dictionary<int, InGameStatTracker.ScoreAccumulator> _playerScores = new global::System.Collections.Generic.Dictionary<int, InGameStatTracker.ScoreAccumulator>();
    /// <summary>
    /// A single instance is reassigned before each network dispatch.
    /// </summary>
    private InGameStatRecord _updateEventInfo = new InGameStatRecord(0, global::InGameStatId.None, 0u, 0u, 0u);
    /// <summary>
    /// Maps a spawn Index to the player IDs spawned with it; CheckBroadcast finalizes exactly these
    /// players.
    /// </summary>
    private global::System.Collections.Generic.Dictionary<int, global::Svelto.DataStructures.FasterList<int>> _filterToParentFilterID = new global::System.Collections.Generic.Dictionary<int, global::Svelto.DataStructures.FasterList<int>>();
    private bool _isDone;
    private StatsSnapshot2 _scoringConfig;
    /// <summary>
    /// Reused for every StatDispatcher and BatchDispatcher dispatch.
    /// </summary>
    private InGameStatsData _weaponUpdatedDispatch;
    private SpeedTierObserver _cubeObserver;
    
    void global::Svelto.IoC.IInitialize.OnDependenciesInjected ()
    {
      _cubeObserver = new SpeedTierObserver(StatObservable);
      _cubeObserver.AddAction(CheckBroadcast);
      PlayerEvents.AddRefreshed(OnLocalPlayerSpawned);
      
      GetScoringConfigRequest sc = RequestFactory.Create<GetScoringConfigRequest>();
      sc.SetAnswer(new global::Svelto.ServiceLayer.ServiceAnswer<StatsSnapshot2>(OnContentStorageScoringConfigLoaded));
      sc.Execute();
    }
    
    void global::Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
      PlayerEvents.RemoveRefreshed(OnLocalPlayerSpawned);
      _cubeObserver.RemoveAction(CheckBroadcast);
    }

    public void RecordStat(int photonID, InGameStatId key, int val)
    {
      // Once the final broadcast has run, later stats are dropped.
      if(_isDone)
      {
        return;
      }

      // This throws KeyNotFoundException for a player ID that OnLocalPlayerSpawned has not seeded.
      int stat = _playerStats[photonID][key];
      stat += val;
      _playerStats[photonID][key] = stat;
      
      float weaponPoints = 0;
      float blockPoints = 0;

      // Points and bonus grow by each stat's weight times this increment; for example, a weight of
      // 0.1 and an increment of 3 add 0.3.
      CalcWeaponAndBlockBreakingPoints(photonID, key, (uint)val, out weaponPoints, out blockPoints);

      _playerScores[photonID].Points += weaponPoints;
      _playerScores[photonID].Bonus += blockPoints;
      
      int oldScore = _playerStats[photonID][InGameStatId.Score];
      InGameStatTracker.ScoreAccumulator config = _playerScores[photonID];
      
      // The score is recomputed from the accumulated totals rather than increased, so the old
      // stored score is used only to compute the delta.
      uint score = CalcScore(config.Points, config.Bonus, config.Finished);
      uint deltaScore = score - (uint)oldScore;
      
      _playerStats[photonID][InGameStatId.Score] = (int)score;
      
      _updateEventInfo.Assign(photonID, key, (uint)stat, score, deltaScore);
      
      NetworkSender.DispatchEvent(RCNetwork.Events.NetworkEvent.UpdateGameStats, _updateEventInfo);
      
      // Two local dispatches follow, both with the player ID in Count: first the raw stat
      // increment, then the score change under InGameStatId.Score.
      _weaponUpdatedDispatch.Amount = val;
      _weaponUpdatedDispatch.Stat = key;
      _weaponUpdatedDispatch.Count = photonID;
      StatDispatcher.Dispatch(ref _weaponUpdatedDispatch);
      
      _weaponUpdatedDispatch.Amount = (int)score - oldScore;
      _weaponUpdatedDispatch.Stat = InGameStatId.Score;
      _weaponUpdatedDispatch.Count = photonID;
      StatDispatcher.Dispatch(ref _weaponUpdatedDispatch);
    }
    
    /// <summary>
    /// Runs on a StatObservable notification. It unsubscribes itself and the spawn handler, so each
    /// tracker finalizes only once.
    /// </summary>
    private void CheckBroadcast(ref int filterID)
    {
      _isDone = true;
      _cubeObserver.RemoveAction(CheckBroadcast);
      PlayerEvents.RemoveRefreshed(OnLocalPlayerSpawned);
      
      int playerID, i;
      InGameStatTracker.ScoreAccumulator config;
      
      int oldScore;
      
      // The notified value picks which spawn group to finalize; a value with no spawned players
      // throws KeyNotFoundException.
      Svelto.DataStructures.FasterList<int> shooters = _filterToParentFilterID[filterID];
      for(i = 0; i < shooters.Count; ++i)
      {
        playerID = shooters[i];
        oldScore = _playerStats[playerID][InGameStatId.Score];
        config = _playerScores[playerID];
        // ScoreAccumulator is a class, so setting Finished here also sets it in _playerScores.
        config.Finished = true;
        uint score = CalcScore(config.Points, config.Bonus, config.Finished);
        // Stores the final score, as RecordStat does.
        _playerStats[playerID][InGameStatId.Score] = (int)score;
        
        uint deltaScore = score - (uint)oldScore;
        
        _updateEventInfo.Assign(playerID, InGameStatId.Score, (uint)_playerStats[playerID][InGameStatId.Score], score, deltaScore);
        
        NetworkSender.DispatchEvent(RCNetwork.Events.NetworkEvent.UpdateGameStats, _updateEventInfo);
        
        _weaponUpdatedDispatch.Amount = (int)score - oldScore;
        _weaponUpdatedDispatch.Stat = InGameStatId.Score;
        _weaponUpdatedDispatch.Count = playerID;
        StatDispatcher.Dispatch(ref _weaponUpdatedDispatch);
      }
      
      // The single batch dispatch after the loop carries whatever values the last player's
      // dispatch left in the reused field.
      BatchDispatcher.Dispatch(ref _weaponUpdatedDispatch);
    }
    
    /// <summary>
    /// Chooses GetKills when finished and GetDeaths otherwise, then scales that total by a capped
    /// fraction. Points are capped at 1, bonus is multiplied by GetDamage, and the sum is capped by
    /// GetWeight, with the result rounded up. For example, points 1.5, bonus 3, damage 0.1 and
    /// weight 1.2 give min(1 + 0.3, 1.2) = 1.2, so a total of 50 scores 60.
    /// </summary>
    private uint CalcScore(float weaponCount, float blockCount, bool toggleWeaponScore)
    {
      uint weaponScore = _scoringConfig.GetKills();
      uint blockScore = _scoringConfig.GetDeaths();
      float maxBlockPercentage = _scoringConfig.GetDamage();
      uint resultScore = blockScore;
      if(toggleWeaponScore)
      {
        resultScore = weaponScore;
      }

      weaponCount = System.Math.Min(1f, weaponCount);
      double totalPercentage = weaponCount + (blockCount * maxBlockPercentage);
      totalPercentage = System.Math.Min(totalPercentage, _scoringConfig.GetWeight());
      
      uint score = (uint)System.Math.Ceiling(totalPercentage * resultScore);
      return score;
    }
    
    private void CalcWeaponAndBlockBreakingPoints(int photonID, InGameStatId key, uint stat, out float weaponPoints, out float blockPoints)
    {
      float weaponScoreChange = 0;
      float blockScoreChange = 0;
      float percent = 0;

      // A stat missing from a table adds 0 to that side, and one stat may count toward both sides.
      if (_scoringConfig.GetBaseStats().TryGetValue(key, out percent))
      {
        weaponScoreChange = (stat * percent);
      }

      if(_scoringConfig.GetBonusStats().TryGetValue(key, out percent))
      {
        blockScoreChange = (stat * percent);
      }

      weaponPoints = weaponScoreChange;
      blockPoints = blockScoreChange;
    }
    
    private void OnContentStorageScoringConfigLoaded(StatsSnapshot2 answer)
    {
      // _scoringConfig stays unset until this answer arrives, and both scoring helpers read it, so
      // RecordStat must not run earlier.
      _scoringConfig = answer;
    }

    private void OnLocalPlayerSpawned(LoadRequest p)
    {
      global::System.Collections.Generic.Dictionary<global::InGameStatId, int> statData = new global::System.Collections.Generic.Dictionary<global::InGameStatId, int>();
      // A second spawn with the same Id resets its stat table and accumulator to zero, but adds
      // the Id to its Index group again.
      _playerStats[p.Id] = statData;
      
      global::InGameStatId[] stats = (global::InGameStatId[])global::System.Enum.GetValues(typeof(global::InGameStatId));
      for(int i = 0; i < stats.Length; ++i)
      {
        statData[stats[i]] = 0;
      }
      
      _playerScores[p.Id] = new InGameStatTracker.ScoreAccumulator();
      
      Svelto.DataStructures.FasterList<int> list;
      if(_filterToParentFilterID.TryGetValue(p.Index, out list) == false)
      {
        list = new Svelto.DataStructures.FasterList<int>();
        _filterToParentFilterID[p.Index] = list;
      }
      list.Add(p.Id);
    }

    /// <summary>
    /// Holds one player's running points and bonus, and whether the final score has been computed.
    /// </summary>
    private sealed class ScoreAccumulator
    {
      public float Points;
      public float Bonus;
      public bool Finished;
    }
}
