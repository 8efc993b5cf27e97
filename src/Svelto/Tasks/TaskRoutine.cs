/*
 * Holds either an enumerator or a factory for one, plus a runner. Start wraps the enumerator in a
 * PausableTask handed to the runner, and Pause, Resume and Stop act on that last started task. The
 * setters return this so calls can be chained before Start.
 */
using System;
using System.Collections;

namespace Svelto.Tasks
{
    public class TaskRoutine : ITaskRoutine
    {
        internal TaskRoutine(IRunner runner)
        {
            _runner = runner;
        }

        public ITaskRoutine SetEnumerator(IEnumerator taskGenerator)
        {
            _enumerator = taskGenerator;
            // Setting one source clears the other, so Start uses whichever was set last.
            _provider = null;

            return this;
        }

        public ITaskRoutine SetEnumeratorProvider(Func<IEnumerator> taskGenerator)
        {
            _provider = taskGenerator;
            _enumerator = null;

            return this;
        }

        public ITaskRoutine SetScheduler(IRunner runner)
        {
            _runner = runner;

            return this;
        }

        public IEnumerator Start(Action<PausableTaskException> onFail = null, Action onStop = null)
        {
            // Restarting stops the previous task first, so at most one task per routine is
            // running.
            Stop();

            // The provider is called on every Start and so yields a fresh enumerator each time,
            // while a fixed enumerator is reused in whatever state it was left.
            IEnumerator enumerator = _provider != null ? _provider() : _enumerator;
            if (enumerator == null)
                throw new InvalidOperationException("A task routine was started without an enumerator");

            ContinuationWrapper continuation = new ContinuationWrapper();
            _running = new PausableTask(enumerator, onFail, onStop, continuation);
            _runner.StartCoroutine(_running);

            // The caller gets the continuation, not the task, and can wait on it.
            return continuation;
        }

        public IEnumerator ThreadSafeStart(Action<PausableTaskException> onFail = null, Action onStop = null)
        {
            // Only concurrent ThreadSafeStart calls are serialised; Start, Pause, Resume and Stop
            // take no lock.
            lock (this)
                return Start(onFail, onStop);
        }

        public void Pause()
        {
            if (_running != null)
                _running.paused = true;
        }

        public void Resume()
        {
            if (_running != null)
                _running.paused = false;
        }

        public void Stop()
        {
            if (_running != null)
            {
                _running.Stop();
                // Cleared so that a later Pause or Resume does nothing.
                _running = null;
            }
        }

        IRunner _runner;
        IEnumerator _enumerator;
        Func<IEnumerator> _provider;
        PausableTask _running;
    }
}
