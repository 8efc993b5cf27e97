/*
 * Tracks current, maximum and initial health for players and other targets, keyed by target type
 * and then by slot or player id, and reports changes to subscribed listeners. Records are created
 * when a player is refreshed or a non-player target is opened. After that, hit, miss and heal
 * events from the injected hubs change CurrentHealth, and close, complete and buff events reset or
 * overwrite the record. Results go out through four listener channels: a signed health delta, a
 * whole-bar set for players, a whole-bar set for other targets, and a fraction of max health. The
 * GetFraction, IsFull and GetMissing queries read the same records.
 */
using System;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Simulation.TeamBuff;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;

sealed class HealthTracker : IInitialize, IWaitForFrameworkDestruction
{
  [Inject] internal WeaponTargetMap TeamProvider { private get; set; }
  [Inject] internal TargetLockTracker BuffService { private get; set; }
  [Inject] internal PlayerEventHub UnitEvents { private get; set; }
  [Inject] internal HitRegistrar CubeEvents { private get; set; }
  [Inject] internal TargetEventHub TargetEvents { private get; set; }
  [Inject] internal PlayerCubesBuffedObserver2 BuffObserver { get; private set; }

  /// <summary>
  /// Listeners receive source id, target id, signed health change and target type; damage arrives
  /// negative and healing positive.
  /// </summary>
  public void AddDeltaListener(Action<int, int, int, TargetType> action)
  {
    _onTeamHealthBarUpdated += action;
  }

  public void RemoveDeltaListener(Action<int, int, int, TargetType> action)
  {
    _onTeamHealthBarUpdated -= action;
  }

  /// <summary>
  /// Listeners receive a player id and that player's total health whenever the player's bar is
  /// rebuilt or reset.
  /// </summary>
  public void AddProgressListener(Action<int, int> action)
  {
    _onTeamHealthBarSet += action;
  }

  public void RemoveProgressListener(Action<int, int> action)
  {
    _onTeamHealthBarSet -= action;
  }

  /// <summary>
  /// Listeners receive type, index, CurrentHealth/MaxHealth, and the size of this change as a
  /// fraction of MaxHealth.
  /// </summary>
  public void AddFractionListener(Action<TargetType, int, float, float> action)
  {
    _onTeamBuffPercentChanged += action;
  }

  public void RemoveFractionListener(Action<TargetType, int, float, float> action)
  {
    _onTeamBuffPercentChanged -= action;
  }

  public void AddHealthListener(Action<WeaponTargetData, int> action)
  {
    _onTeamHealthBarSet2 += action;
  }

  public void RemoveHealthListener(Action<WeaponTargetData, int> action)
  {
    _onTeamHealthBarSet2 -= action;
  }

  /// <summary>
  /// Each handler indexes _targetTeamsWithMaxHealth directly, so a target's record must already
  /// exist from OnPlayerRefreshed or OnTargetOpened before any hit, heal or reset event for it, or
  /// the Dictionary indexer throws KeyNotFoundException.
  /// </summary>
  public void OnDependenciesInjected()
  {
    CubeEvents.AddHitConfirmed(OnHitConfirmed);
    TargetEvents.AddUnitAction(OnHealingApplied);
    TargetEvents.AddEnemyAction(OnHealingApplied);
    TargetEvents.AddTeamBaseAction(OnTeamBaseHealed);
    UnitEvents.AddRefreshed(OnPlayerRefreshed);
    UnitEvents.AddCompleted(OnViewPlayerDestroyed);
    UnitEvents.AddOpened(OnTargetOpened);
    UnitEvents.AddClosed(OnBuffedPlayerDestroyableTeamHealthBarSet);
    CubeEvents.AddHitMissed(OnReceivedDamageApplied);

    BuffObserver.AddAction(OnPlayerTeamCubesBuffed);
  }

  /// <summary>
  /// Sums lastHealAmount over both cube lists and adds it without clamping to MaxHealth. For
  /// example, max 1000, current 300 and a heal of 100 give a fraction of 0.4 and a change of 0.1.
  /// </summary>
  void OnTeamBaseHealed(int teamIndex, FasterList<CubeEntity> nearCubes, FasterList<CubeEntity> farCubes, TargetType target)
  {
    var healingValue = 0;

    for (var nearCubesIndex = 0; nearCubesIndex < nearCubes.Count; ++nearCubesIndex)
      healingValue += nearCubes[nearCubesIndex].lastHealAmount;

    for (var farCubesIndex = 0; farCubesIndex < farCubes.Count; ++farCubesIndex)
      healingValue += farCubes[farCubesIndex].lastHealAmount;

    var targetsWithMaxHealth = _targetTeamsWithMaxHealth[target][teamIndex];

    targetsWithMaxHealth.CurrentHealth += healingValue;

    // Float division, so a MaxHealth of 0 yields infinity or NaN rather than an exception.
    var perPercent = healingValue / (float)targetsWithMaxHealth.MaxHealth;

    _onTeamBuffPercentChanged(target, teamIndex, targetsWithMaxHealth.CurrentHealth / (float)targetsWithMaxHealth.MaxHealth, perPercent);
  }

  void OnHitConfirmed(TargetingContext context)
  {
    if (context.isObstructed && context.isAiming)
    {
      // One flag serves the whole tracker, not each target. After the first obstructed, aimed hit
      // zeroes a player, later ones do nothing until OnViewPlayerDestroyed clears it.
      if (_isTeamBuffed == false)
      {
        var currentHealth = _targetTeamsWithMaxHealth[TargetType.Player][context.targetId].CurrentHealth;

        _targetTeamsWithMaxHealth[TargetType.Player][context.targetId].CurrentHealth = 0;

        // The delta is the negated health from before zeroing, so listeners see the whole
        // remaining bar drop at once.
        _onTeamHealthBarUpdated(context.sourceId, context.targetId, -currentHealth, TargetType.Player);

        _isTeamBuffed = true;
      }
    }
    else
    {
      // Damage is the sum of leftOverDmg over both hit lists and is not clamped, so health can drop below
      // zero.
      var damageValue = 0;

      for (var hitIndex = 0; hitIndex < context.hitCandidates.Count; ++hitIndex)
        damageValue += context.hitCandidates[hitIndex].leftOverDmg;

      for (var ignoredIndex = 0; ignoredIndex < context.ignoredHits.Count; ++ignoredIndex)
        damageValue += context.ignoredHits[ignoredIndex].leftOverDmg;

      // This branch uses the context's target type, while the zeroing branch above always uses the
      // Player table.
      _targetTeamsWithMaxHealth[context.targetType][context.targetId].CurrentHealth -= damageValue;

      _onTeamHealthBarUpdated(context.sourceId, context.targetId, -damageValue, context.targetType);
    }
  }

  /// <summary>
  /// Restores current and max to InitialHealth. After a buff, InitialHealth already holds the
  /// buffed total, so the reset goes back to that value.
  /// </summary>
  void OnBuffedPlayerDestroyableTeamHealthBarSet(WeaponTargetData targetData)
  {
    var targetsWithMaxHealth = _targetTeamsWithMaxHealth[targetData.targetType][targetData.slot];

    targetsWithMaxHealth.CurrentHealth = targetsWithMaxHealth.InitialHealth;
    targetsWithMaxHealth.MaxHealth = targetsWithMaxHealth.InitialHealth;

    _onTeamHealthBarSet2(targetData, targetsWithMaxHealth.InitialHealth);
  }

  void OnReceivedDamageApplied(TargetingContext context)
  {
    ApplyReceivedDamageOnTeamHealthBarUpdated(context.targetType, context.targetId, context.hitCandidates, context.ignoredHits);
  }

  /// <summary>
  /// Misses are reported through the fraction channel, not the delta channel. For example, max 200
  /// and leftOverDmg of 30 and 20 lower health by 50 and report a change of -0.25.
  /// </summary>
  void ApplyReceivedDamageOnTeamHealthBarUpdated(TargetType target, int targetPlayerID, FasterList<CubeEntity> nearCubes,
    FasterList<CubeEntity> farCubes)
  {
    var healingValue = 0;

    for (var nearCubesIndex = 0; nearCubesIndex < nearCubes.Count; ++nearCubesIndex)
      healingValue += nearCubes[nearCubesIndex].leftOverDmg;

    for (var farCubesIndex = 0; farCubesIndex < farCubes.Count; ++farCubesIndex)
      healingValue += farCubes[farCubesIndex].leftOverDmg;

    var targetTeamsWithMaxHealth = _targetTeamsWithMaxHealth[target][targetPlayerID];

    targetTeamsWithMaxHealth.CurrentHealth -= healingValue;

    var perPercent = -healingValue / (float)targetTeamsWithMaxHealth.MaxHealth;
    _onTeamBuffPercentChanged(target, targetPlayerID,  (float)targetTeamsWithMaxHealth.CurrentHealth / (float)targetTeamsWithMaxHealth.MaxHealth, perPercent);
  }

  void OnTargetOpened(WeaponTargetData targetData)
  {
    // Player records are built in OnPlayerRefreshed from cube health, so they are skipped here.
    if (targetData.targetType == TargetType.Player)
      return;

    if (_targetTeamsWithMaxHealth.ContainsKey(targetData.targetType) == false)
      _targetTeamsWithMaxHealth.Add(targetData.targetType, new Dictionary<int, HealthRecord>());

    var targetTeamsWithMaxHealth = new HealthRecord();

    if (targetData.targetType == TargetType.TeamBase)
    {
      // A team base starts empty and fills through heals. For example, 5 slots and row 40 give a
      // max of 4 * 40 = 160. With a single slot the max is 0.
      var maxHealth = (targetData.weaponData.Slots.Count - 1) * targetData.gridCell.Row;

      targetTeamsWithMaxHealth.CurrentHealth = 0;
      targetTeamsWithMaxHealth.MaxHealth = maxHealth;
      targetTeamsWithMaxHealth.InitialHealth = 0;
    }
    else if (targetData.targetType == TargetType.EqualizerCrystal)
    {
      // Target types other than TeamBase and EqualizerCrystal keep all three fields at 0.
      targetTeamsWithMaxHealth.CurrentHealth = targetTeamsWithMaxHealth.MaxHealth = targetTeamsWithMaxHealth.InitialHealth = targetData.gridCell.Column;
    }

    // Opening the same slot again replaces its record, which discards any accumulated health.
    _targetTeamsWithMaxHealth[targetData.targetType][targetData.slot] = targetTeamsWithMaxHealth;

    _onTeamHealthBarSet2(targetData, targetTeamsWithMaxHealth.InitialHealth);
  }

  public float GetFraction(TargetType targetType, int teamIndex)
  {
    var targetTeamsWithMaxHealth = _targetTeamsWithMaxHealth[targetType][teamIndex];

    return targetTeamsWithMaxHealth.CurrentHealth / (float)targetTeamsWithMaxHealth.MaxHealth;
  }

  /// <summary>
  /// Exact equality. Heals are not clamped, so health above max does not count as full.
  /// </summary>
  public bool IsFull(TargetType targetType, int teamIndex)
  {
    var targetTeamsWithMaxHealth = _targetTeamsWithMaxHealth[targetType][teamIndex];

    return targetTeamsWithMaxHealth.CurrentHealth == targetTeamsWithMaxHealth.MaxHealth;
  }

  /// <summary>
  /// Negative once heals push health past max. The int difference is widened to float.
  /// </summary>
  public float GetMissing(TargetType targetType, int teamIndex)
  {
    var targetTeamsWithMaxHealth = _targetTeamsWithMaxHealth[targetType][teamIndex];

    return targetTeamsWithMaxHealth.MaxHealth - targetTeamsWithMaxHealth.CurrentHealth;
  }

  /// <summary>
  /// Resets the player's bar to InitialHealth and clears the shared buff flag, so the next
  /// obstructed, aimed hit can zero a bar again.
  /// </summary>
  void OnViewPlayerDestroyed(LoadRequest request)
  {
    var targetTeamsWithMaxHealth = _targetTeamsWithMaxHealth[TargetType.Player][request.Id];

    targetTeamsWithMaxHealth.CurrentHealth = targetTeamsWithMaxHealth.InitialHealth;
    targetTeamsWithMaxHealth.MaxHealth = targetTeamsWithMaxHealth.InitialHealth;

    _onTeamHealthBarSet(request.Id, targetTeamsWithMaxHealth.InitialHealth);

    _isTeamBuffed = false;
  }

  /// <summary>
  /// Always writes into the Player table, whatever target is passed. The target value is only
  /// forwarded to delta listeners.
  /// </summary>
  void OnHealingApplied(int initiatorID, int targetPlayerID, FasterList<CubeEntity> farCubes, TargetType target)
  {
    var healingValue = 0;
    var weaponsCount = farCubes.Count;

    for (var farCubesIndex = 0; farCubesIndex < weaponsCount; ++farCubesIndex)
      healingValue += farCubes[farCubesIndex].lastHealAmount;

    _targetTeamsWithMaxHealth[TargetType.Player][targetPlayerID].CurrentHealth += healingValue;

    _onTeamHealthBarUpdated(initiatorID, targetPlayerID, healingValue, target);
  }

  void OnPlayerRefreshed(LoadRequest request)
  {
    if (_targetTeamsWithMaxHealth.ContainsKey(TargetType.Player) == false)
      _targetTeamsWithMaxHealth.Add(TargetType.Player, new Dictionary<int, HealthRecord>());

    var totalHealth = 0;

    // The grid is looked up by the descriptor's ShotIndex, while the record is stored under
    // request.Id.
    IVoxelGrid grid = TeamProvider.Get(TargetType.Player, request.Descriptor.ShotIndex);
    HashSet<CubeEntity> cubes = grid.GetSelectedObjects();

    foreach (var cube in cubes)
      totalHealth += cube.GetMaxHealth();

    var targetTeamsWithMaxHealth = new HealthRecord();

    targetTeamsWithMaxHealth.CurrentHealth = totalHealth;
    targetTeamsWithMaxHealth.MaxHealth = totalHealth;
    targetTeamsWithMaxHealth.InitialHealth = totalHealth;

    _targetTeamsWithMaxHealth[TargetType.Player][request.Id] = targetTeamsWithMaxHealth;

    _onTeamHealthBarSet(request.Id, totalHealth);
  }

  /// <summary>
  /// Overwrites health with buffed totals without notifying any listener. Max and initial both take
  /// initialTotalHealth, so later resets restore the buffed total.
  /// </summary>
  void OnPlayerTeamCubesBuffed(ref PlayerCubesBuffedDependency buffedDependency)
  {
    var targetsWithMaxHealth = _targetTeamsWithMaxHealth[TargetType.Player][buffedDependency.playerId];

    targetsWithMaxHealth.CurrentHealth = buffedDependency.currentHealth;
    targetsWithMaxHealth.InitialHealth = targetsWithMaxHealth.MaxHealth = buffedDependency.initialTotalHealth;
  }

  public void OnFrameworkDestroyed()
  {
    CubeEvents.RemoveHitConfirmed(OnHitConfirmed);
    TargetEvents.RemoveUnitAction(OnHealingApplied);
    TargetEvents.RemoveEnemyAction(OnHealingApplied);
    UnitEvents.RemoveRefreshed(OnPlayerRefreshed);
    UnitEvents.RemoveOpened(OnTargetOpened);
    UnitEvents.RemoveClosed(OnBuffedPlayerDestroyableTeamHealthBarSet);
    CubeEvents.RemoveHitMissed(OnReceivedDamageApplied);

    BuffObserver.RemoveAction(OnPlayerTeamCubesBuffed);
  }

  /// <summary>
  /// Each delegate starts as a no-op, so invoking it never needs a null check. Removing an added
  /// listener leaves that no-op in place.
  /// </summary>
  Action<int, int> _onTeamHealthBarSet = delegate { };
  Action<WeaponTargetData, int> _onTeamHealthBarSet2 = delegate { };
  Action<int, int, int, TargetType> _onTeamHealthBarUpdated = delegate { };
  Action<TargetType, int, float, float> _onTeamBuffPercentChanged = delegate { };

  Dictionary<TargetType, Dictionary<int, HealthRecord>> _targetTeamsWithMaxHealth =
    new Dictionary<TargetType, Dictionary<int, HealthRecord>>(default(TargetTypeComparer));

  bool _isTeamBuffed = false;

  /// <summary>
  /// A class rather than a struct, so changes made through a local reference from the dictionary
  /// persist in the stored record.
  /// </summary>
  class HealthRecord
  {
    public int CurrentHealth;
    public int MaxHealth;
    public int InitialHealth;
  }
}
