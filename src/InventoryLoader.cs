/*
 * Loads inventory data as a coroutine. RunLoad returns a two-step enumerator that the caller must
 * iterate. Step 0 creates an InventoryRequest through the injected factory, shows the loading
 * overlay and yields a TaskWaitSequence enumerator whose callbacks show and hide the same overlay.
 * Step 1 hides the overlay and ends. Both injected properties must be set before the first
 * MoveNext.
 */
using Svelto.ServiceLayer;
using System.Collections;
using System.Diagnostics;

internal sealed class InventoryLoader
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IServiceRequestFactory requestFactory;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LoadingScreenController loadingOverlay;

    [Svelto.IoC.Inject]
    public IServiceRequestFactory RequestFactory
    {
        private get
        {
            return requestFactory;
        }

        set
        {
            requestFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    internal LoadingScreenController LoadingOverlay
    {
        get
        {
            return loadingOverlay;
        }

        set
        {
            loadingOverlay = value;
        }
    }

    [DebuggerHidden]
    public IEnumerator RunLoad()
    {
        // The routine starts in state 0, and nothing runs until the first MoveNext.
        LoadRoutine routine = new LoadRoutine();

        routine.Owner = this;

        return routine;
    }

    sealed class LoadRoutine : IEnumerator, System.IDisposable, System.Collections.Generic.IEnumerator<object>
    {
        internal TaskService<CrateFilter> Task;

        internal InventoryLoader Owner;

        internal object CurrentValue;

        internal bool Disposed;

        internal int State;

        [DebuggerHidden]
        public LoadRoutine()
        {
        }

        public bool MoveNext()
        {
            // State is set to -1 before a step runs, and only a step that yields sets the next
            // one, so an exception inside a step leaves the routine ended.
            var state = (uint)State;

            State = -1;

            switch (state)
            {
                case 0:
                    Task = new TaskService<CrateFilter>(Owner.RequestFactory.Create<InventoryRequest>());

                    Owner.LoadingOverlay.Show(StringLookup.Lookup(1458709715), false);

                    CurrentValue = new TaskWaitSequence(Task, new System.Action(this.ShowLoading), new System.Action(this.HideLoading)).GetEnumerator();

                    // After Dispose, State stays -1, so the next MoveNext returns false without
                    // running step 1's hide call.
                    if (!Disposed)
                    {
                        State = 1;
                    }

                    break;
                case 1:
                    // Runs on the MoveNext after the yielded sequence. The hide pairs with the
                    // show made in step 0.
                    Owner.LoadingOverlay.Hide(StringLookup.Lookup(1458709715));

                    State = -1;

                    return false;
                default:
                    return false;
            }

            return true;
        }

        object System.Collections.Generic.IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return CurrentValue;
            }
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return CurrentValue;
            }
        }

        [DebuggerHidden]
        public void Dispose()
        {
            Disposed = true;
            State = -1;
        }

        /// <summary>
        /// The routine cannot restart, so a new load needs a new call to RunLoad.
        /// </summary>
        [DebuggerHidden]
        public void Reset()
        {
            throw new System.NotSupportedException();
        }

        internal void ShowLoading()
        {
            Owner.LoadingOverlay.Show(StringLookup.Lookup(1458709715), false);
        }

        internal void HideLoading()
        {
            Owner.LoadingOverlay.Hide(StringLookup.Lookup(1458709715));
        }
    }
}
