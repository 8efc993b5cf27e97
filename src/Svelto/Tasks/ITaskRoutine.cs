using System;
using System.Collections;

namespace Svelto.Tasks
{
    /// <summary>
    /// A reusable task: it is given an enumerator (or a way to make a new one at each start) and a
    /// scheduler, then started, paused, resumed and stopped. Starting it again stops the run
    /// before.
    /// </summary>
    public interface ITaskRoutine
    {
        ITaskRoutine SetEnumerator(IEnumerator taskGenerator);
        ITaskRoutine SetEnumeratorProvider(Func<IEnumerator> taskGenerator);
        ITaskRoutine SetScheduler(IRunner runner);

        IEnumerator Start(Action<PausableTaskException> onFail = null, Action onStop = null);
        IEnumerator ThreadSafeStart(Action<PausableTaskException> onFail = null, Action onStop = null);

        void Pause();
        void Resume();
        void Stop();
    }
}
