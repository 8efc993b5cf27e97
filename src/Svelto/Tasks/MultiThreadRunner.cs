/*
 * Two lists share one lock. StartCoroutine appends to _started and pulses, and only the worker
 * thread moves _started into _tasks. The worker then copies _tasks into a private round list and
 * steps that copy outside the lock, so a slow MoveNext never blocks StartCoroutine. A task that
 * finishes or throws is taken out of _tasks under the lock right after its step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Svelto.Tasks
{
    /// <summary>
    /// Steps its tasks on a thread of its own, over and over; a relaxed runner sleeps a
    /// millisecond between rounds. The thread waits while there is nothing to run. A task that
    /// throws is dropped.
    /// </summary>
    public class MultiThreadRunner : IRunner
    {
        public MultiThreadRunner(string name, bool relaxed)
        {
            _relaxed = relaxed;
            _thread = new Thread(Run);
            _thread.Name = name;
            // As a background thread it does not keep the process alive, and the Run loop has no
            // exit of its own.
            _thread.IsBackground = true;
            _thread.Start();
        }

        public static void MemoryBarrier()
        {
            Thread.MemoryBarrier();
        }

        public void StartCoroutine(IEnumerator task)
        {
            lock (_lock)
            {
                _started.Add(task);
                // Wakes the worker if it is waiting for tasks.
                Monitor.Pulse(_lock);
            }
        }

        public void StopAllCoroutines()
        {
            lock (_lock)
            {
                foreach (IEnumerator task in _started)
                    Stop(task);
                foreach (IEnumerator task in _tasks)
                    Stop(task);
            }
        }

        static void Stop(IEnumerator task)
        {
            PausableTask pausable = task as PausableTask;
            if (pausable != null)
                pausable.Stop();
        }

        void Run()
        {
            List<IEnumerator> round = new List<IEnumerator>();

            while (true)
            {
                lock (_lock)
                {
                    _tasks.AddRange(_started);
                    _started.Clear();

                    while (_tasks.Count == 0)
                    {
                        // The 100 ms timeout means even a missed pulse delays a newly started task
                        // by at most that long.
                        Monitor.Wait(_lock, 100);
                        _tasks.AddRange(_started);
                        _started.Clear();
                    }

                    round.Clear();
                    // Stepping a copy lets StartCoroutine add tasks while this round runs; those
                    // tasks join the next round.
                    round.AddRange(_tasks);
                }

                foreach (IEnumerator task in round)
                {
                    bool running;
                    try
                    {
                        running = task.MoveNext();
                    }
                    catch (Exception)
                    {
                        // The exception is discarded with nothing reported, and the task is
                        // treated as finished.
                        running = false;
                    }

                    if (running == false)
                        lock (_lock)
                            _tasks.Remove(task);
                }

                if (_relaxed)
                    Thread.Sleep(1);
                else
                    Thread.Yield();
            }
        }

        readonly bool _relaxed;
        readonly Thread _thread;
        readonly object _lock = new object();
        readonly List<IEnumerator> _tasks = new List<IEnumerator>();
        readonly List<IEnumerator> _started = new List<IEnumerator>();
    }
}
