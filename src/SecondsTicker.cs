/*
 * Counts whole seconds of wall-clock time since Start in a task-runner routine and calls the
 * registered handlers with each new count; Stop, which also runs on framework destruction, ends
 * the routine and calls the handlers with 0.
 */
using System;
using System.Collections;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

sealed class SecondsTicker : IWaitForFrameworkDestruction
{
    int _currentSecond;
    ITaskRoutine _routine;
    /// <summary>
    /// Starts with an empty handler so _onTick is never null when invoked.
    /// </summary>
    Action<int> _onTick = (second) => { };

    [Inject]
    public IServiceRequestFactory RequestFactory { private get; set; }

    public void Start()
    {
        // Restarting stops any running routine first, so only one counts at a time.
        if (_routine != null)
        {
            _routine.Stop();
        }

        _routine = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumeratorProvider(CountSeconds);
        _routine.Start((Action<PausableTaskException>)null, (Action)null);
    }

    public int GetCurrentSecond()
    {
        return _currentSecond;
    }

    public void Stop()
    {
        if (_routine != null)
        {
            _routine.Stop();
            _routine = null;
            _onTick(0);
        }
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Stop();
    }

    IEnumerator CountSeconds()
    {
        DateTime startTime = DateTime.UtcNow;

        while (true)
        {
            float elapsedSeconds = (float)(DateTime.UtcNow - startTime).TotalSeconds;
            int second = Mathf.FloorToInt(elapsedSeconds);

            // Handlers fire when the floored count changes (2.7 s gives 2), and on every frame
            // while the stored second is 0.
            if (second != _currentSecond || _currentSecond == 0)
            {
                _onTick(second);
                _currentSecond = second;
            }

            yield return null;
        }
    }

    public void AddTickHandler(Action<int> handler)
    {
        _onTick += handler;
    }

    public void RemoveTickHandler(Action<int> handler)
    {
        _onTick -= handler;
    }
}
