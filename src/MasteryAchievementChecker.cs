/*
 * Checks once, as soon as dependencies are injected, whether a mastery achievement should be
 * granted. OnDependenciesInjected hands a two-step enumerator to TaskRunner.Instance. Step 0
 * creates an ItemLoadRequest and yields its TaskService. Step 1 scans the returned targets and
 * calls ReachedMastery10OnCRFBot on the achievement manager at most once. A failed request grants
 * nothing and is not retried.
 */
using Achievements;
using Svelto.IoC;
using Svelto.Tasks;
using Svelto.ServiceLayer;

internal sealed class MasteryAchievementChecker : IInitialize
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IAchievementManager achievementManager;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IServiceRequestFactory requestFactory;

    [Inject]
    private IAchievementManager AchievementManager
    {
        get
        {
            return achievementManager;
        }

        set
        {
            achievementManager = value;
        }
    }

    [Inject]
    private IServiceRequestFactory RequestFactory
    {
        get
        {
            return requestFactory;
        }
        set
        {
            requestFactory = value;
        }
    }

    void IInitialize.OnDependenciesInjected()
    {
        // Starts the routine through the shared task runner instead of running it inline. Both
        // injected properties are set by this point, and the routine depends on them.
        TaskRunner.Instance.Run(this.RunMasteryCheck);
    }

    [System.Diagnostics.DebuggerHidden]
    private System.Collections.IEnumerator RunMasteryCheck()
    {
        MasteryCheckRoutine routine = new MasteryCheckRoutine();

        routine.Owner = this;

        return routine;
    }

    private sealed class MasteryCheckRoutine : System.Collections.IEnumerator, System.IDisposable, System.Collections.Generic.IEnumerator<object>
    {
        internal ItemLoadRequest Request;

        internal TaskService<PendingRequestData> Task;

        internal MasteryAchievementChecker Owner;

        internal object CurrentValue;

        internal bool Disposed;

        internal int State;

        [System.Diagnostics.DebuggerHidden]
        public MasteryCheckRoutine()
        {
        }

        public bool MoveNext()
        {
            // State is cleared to -1 before a step runs, so an exception or a disposal leaves the
            // routine ended.
            var state = (uint)State;

            State = -1;

            switch (state)
            {
                case 0:
                    Request = Owner.RequestFactory.Create<ItemLoadRequest>();

                    Task = new TaskService<PendingRequestData>(Request);

                    // Yields the task so the runner can wait on the request before calling
                    // MoveNext again.
                    CurrentValue = Task;

                    if (!Disposed)
                    {
                        State = 1;
                    }

                    break;
                case 1:
                    // Only a successful task is inspected. A failure ends the routine without any
                    // call to the achievement manager.
                    if (Task.succeeded)
                    {
                        var fasterList = Task.result.targets;

                        for (int i = 0; i < fasterList.Count; i++)
                        {
                            var current = fasterList[i];

                            // A target qualifies when its Level is above zero and its Priority is
                            // exactly 10. For example, Level 3 with Priority 10 qualifies, while
                            // Level 0 with Priority 10 or Level 3 with Priority 9 does not.
                            if (current.Level > 0u && current.Priority == 10)
                            {
                                Owner.AchievementManager.ReachedMastery10OnCRFBot();

                                // Stops at the first match, so the achievement call is made once
                                // however many targets qualify.
                                break;
                            }
                        }
                    }

                    State = -1;

                    return false;
                default:
                    return false;
            }

            return true;
        }

        object System.Collections.Generic.IEnumerator<object>.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return CurrentValue;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return CurrentValue;
            }
        }

        [System.Diagnostics.DebuggerHidden]
        public void Dispose()
        {
            Disposed = true;

            State = -1;
        }

        [System.Diagnostics.DebuggerHidden]
        public void Reset()
        {
            // The routine cannot restart, and the check runs only once per instance.
            throw new System.NotSupportedException();
        }
    }
}
