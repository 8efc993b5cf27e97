/*
 * Drives a two-phase countdown. A seconds-based tick timer counts down; when Tick ends a phase,
 * the frame timer is started for GetMinChunk units, unless a pause was requested. On injection,
 * Refill is handed to Scheduler.jic and the four delays get the defaults 300, 30, 20 and 300.
 * Configure replaces these values. Restart re-arms the tick timer from a start time and a delay,
 * and Resume stops the frame phase and fires the complete listeners.
 */
using System;
using Svelto.IoC;
using Svelto.Context;
using Svelto.DataStructures;

sealed class ProgressTimer : IInitialize, IWaitForFrameworkDestruction
{
  [Inject] internal GameTimeSource Clock { private get; set; }
  [Inject] internal ConfigProvider Scheduler { private get; set; }

  /// <summary>
  /// Starts true. Tick sets it false when the frame phase begins and true when a pause is taken,
  /// and Resume sets it true.
  /// </summary>
  public bool Running = true;

  public void AddTickListener(Action<int> action)
  {
    _onTick += action;
  }

  public void RemoveTickListener(Action<int> action)
  {
    _onTick -= action;
  }

  public void AddStartListener(Action action)
  {
    _onStart += action;
  }

  public void RemoveStartListener(Action action)
  {
    _onStart -= action;
  }

  public void AddCompleteListener(Action action)
  {
    _onComplete += action;
  }

  public void RemoveCompleteListener(Action action)
  {
    _onComplete -= action;
  }

  public void AddPauseListener(Action action)
  {
    _onPause += action;
  }

  public void RemovePauseListener(Action action)
  {
    _onPause -= action;
  }

  public void AddFlagListener(Action<FasterList<bool>, int> action)
  {
    _onFlags += action;
  }

  public void RemoveFlagListener(Action<FasterList<bool>, int> action)
  {
    _onFlags -= action;
  }

  public int GetFullDelay()
  {
    return _fullDelay;
  }

  void SetFullDelay(int fullDelay)
  {
    _fullDelay = fullDelay;
  }

  public int GetChunkSize()
  {
    return _chunkSize;
  }

  void SetChunkSize(int chunkSize)
  {
    _chunkSize = chunkSize;
  }

  public int GetMinChunk()
  {
    return _minChunk;
  }

  void SetMinChunk(int minChunk)
  {
    _minChunk = minChunk;
  }

  public int GetRefillDelay()
  {
    return _refillDelay;
  }

  void SetRefillDelay(int refillDelay)
  {
    _refillDelay = refillDelay;
  }

  void IInitialize.OnDependenciesInjected()
  {
    Scheduler.jic(Refill);

    SetFullDelay(300);
    SetChunkSize(30);
    SetMinChunk(20);
    SetRefillDelay(300);
  }

  void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
  {
    Scheduler.jid(Refill);
  }

  public void QueueOnTick(Action action)
  {
    _tickTimer.AddStateChanged(action);
  }

  public void QueueOnTickEnd(Action action)
  {
    _tickTimer.AddFinished(action);
  }

  public void QueueOnTickValue(Action<int> action)
  {
    _tickTimer.AddSecondsChanged(action);
  }

  public void QueueFrameAction(Action action)
  {
    _frameTimer.AddFinishedListener(action);
  }

  public void QueueFrameValue(Action<double> action)
  {
    _frameTimer.AddProgressListener(action);
  }

  /// <summary>
  /// This method and the four below it unsubscribe: each removes the action from the same timer
  /// list that the matching Queue method above adds to.
  /// </summary>
  public void QueueTickStart(Action action)
  {
    _tickTimer.RemoveStateChanged(action);
  }

  public void QueueTickStop(Action action)
  {
    _tickTimer.RemoveFinished(action);
  }

  public void QueueTickCount(Action<int> action)
  {
    _tickTimer.RemoveSecondsChanged(action);
  }

  public void QueueFrameStop(Action action)
  {
    _frameTimer.RemoveFinishedListener(action);
  }

  public void QueueFrameTime(Action<double> action)
  {
    _frameTimer.RemoveProgressListener(action);
  }

  public void SetProgress(float seconds)
  {
    _tickTimer.Start(seconds);
  }

  /// <summary>
  /// The frame timer runs for the minimum chunk value, 20 by default, not for the chunk size.
  /// </summary>
  public void ApplyFrameStep()
  {
    _frameTimer.Start(GetMinChunk());
  }

  public int GetProgress()
  {
    return _tickTimer.GetRemainingSeconds();
  }

  public void Configure(int fullDelay, int chunkSize, int minChunk, int refillDelay)
  {
    SetFullDelay(fullDelay);
    SetChunkSize(chunkSize);
    SetMinChunk(minChunk);
    SetRefillDelay(refillDelay);

    // Refill only runs once Clock.ixj() is positive. Before that, only the stored values change.
    if (Clock.ixj() > 0f)
      Refill();
  }

  public void RequestPause()
  {
    _pauseRequested = true;
  }

  /// <summary>
  /// Ending a tick always stops the tick timer. A pending pause request sends control to the pause
  /// listeners instead of starting the frame phase.
  /// </summary>
  public void Tick(int value)
  {
    _onTick(value);
    _tickTimer.Stop();

    if (_pauseRequested)
    {
      Running = true;
      _onPause();
    }
    else
    {
      Running = false;
      ApplyFrameStep();
    }
  }

  public void Restart(float startTime, int delay)
  {
    _onStart();
    _processedFlags = 0;
    _frameTimer.Pause();

    // For example, delay 10, startTime 100 and Clock.ixj() at 103 leave 7 seconds.
    float remaining = delay - (Clock.ixj() - startTime);

    // This compares the raw delay, not the computed remaining time, with the seconds left on the
    // tick timer. If the delay is not larger, the timer restarts with its current remaining
    // seconds.
    if (delay > GetProgress())
      SetProgress(remaining);
    else
      SetProgress(GetProgress());

    _pauseRequested = false;
  }

  public void ProcessFlags(FasterList<bool> flags)
  {
    // Counts only flags added since the last call. For example, 3 already processed and a list of
    // 5 report 2 new. Restart resets the count to 0, and a shorter list gives a negative number.
    var newFlags = flags.Count - _processedFlags;
    _processedFlags = flags.Count;
    _onFlags(flags, newFlags);
  }

  public void Resume()
  {
    Running = true;
    _frameTimer.Stop();
    _onComplete();
  }

  public bool IsRunning()
  {
    return Running;
  }

  public void AdvanceTickTime(float deltaTime)
  {
    _tickTimer.Update(deltaTime);
  }

  public void AdvanceFrameTime(float deltaTime)
  {
    _frameTimer.Tick(deltaTime);
  }

  void Refill()
  {
    // For example, refill delay 300 and Clock.ixj() at 12.3 round up to 13, leaving 287 seconds.
    // At or past the delay, the timer is started for 1 second.
    var remaining = GetRefillDelay() - (int)Math.Ceiling(Clock.ixj());

    if (remaining > 0)
      SetProgress(remaining);
    else
      SetProgress(1f);
  }

  Action<int> _onTick = delegate { };
  Action _onStart = delegate { };
  Action _onComplete = delegate { };
  Action _onPause = delegate { };
  Action<FasterList<bool>, int> _onFlags = delegate { };
  int _fullDelay;
  int _chunkSize;
  int _minChunk;
  int _refillDelay;
  CountdownTimer4 _tickTimer = new CountdownTimer4();
  CountdownTimer2 _frameTimer = new CountdownTimer2();
  bool _pauseRequested;
  int _processedFlags;
}
