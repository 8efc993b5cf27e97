using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Svelto.Tasks
{
    /// <summary>
    /// Steps an enumerator for a runner, one tick a MoveNext. What the enumerator yields decides
    /// what the next ticks do: another enumerator runs to its end first (its first step in the same
    /// tick), a task is executed and waited for, an object with an isDone property is waited for,
    /// Break.It ends the whole chain as a stop does, anything else (null included) waits one tick.
    /// It can be paused, resumed and stopped, and reports how it ended.
    /// </summary>
    public class PausableTask : IEnumerator
    {
        public PausableTask(IEnumerator task, Action<PausableTaskException> onFail, Action onStop, ContinuationWrapper continuation)
        {
            _stack.Push(task);
            _onFail = onFail;
            _onStop = onStop;
            _continuation = continuation;
        }

        public object Current
        {
            get { return null; }
        }

        public bool paused { get; set; }

        public void Stop()
        {
            _stopped = true;
        }

        public bool MoveNext()
        {
            if (_stopped)
            {
                End();
                if (_onStop != null)
                    _onStop();

                return false;
            }

            if (paused)
                return true;

            try
            {
                while (_stack.Count > 0)
                {
                    IEnumerator top = _stack.Peek();
                    bool running = top.MoveNext();

                    // A task stopped by its own step (a stop of every task of its runner) ended there.
                    if (_stopped)
                        return false;

                    if (running == false)
                    {
                        _stack.Pop();
                        continue;
                    }

                    if (top.Current is Break)
                    {
                        End();
                        if (_onStop != null)
                            _onStop();

                        return false;
                    }

                    IEnumerator nested = AsEnumerator(top.Current);
                    if (nested == null)
                        return true;

                    _stack.Push(nested);
                }
            }
            catch (Exception e)
            {
                End();
                if (_onFail == null)
                    throw;

                _onFail(e as PausableTaskException ?? new PausableTaskException(e));

                return false;
            }

            End();

            return false;
        }

        public void Reset()
        {
        }

        void End()
        {
            _stack.Clear();
            if (_continuation != null)
                _continuation.Completed();
        }

        static IEnumerator AsEnumerator(object yielded)
        {
            if (yielded == null)
                return null;

            IEnumerator enumerator = yielded as IEnumerator;
            if (enumerator != null)
                return enumerator;

            IAbstractTask task = yielded as IAbstractTask;
            if (task != null)
                return new TaskWrapper(task);

            PropertyInfo isDone = yielded.GetType().GetProperty("isDone", typeof(bool));
            if (isDone != null)
                return WaitUntilDone(yielded, isDone);

            return null;
        }

        static IEnumerator WaitUntilDone(object yielded, PropertyInfo isDone)
        {
            while ((bool)isDone.GetValue(yielded, null) == false)
                yield return null;
        }

        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        readonly Action<PausableTaskException> _onFail;
        readonly Action _onStop;
        readonly ContinuationWrapper _continuation;
        volatile bool _stopped;
    }
}
