/*
 * Polls a weighted score on a dedicated update runner every 0.2 seconds and, whenever the score
 * has not fallen below the last reported value, broadcasts it as loading progress through a
 * command and notifies listeners keyed by the current username. Subclasses supply the
 * authentication and enabled checks and the two weights. Polling begins only after StartRunner is
 * called and stops once the score reaches 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.Command;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

// Base for services that poll a computed score and broadcast it whenever it has not dropped
internal abstract class ScoreTrackerBase {
    /// <summary>
    /// Holds the latest value per key written by SetValue; a repeated key overwrites the earlier
    /// value.
    /// </summary>
    private readonly Dictionary<string, float> _guidToTourProgress = new Dictionary<string, float>();

    [Inject]
    internal ICommandFactory CommandFactory { get; set; }

    public float GetLastReportedValue() { return _lastReportedValue; }
    /// <summary>
    /// Starts at 0, so the first poll reports any score of 0 or more.
    /// </summary>
    private float _lastReportedValue;

    private float _currentValue;
    private double _lastPollTime;

    public bool IsReady() { return IsAuthenticated() && IsEnabled(); }



    #region Event Stuff
    public delegate void ValueChangedHandler(string key, float value);
    private ValueChangedHandler _onValueChanged;
    // Ensures thread-safeness
    public void AddValueListener(ValueChangedHandler callback) {
        // Builds the combined delegate from a snapshot and swaps it in only if the field still
        // holds that snapshot; otherwise it retries with the newer value so a concurrent change is
        // not lost.
        ValueChangedHandler previous = _onValueChanged;
        ValueChangedHandler current;
        do {
            current = previous;
            previous = System.Threading.Interlocked.CompareExchange(
                ref _onValueChanged, (ValueChangedHandler)Delegate.Combine(current, callback), previous);
        } while (previous != current);
    }

    public void RemoveValueListener(ValueChangedHandler callback) {
        // Same retry loop as AddValueListener; removing a callback that was never added leaves the
        // list unchanged.
        ValueChangedHandler previous = _onValueChanged;
        ValueChangedHandler current;
        do {
            current = previous;
            previous = System.Threading.Interlocked.CompareExchange(
                ref _onValueChanged, (ValueChangedHandler)Delegate.Remove(current, callback), previous);
        } while (previous != current);
    }

    public void SetValue(string key, float value) {
        _guidToTourProgress[key] = value;
        // Invoking a null delegate would throw, so listeners are called only when at least one is
        // registered.
        if(_onValueChanged != null) {
            _onValueChanged(key, value);
        }
    }

    #endregion

    protected abstract bool IsAuthenticated();

    protected abstract bool IsEnabled();

    // Weights combined by GetCompletePercentage
    protected abstract float GetPrimaryWeight();
    protected abstract float GetSecondaryWeight();

    protected UpdateMonoRunner runner;


    // Starts the polling loop on its own update runner
    protected void StartRunner() {
        runner = new UpdateMonoRunner(StringLookup.Lookup(1458744120));
        TaskRunner.Instance.RunOnSchedule(runner, RunPollLoop());
    }

    protected IEnumerator RunPollLoop() {
        // Ends once the score reaches 1.0, after which the runner's coroutines are stopped.
        while(_currentValue < 1.0f) {
            if(Time.time - _lastPollTime > 0.2f) {
                // Logic executed every 0.2 seconds
                _currentValue = GetCompletePercentage();
                // A score that dropped is skipped, but it is still stored in _currentValue and may
                // end the loop.
                if(_currentValue >= GetLastReportedValue()) {
                    SetMallTourCompleteStatus(_currentValue);
                    _lastReportedValue = _currentValue;
                    SetValue(Authentication.User.Instance().Username, GetLastReportedValue());
                }
                // Updated even when nothing was reported, so polls stay 0.2 seconds apart.
                _lastPollTime = Time.time;
            }
            yield return null;
        }

        // Stop the update logic once the score is complete
        Utility.Console.Log(StringLookup.Lookup(1458744275));
        runner.StopAllCoroutines();
    }

    // Broadcasts the current progress to the game
    private void SetMallTourCompleteStatus(float percentComplete) {
        Utility.Console.Log(String.Format(StringLookup.Lookup(1458744099), percentComplete * 100));
        CommandFactory.Build<BroadcastLoadingProgressCommand>()
            .WithProgress(new PlayerScoreData(percentComplete))
           .Execute();
    }

    // Weighted sum of the primary and secondary weights
    private float GetCompletePercentage() {
        Utility.Console.Log(StringLookup.Lookup(1458744064) + GetPrimaryWeight());
        Utility.Console.Log(StringLookup.Lookup(1458744168) + GetSecondaryWeight());
        // Weights 5 and 3 total 8, so weights in 0 to 1 give 0 to 1; primary 1 and secondary 0
        // give 5/8 = 0.625, and both at 1 give 1.0.
        float numberOfPhysicalFramesRendered = 5 * GetPrimaryWeight();
        float numberOfSecondsPlaybackRendered = 3 * GetSecondaryWeight();
        float sumOfTimeAndFrames = numberOfPhysicalFramesRendered + numberOfSecondsPlaybackRendered;
        return sumOfTimeAndFrames / 8;
    }
}
