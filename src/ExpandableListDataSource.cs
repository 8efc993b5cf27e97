/*
 * Loads an array of server endpoints through a ClanInvitesRequest and exposes it as a list data
 * source with a single section. The callback form of WaitForService runs the request. On success,
 * SetSections keeps a copy of the array, empties the header list and runs the caller's action, and
 * only after that does RaiseChanged notify observers. The parameterless form wraps the same call
 * in a coroutine that yields until either callback fires. Until an answer arrives, GetCount and
 * GetData report nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Robocraft.GUI;
using Svelto.ServiceLayer;


internal sealed class ExpandableListDataSource : ObservableDataSource
{
    /// <summary>
    /// Null until the first successful answer; GetCount and GetData treat it as the loaded flag.
    /// </summary>
    private ServerEndpoint[] endpoints;

    private readonly ServiceContext serviceContext;

    /// <summary>
    /// Header entries served by GetData; emptied on every new answer.
    /// </summary>
    private readonly List<ExpandeableListHeaderData> headers = new List<ExpandeableListHeaderData>();

    public ExpandableListDataSource(ServiceContext serviceContext)
    {
        this.serviceContext = serviceContext;
    }

    /// <summary>
    /// Only section 0 has rows. Before load, or for any other section, the count is 0; after load
    /// it is the header count.
    /// </summary>
    public override int GetCount(int index)
    {
        if (index == 0)
        {
            if (this.endpoints == null)
            {
                return 0;
            }
            return this.headers.Count;
        }
        return 0;
    }

    /// <summary>
    /// Returns default(T) before load and for any T other than ExpandeableListHeaderData. Otherwise
    /// it returns the header at index, with j used only by ValidateIndex.
    /// </summary>
    public override T GetData<T>(int index, int j)
    {
        if (this.endpoints == null)
        {
            return default(T);
        }
        this.ValidateIndex(index, j);
        T result = default(T);
        if (typeof(T) == typeof(ExpandeableListHeaderData))
        {
            ExpandeableListHeaderData container = this.headers[index];
            try
            {
                // Convert.ChangeType hands back the value itself when it already has the target
                // type; a failed conversion lands in the catch, which logs and returns default(T).
                result = (T) Convert.ChangeType(container, typeof(T));
            }
            catch
            {
                Utility.Console.LogError(StringLookup.Lookup(1458718656));
                result = default(T);
            }
        }
        return result;
    }

    /// <summary>
    /// Failed receives the ServiceBehaviour unchanged. On success, the caller's action runs inside
    /// SetSections before observers hear of the change.
    /// </summary>
    public override void WaitForService(Action action, Action<ServiceBehaviour> Failed)
    {
        ClanInvitesRequest serviceRequest = ((IServiceRequestFactory) this.serviceContext).Create<ClanInvitesRequest>();
        ((IAnswerOnComplete<ServerEndpoint[]>) serviceRequest).SetAnswer(new ServiceAnswer<ServerEndpoint[]>(delegate(ServerEndpoint[] p)
        {
            this.SetSections(p, action);
            this.RaiseChanged();
        }, delegate(ServiceBehaviour b)
        {
            Failed(b);
        })).Execute();
    }

    [System.Diagnostics.DebuggerHidden]
    public override IEnumerator WaitForService()
    {
        ExpandableListDataSource.LoadSectionsEnumerator enumerator = new ExpandableListDataSource.LoadSectionsEnumerator();
        enumerator.owner = this;
        return enumerator;
    }

    private void SetSections(ServerEndpoint[] p, Action action)
    {
        // Cloning keeps later changes to the answer array from reaching this source.
        this.endpoints = (ServerEndpoint[]) p.Clone();
        this.ClearHeaders();
        action();
    }

    private void ClearHeaders()
    {
        this.headers.Clear();
    }

    private sealed class LoadSectionsEnumerator : IEnumerator, IDisposable, IEnumerator<object>
    {
        internal ExpandableListDataSource owner;

        internal object current;

        internal bool disposed;

        internal int state;

        private ExpandableListDataSource.LoadSectionsEnumerator.LoadSectionsCallbacks callbacks;

        [System.Diagnostics.DebuggerHidden]
        public LoadSectionsEnumerator()
        {
        }

        /// <summary>
        /// State 0 starts the request and state 1 re-checks the flag; any other state ends. If the
        /// answer arrives during the first call, it returns false without yielding. After Dispose
        /// the state stays -1, so the next call returns false.
        /// </summary>
        public bool MoveNext()
        {
            uint num = (uint) this.state;
            this.state = -1;
            switch (num)
            {
            case 0U:
                this.callbacks = new ExpandableListDataSource.LoadSectionsEnumerator.LoadSectionsCallbacks();
                this.callbacks.parent = this;
                this.callbacks.done = false;
                this.owner.WaitForService(new Action(this.callbacks.MarkDone), new Action<ServiceBehaviour>(this.callbacks.OnLoadFailed));
                break;
            case 1U:
                break;
            default:
                return false;
            }
            if (!this.callbacks.done)
            {
                this.current = null;
                if (!this.disposed)
                {
                    this.state = 1;
                }
                return true;
            }
            return false;
        }

        object IEnumerator<object>.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        object IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        [System.Diagnostics.DebuggerHidden]
        public void Dispose()
        {
            this.disposed = true;
            this.state = -1;
        }

        [System.Diagnostics.DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shared between the request's callbacks and the enumerator; done flips on either success
        /// or failure.
        /// </summary>
        private sealed class LoadSectionsCallbacks
        {
            internal bool done;

            internal ExpandableListDataSource.LoadSectionsEnumerator parent;

            internal void MarkDone()
            {
                this.done = true;
            }

            /// <summary>
            /// Logs a looked-up message with the owner's type name and still sets done, so the
            /// waiting coroutine finishes.
            /// </summary>
            internal void OnLoadFailed(ServiceBehaviour behaviour)
            {
                Utility.Console.Log(StringLookup.Lookup(1458706926) + this.parent.owner.GetType().Name);
                this.done = true;
            }
        }
    }
}
