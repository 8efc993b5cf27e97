/*
 * Runs a countdown on a Svelto task routine and reports the whole seconds remaining to tick
 * listeners. StartCountdown replaces any running routine. CountdownLoop works out the remainder
 * from a fixed UTC end time on every frame. StopCountdown, also called on framework destruction,
 * halts the routine and sends a final tick of 0.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

sealed class CountdownTimer5 : IWaitForFrameworkDestruction
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IServiceRequestFactory requestFactory;

    /// <summary>
    /// Last value sent to listeners. It starts at 0, so the first frame of a countdown always
    /// ticks.
    /// </summary>
    int secondsLeft;

    ITaskRoutine routine;

    /// <summary>
    /// The empty default handler lets onTick be invoked with no listeners and no null check.
    /// </summary>
    event Action<int> onTick = delegate(int seconds)
    {
    };

    [Inject]
    public IServiceRequestFactory RequestFactory
    {
        private get
        {
            return this.requestFactory;
        }
        set
        {
            this.requestFactory = value;
        }
    }

    public void StartCountdown(long seconds)
    {
        if (this.routine != null)
        {
            this.routine.Stop();
        }
        // The seconds value is captured in the lambda, and the end time is fixed only when the
        // enumerator first runs.
        this.routine = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumeratorProvider(() => this.CountdownLoop(seconds));
        this.routine.Start(null, null);
    }

    public int GetSecondsLeft()
    {
        return this.secondsLeft;
    }

    public void StopCountdown()
    {
        if (this.routine != null)
        {
            this.routine.Stop();
            this.routine = null;
            // The 0 tick is sent only if a routine was running; secondsLeft keeps its last value.
            this.onTick(0);
        }
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.StopCountdown();
    }

    IEnumerator CountdownLoop(long totalSeconds)
    {
        DateTime endTime = DateTime.UtcNow.AddSeconds((double)totalSeconds);
        while (true)
        {
            // The remainder comes from the clock, not from a frame count. For a 5 second countdown
            // the first frame sees about 4.99, which floors to 4, so the first tick is 4.
            float remainingSeconds = (float)(endTime - DateTime.UtcNow).TotalSeconds;
            int remainingWholeSeconds = Mathf.FloorToInt(remainingSeconds);
            // Only Stop ends this loop. Past zero the floor goes negative, so -0.2 becomes -1, and
            // those values are ticked too.
            if (remainingWholeSeconds != this.secondsLeft || this.secondsLeft == 0)
            {
                this.onTick(remainingWholeSeconds);
                this.secondsLeft = remainingWholeSeconds;
            }
            yield return null;
        }
    }

    public void AddTickListener(Action<int> listener)
    {
        this.onTick += listener;
    }

    public void RemoveTickListener(Action<int> listener)
    {
        this.onTick -= listener;
    }
}
