/*
 * Turns raw player input into a CharacterInputState on each poll, reading only the input names in
 * whichever lookup table is currently active. Six prebuilt tables map input names to
 * CharacterInputAxis values. Handlers for the game mode, map mode, battle-stats mode and stunned
 * state switch activeAxes among these tables, or to a fresh empty table. The stun handler replays
 * the other three handlers so the table matches the new combination. PollKeys resets the shared
 * state, fills it from the active table and hands it to every listener added through
 * RegisterListener. Listeners are attached by their runtime type, and the same object must be
 * passed to UnregisterListener to detach it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Simulation;
using UnityEngine;

internal sealed class CharacterInputMapper : ComponentBase4, IComponent
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private IInputMaskService inputMaskService;
  /// <summary>
  /// Last battle-stats mode seen; it starts hidden and is read again when a stun change replays the
  /// handlers.
  /// </summary>
  private BSMode battleStatsMode;
  private Dictionary<string, int> battleStatsAxes;
  private Dictionary<string, int> lockedAxes;
  private Dictionary<string, int> defaultAxes;
  /// <summary>
  /// Points at one of the prebuilt tables, or at a new empty table when OnModeChanged sees neither
  /// Lock mode nor a shown overlay; PollKeys reads only this table.
  /// </summary>
  private Dictionary<string, int> activeAxes;
  private Dictionary<string, int> mapAxes;
  private Dictionary<string, int> stunnedAxes;
  private Dictionary<string, int> stunnedMapAxes;
  /// <summary>
  /// One state object is reused and Reset on every poll, and listeners receive this same instance
  /// each time, so any value they keep must be copied before the next PollKeys.
  /// </summary>
  private CharacterInputState inputState;
  private MMode mapMode;
  private Mode mode;
  /// <summary>
  /// Makes every handler pick the stunned variant of its table; it is changed only by
  /// OnStunnedChanged.
  /// </summary>
  private bool isStunned;
  private int reservedCounter;
  private int reservedIndex;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private Action<CharacterInputState> onCharacterInput;
  /// <summary>
  /// Created once, on the first construction, and shared by all instances.
  /// </summary>
  private static Action<CharacterInputState> emptyCharacterInput;

  [Inject]
  internal IInputMaskService InputProvider
  {
    private get
    {
      return this.inputMaskService;
    }
    set
    {
      this.inputMaskService = value;
    }
  }

  /// <summary>
  /// Subscribes to mode changes, builds all six tables and starts on defaultAxes, with the map and
  /// battle stats marked hidden.
  /// </summary>
  public CharacterInputMapper(IModeSwitcher a)
  {
    this.battleStatsMode = BSMode.HideBattleStats;
    this.inputState = new CharacterInputState();
    this.mapMode = MMode.HideMap;
    if (CharacterInputMapper.emptyCharacterInput == null)
      CharacterInputMapper.emptyCharacterInput = new Action<CharacterInputState>(CharacterInputMapper.IgnoreCharacterInput);
    this.onCharacterInput = CharacterInputMapper.emptyCharacterInput;
    a.AddModeListener(new Action<Mode>(this.OnModeChanged));
    this.BuildDefaultAxes();
    this.BuildLockedAxes();
    this.BuildMapAxes();
    this.BuildBattleStatsAxes();
    this.BuildStunnedAxes();
    this.BuildStunnedMapAxes();
    this.activeAxes = this.defaultAxes;
  }

  /// <summary>
  /// For each entry in activeAxes the value is read by name; zero readings are skipped, so those
  /// axes keep whatever Reset left.
  /// </summary>
  public void PollKeys()
  {
    this.inputState.Reset();
    Dictionary<string, int>.Enumerator enumerator = this.activeAxes.GetEnumerator();
    while (enumerator.MoveNext())
    {
      KeyValuePair<string, int> current = enumerator.Current;
      CharacterInputAxis index = (CharacterInputAxis) current.Value;
      float num = 0.0f;
      // The entry whose value is 11 is read as a button (1 or 0) under the same name that
      // defaultAxes maps to 11, not as an analogue axis; every other entry goes through
      // GetAxisByName.
      num = current.Value != 11 ? PlayerInputService.GetInstance().GetAxisByName(current.Key) : (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458744659)) ? 1f : 0f);
      if ((double) num != 0.0)
      {
        // Only VERTICAL and HORIZONTAL are clamped: a reading of 1.7 becomes 1 and -2.3 becomes
        // -1, while other axes pass through unchanged.
        if (index == CharacterInputAxis.VERTICAL || index == CharacterInputAxis.HORIZONTAL)
          num = UnityEngine.Mathf.Clamp(num, -1f, 1f);
        this.inputState.SetAxis(index, num);
      }
    }
    // BOOST is set from that button after the loop whatever table is active, so it is reported
    // even under lockedAxes or an empty table.
    this.inputState.SetAxis(CharacterInputAxis.BOOST, PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458744659)) ? 1f : 0f);
    // Runs only after the state is fully filled; with no listeners, only the no-op handler runs.
    this.onCharacterInput(this.inputState);
  }

  /// <summary>
  /// Lock restores the default or stunned table, and LockNoKeyInput keeps only the lockedAxes
  /// entries. Any other mode clears input with a new empty table, unless the map or battle stats
  /// are shown, in which case the overlay's table stays active.
  /// </summary>
  public void OnModeChanged(Mode a)
  {
    this.mode = a;
    if (a == Mode.Lock)
    {
      if (!this.isStunned)
        this.activeAxes = this.defaultAxes;
      else
        this.activeAxes = this.stunnedAxes;
    }
    else if (a == Mode.LockNoKeyInput)
      this.activeAxes = this.lockedAxes;
    else if (this.mapMode != MMode.ShowMap && this.battleStatsMode != BSMode.ShowBattleStats)
      this.activeAxes = new Dictionary<string, int>();
  }

  /// <summary>
  /// Attaches by the first matching runtime type, checked in this order; an object of none of the
  /// four types is ignored. Only CharacterInputSource receives input states, while the other three
  /// feed mode and stun changes into this mapper.
  /// </summary>
  public void RegisterListener(ICharacterInputListener a)
  {
    if (a is CharacterInputSource)
      this.AddCharacterInputListener(new Action<CharacterInputState>(((CharacterInputSource) a).HandleCharacterInput));
    else if (a is ComponentBase)
      ((ComponentBase) a).AddModeListener(new Action<MMode>(this.OnMapModeChanged));
    else if (a is BattleStatsSource)
      ((BattleStatsSource) a).SubscribeModeChanged(new Action<BSMode>(this.OnBattleStatsModeChanged));
    else if (a is StunnedMachineListener)
      ((StunnedMachineListener) a).AddStunnedListener(new Action<bool>(this.OnStunnedChanged));
  }

  /// <summary>
  /// Builds new delegates to remove; delegate removal compares target and method, so these match
  /// the ones RegisterListener added.
  /// </summary>
  public void UnregisterListener(ICharacterInputListener a)
  {
    if (a is CharacterInputSource)
      this.RemoveCharacterInputListener(new Action<CharacterInputState>(((CharacterInputSource) a).HandleCharacterInput));
    else if (a is ComponentBase)
      ((ComponentBase) a).RemoveModeListener(new Action<MMode>(this.OnMapModeChanged));
    else if (a is BattleStatsSource)
      ((BattleStatsSource) a).UnsubscribeModeChanged(new Action<BSMode>(this.OnBattleStatsModeChanged));
    else if (a is StunnedMachineListener)
      ((StunnedMachineListener) a).RemoveStunnedListener(new Action<bool>(this.OnStunnedChanged));
  }

  private void BuildDefaultAxes()
  {
    this.defaultAxes = new Dictionary<string, int>();
    // Three names below share axis value 8, so more than one input can drive that axis.
    this.defaultAxes.Add(StringLookup.Lookup(1458744655), 4);
    this.defaultAxes.Add(StringLookup.Lookup(1458744506), 5);
    this.defaultAxes.Add(StringLookup.Lookup(1458744489), 0);
    this.defaultAxes.Add(StringLookup.Lookup(1458744472), 1);
    this.defaultAxes.Add(StringLookup.Lookup(1458744457), 2);
    this.defaultAxes.Add(StringLookup.Lookup(1458744450), 3);
    this.defaultAxes.Add(StringLookup.Lookup(1458744561), 9);
    this.defaultAxes.Add(StringLookup.Lookup(1458744659), 11);
    this.defaultAxes.Add(StringLookup.Lookup(1458744559), 6);
    this.defaultAxes.Add(StringLookup.Lookup(1458744538), 7);
    this.defaultAxes.Add(StringLookup.Lookup(1458744521), 8);
    this.defaultAxes.Add(StringLookup.Lookup(1458744376), 8);
    this.defaultAxes.Add(StringLookup.Lookup(1458744374), 8);
    this.defaultAxes.Add(StringLookup.Lookup(1458744359), 13);
    this.defaultAxes.Add(StringLookup.Lookup(1458744343), 15);
    this.defaultAxes.Add(StringLookup.Lookup(1458744324), 14);
    this.defaultAxes.Add(StringLookup.Lookup(1458744436), 19);
    this.defaultAxes.Add(StringLookup.Lookup(1458744410), 20);
    this.defaultAxes.Add(StringLookup.Lookup(1458744387), 23);
    this.defaultAxes.Add(StringLookup.Lookup(1458745269), 24);
    this.defaultAxes.Add(StringLookup.Lookup(1458745255), 25);
    this.defaultAxes.Add(StringLookup.Lookup(1458745225), 26);
    this.defaultAxes.Add(StringLookup.Lookup(1458745339), 27);
    this.defaultAxes.Add(StringLookup.Lookup(1458745325), 28);
    this.defaultAxes.Add(StringLookup.Lookup(1458745308), 29);
  }

  /// <summary>
  /// Keeps only the entries for 4 and 5 from the default table.
  /// </summary>
  private void BuildLockedAxes()
  {
    this.lockedAxes = new Dictionary<string, int>();
    this.lockedAxes.Add(StringLookup.Lookup(1458744655), 4);
    this.lockedAxes.Add(StringLookup.Lookup(1458744506), 5);
  }

  /// <summary>
  /// Shares 0 to 3 and 15 with the default table and adds 16, 17 and 18, which appear only in the
  /// map tables.
  /// </summary>
  private void BuildMapAxes()
  {
    this.mapAxes = new Dictionary<string, int>();
    this.mapAxes.Add(StringLookup.Lookup(1458744489), 0);
    this.mapAxes.Add(StringLookup.Lookup(1458744472), 1);
    this.mapAxes.Add(StringLookup.Lookup(1458744457), 2);
    this.mapAxes.Add(StringLookup.Lookup(1458744450), 3);
    this.mapAxes.Add(StringLookup.Lookup(1458744343), 15);
    this.mapAxes.Add(StringLookup.Lookup(1458745294), 16);
    this.mapAxes.Add(StringLookup.Lookup(1458745138), 18);
    this.mapAxes.Add(StringLookup.Lookup(1458745115), 17);
  }

  /// <summary>
  /// The default table without the entries for 6, 7, 11, 15, 23 and 24 to 29.
  /// </summary>
  private void BuildBattleStatsAxes()
  {
    this.battleStatsAxes = new Dictionary<string, int>();
    this.battleStatsAxes.Add(StringLookup.Lookup(1458744655), 4);
    this.battleStatsAxes.Add(StringLookup.Lookup(1458744506), 5);
    this.battleStatsAxes.Add(StringLookup.Lookup(1458744489), 0);
    this.battleStatsAxes.Add(StringLookup.Lookup(1458744472), 1);
    this.battleStatsAxes.Add(StringLookup.Lookup(1458744457), 2);
    this.battleStatsAxes.Add(StringLookup.Lookup(1458744450), 3);
    this.battleStatsAxes.Add(StringLookup.Lookup(1458744561), 9);
    this.battleStatsAxes.Add(StringLookup.Lookup(1458744521), 8);
    this.battleStatsAxes.Add(StringLookup.Lookup(1458744376), 8);
    this.battleStatsAxes.Add(StringLookup.Lookup(1458744374), 8);
    this.battleStatsAxes.Add(StringLookup.Lookup(1458744359), 13);
    this.battleStatsAxes.Add(StringLookup.Lookup(1458744324), 14);
    this.battleStatsAxes.Add(StringLookup.Lookup(1458744436), 19);
    this.battleStatsAxes.Add(StringLookup.Lookup(1458744410), 20);
  }

  /// <summary>
  /// Also used when battle stats are shown while stunned, because there is no stunned battle-stats
  /// table.
  /// </summary>
  private void BuildStunnedAxes()
  {
    this.stunnedAxes = new Dictionary<string, int>();
    this.stunnedAxes.Add(StringLookup.Lookup(1458744655), 4);
    this.stunnedAxes.Add(StringLookup.Lookup(1458744506), 5);
    this.stunnedAxes.Add(StringLookup.Lookup(1458744521), 8);
    this.stunnedAxes.Add(StringLookup.Lookup(1458744376), 8);
    this.stunnedAxes.Add(StringLookup.Lookup(1458744374), 8);
    this.stunnedAxes.Add(StringLookup.Lookup(1458744343), 15);
    this.stunnedAxes.Add(StringLookup.Lookup(1458744324), 14);
    this.stunnedAxes.Add(StringLookup.Lookup(1458744436), 19);
    this.stunnedAxes.Add(StringLookup.Lookup(1458744410), 20);
  }

  /// <summary>
  /// The stunned table without 14, plus the map-only 16, 17 and 18.
  /// </summary>
  private void BuildStunnedMapAxes()
  {
    this.stunnedMapAxes = new Dictionary<string, int>();
    this.stunnedMapAxes.Add(StringLookup.Lookup(1458744655), 4);
    this.stunnedMapAxes.Add(StringLookup.Lookup(1458744506), 5);
    this.stunnedMapAxes.Add(StringLookup.Lookup(1458744521), 8);
    this.stunnedMapAxes.Add(StringLookup.Lookup(1458744376), 8);
    this.stunnedMapAxes.Add(StringLookup.Lookup(1458744374), 8);
    this.stunnedMapAxes.Add(StringLookup.Lookup(1458744343), 15);
    this.stunnedMapAxes.Add(StringLookup.Lookup(1458744436), 19);
    this.stunnedMapAxes.Add(StringLookup.Lookup(1458744410), 20);
    this.stunnedMapAxes.Add(StringLookup.Lookup(1458745294), 16);
    this.stunnedMapAxes.Add(StringLookup.Lookup(1458745138), 18);
    this.stunnedMapAxes.Add(StringLookup.Lookup(1458745115), 17);
  }

  /// <summary>
  /// Showing the map picks the map table, or its stunned variant. Hiding it restores the default or
  /// stunned table only outside Free mode; in Free mode, or for any other MMode value, activeAxes
  /// is left as it was.
  /// </summary>
  private void OnMapModeChanged(MMode a)
  {
    this.mapMode = a;
    if (a == MMode.ShowMap)
    {
      if (!this.isStunned)
        this.activeAxes = this.mapAxes;
      else
        this.activeAxes = this.stunnedMapAxes;
    }
    else
    {
      if (a != MMode.HideMap || this.mode == Mode.Free)
        return;
      if (!this.isStunned)
        this.activeAxes = this.defaultAxes;
      else
        this.activeAxes = this.stunnedAxes;
    }
  }

  /// <summary>
  /// Same pattern as the map handler, except that a stunned player with battle stats shown gets
  /// stunnedAxes.
  /// </summary>
  private void OnBattleStatsModeChanged(BSMode a)
  {
    this.battleStatsMode = a;
    if (a == BSMode.ShowBattleStats)
    {
      if (!this.isStunned)
        this.activeAxes = this.battleStatsAxes;
      else
        this.activeAxes = this.stunnedAxes;
    }
    else
    {
      if (a != BSMode.HideBattleStats || this.mode == Mode.Free)
        return;
      if (!this.isStunned)
        this.activeAxes = this.defaultAxes;
      else
        this.activeAxes = this.stunnedAxes;
    }
  }

  /// <summary>
  /// Replays the three handlers with their stored modes so the new flag reaches whichever table
  /// they pick; OnModeChanged runs last, so it wins whenever it assigns. Example: map shown in Free
  /// mode with a stun starting: the map handler picks stunnedMapAxes, the battle-stats handler
  /// returns early in Free mode, and OnModeChanged leaves it because the map is shown.
  /// </summary>
  private void OnStunnedChanged(bool a)
  {
    this.isStunned = a;
    this.OnMapModeChanged(this.mapMode);
    this.OnBattleStatsModeChanged(this.battleStatsMode);
    this.OnModeChanged(this.mode);
  }

  /// <summary>
  /// Lock-free add: the compare-and-swap is retried until no other thread changed the field between
  /// the read and the swap, so concurrent adds are not lost.
  /// </summary>
  private void AddCharacterInputListener(Action<CharacterInputState> a)
  {
    Action<CharacterInputState> action = this.onCharacterInput;
    Action<CharacterInputState> comparand1;
    do
    {
      comparand1 = action;
      action = Interlocked.CompareExchange<Action<CharacterInputState>>(ref this.onCharacterInput, comparand1 + a, action);
    }
    while (action != comparand1);
  }

  /// <summary>
  /// Same retry loop for removal; because the no-op handler stays first in the list, removing every
  /// added listener returns the field to it rather than to null.
  /// </summary>
  private void RemoveCharacterInputListener(Action<CharacterInputState> a)
  {
    Action<CharacterInputState> action = this.onCharacterInput;
    Action<CharacterInputState> comparand1;
    do
    {
      comparand1 = action;
      action = Interlocked.CompareExchange<Action<CharacterInputState>>(ref this.onCharacterInput, comparand1 - a, action);
    }
    while (action != comparand1);
  }

  private static void IgnoreCharacterInput(CharacterInputState a)
  {
  }
}
