/*
 * Tracks how much of a robot's CPU budget is used and how much of it is taken by cosmetic cubes.
 * The cosmetic cost is capped by a cosmetic capacity that depends on premium status. LoadStats
 * fetches the capacity figures into stats, and WaitForStatsRoutine lets callers wait until they
 * exist. After framework initialization, voxel add and remove events from the grid update the
 * running totals. Premium time and expiry events recompute the cosmetic capacity. Every change
 * pushes two values to subscribers: total used minus the capped cosmetic part, and the capped
 * cosmetic part itself. Recomputed capacities also go to the dispatcher.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class CapacityTracker : BrawlService, Svelto.Context.IWaitForFrameworkInitialization, Svelto.Context.IWaitForFrameworkDestruction
{
    [System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
    private IVoxelGrid save;

    [System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
    private CubeCatalog catalog;

    [System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
    private PremiumTimer clock;

    [System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
    private Svelto.ServiceLayer.IServiceRequestFactory requestFactory;

    [System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
    private CapacityDispatcher dispatcher;

    [System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
    private LoadingScreenController notifier;

    [System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
    private System.Action<uint> remainingChanged = (uint a) =>
    {
    };

    [System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
    private System.Action<uint> cosmeticChanged = (uint a) =>
    {
    };

    /// <summary>
    /// Sum of the CPU ratings of every cube added through OnVoxelAdded, less those removed,
    /// cosmetic cubes included.
    /// </summary>
    private uint totalUsed;

    /// <summary>
    /// Upper limit on how much cosmetic cost is excluded from the total; set only by
    /// UpdateCosmeticCapacity from the loaded stats.
    /// </summary>
    private uint cosmeticCapacity;

    /// <summary>
    /// The smaller of cosmeticUsed and cosmeticCapacity, so it never exceeds the capacity; it is
    /// recomputed after every change to either value.
    /// </summary>
    private uint cappedCosmetic;

    /// <summary>
    /// Sum of CPU ratings of the cubes whose item type is Cosmetic.
    /// </summary>
    private uint cosmeticUsed;

    /// <summary>
    /// Capacity figures from the server; null until LoadStats completes successfully, and
    /// everything that reads it assumes it has been loaded.
    /// </summary>
    private CounterSet stats;
    [Svelto.IoC.InjectAttribute]
    public IVoxelGrid Save
    {
        private get
        {
            return save;
        }

        set
        {
            save = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    public CubeCatalog Catalog
    {
        private get
        {
            return catalog;
        }

        set
        {
            catalog = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    internal PremiumTimer Clock
    {
        private get
        {
            return clock;
        }

        set
        {
            clock = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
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

    [Svelto.IoC.InjectAttribute]
    internal CapacityDispatcher Dispatcher
    {
        private get
        {
            return dispatcher;
        }

        set
        {
            dispatcher = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    internal LoadingScreenController Notifier
    {
        private get
        {
            return notifier;
        }

        set
        {
            notifier = value;
        }
    }

    /// <summary>
    /// Adds the handler without a lock: it builds a combined delegate from the value it read and
    /// swaps it in only if the field still holds that value, otherwise it retries with the newer
    /// value, so a concurrent add or remove is not lost.
    /// </summary>
    private void AddRemainingHandler(System.Action<uint> a)
    {
        System.Action<uint> obj = remainingChanged;

        while (true)
        {
            System.Action<uint> obj2 = obj;
            System.Action<uint> value = (System.Action<uint>)System.Delegate.Combine(obj2, a);
            obj = System.Threading.Interlocked.CompareExchange(ref remainingChanged, value, obj2);
            if (object.ReferenceEquals(obj, obj2))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Same retry loop as AddRemainingHandler, but removes the handler; removing a handler that was
    /// never added leaves the delegate unchanged.
    /// </summary>
    private void RemoveRemainingHandler(System.Action<uint> a)
    {
        System.Action<uint> obj = remainingChanged;

        while (true)
        {
            System.Action<uint> obj2 = obj;
            System.Action<uint> value = (System.Action<uint>)System.Delegate.Remove(obj2, a);
            obj = System.Threading.Interlocked.CompareExchange(ref remainingChanged, value, obj2);
            if (object.ReferenceEquals(obj, obj2))
            {
                break;
            }
        }
    }

    private void AddCosmeticHandler(System.Action<uint> a)
    {
        System.Action<uint> obj = cosmeticChanged;

        while (true)
        {
            System.Action<uint> obj2 = obj;
            System.Action<uint> value = (System.Action<uint>)System.Delegate.Combine(obj2, a);
            obj = System.Threading.Interlocked.CompareExchange(ref cosmeticChanged, value, obj2);
            if (object.ReferenceEquals(obj, obj2))
            {
                break;
            }
        }
    }

    private void RemoveCosmeticHandler(System.Action<uint> a)
    {
        System.Action<uint> obj = cosmeticChanged;

        while (true)
        {
            System.Action<uint> obj2 = obj;
            System.Action<uint> value = (System.Action<uint>)System.Delegate.Remove(obj2, a);
            obj = System.Threading.Interlocked.CompareExchange(ref cosmeticChanged, value, obj2);
            if (object.ReferenceEquals(obj, obj2))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Subscribes to premium timer and voxel grid events. Until this runs, the totals stay at zero
    /// whatever the grid holds, because they are built up only from later add and remove events.
    /// </summary>
    public void OnFrameworkInitialized()
    {
        Clock.AddTimeChangedListener(OnTimeChanged);
        Clock.AddExpiredListener(OnPremiumExpired);
        Save.AddVoxelAddedListener(OnVoxelAdded);
        Save.AddVoxelRemovedListener(OnVoxelRemoved);
    }

    /// <summary>
    /// Mirrors OnFrameworkInitialized so the timer and grid no longer call into this tracker after
    /// the framework is torn down.
    /// </summary>
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Clock.RemoveTimeChangedListener(OnTimeChanged);
        Clock.RemoveExpiredListener(OnPremiumExpired);
        Save.RemoveVoxelAddedListener(OnVoxelAdded);
        Save.RemoveVoxelRemovedListener(OnVoxelRemoved);
    }

    public void AddRemainingChangedListener(System.Action<uint> a)
    {
        AddRemainingHandler(a);
    }

    public void RemoveRemainingChangedListener(System.Action<uint> a)
    {
        RemoveRemainingHandler(a);
    }

    public void AddCosmeticChangedListener(System.Action<uint> a)
    {
        AddCosmeticHandler(a);
    }

    public void RemoveCosmeticChangedListener(System.Action<uint> a)
    {
        RemoveCosmeticHandler(a);
    }

    /// <summary>
    /// Sends total minus capped cosmetic, the same value the change handlers send.
    /// </summary>
    public void NotifyChanged()
    {
        remainingChanged(totalUsed - cappedCosmetic);
        cosmeticChanged(cappedCosmetic);
    }

    /// <summary>
    /// Returns an iterator that a task runner must step through. Only after it finishes
    /// successfully is stats set and the cosmetic capacity derived from it.
    /// </summary>
    [System.Diagnostics.DebuggerHiddenAttribute]
    public System.Collections.IEnumerator LoadStats()
    {
        return new LoadStatsRoutine
        {
            owner = this,
        };
    }

    /// <summary>
    /// A null view is ignored. Otherwise the cube's CPU rating is added to the total, and also to
    /// the cosmetic sum for cosmetic cubes. Example: capacity 5, cosmetic used 4, total 20; adding
    /// a cosmetic cube rated 3 gives cosmetic 7, capped 5, total 23, and subscribers receive 18 and
    /// 5.
    /// </summary>
    private void OnVoxelAdded(Byte3 a, GridCellView b)
    {
        if (b != null)
        {
            CubeTypeID cubeType = b.GetTarget().GetCubeData().cubeType;

            uint cost = Catalog.GetCpuRating(cubeType);
            if (b.GetTarget().GetCubeData().itemType == ItemType.Cosmetic)
            {
                cosmeticUsed += cost;
            }

            totalUsed += cost;
            // Capping means cosmetic cost beyond the capacity counts against the remaining value
            // instead of being excluded from it.
            cappedCosmetic = ((cosmeticUsed <= cosmeticCapacity) ? cosmeticUsed : cosmeticCapacity);
            uint num = totalUsed - cappedCosmetic;
            remainingChanged(num);
            cosmeticChanged(cappedCosmetic);
        }
    }

    /// <summary>
    /// Reverses OnVoxelAdded using the same catalog rating. Example: capacity 5, cosmetic used 7,
    /// total 23; removing that cosmetic cube rated 3 gives cosmetic 4, capped 4, total 20, and
    /// subscribers receive 16 and 4.
    /// </summary>
    private void OnVoxelRemoved(Byte3 a, GridCellView b)
    {
        if (b != null)
        {
            CubeTypeID cubeType = b.GetTarget().GetCubeData().cubeType;

            uint cost = Catalog.GetCpuRating(cubeType);
            if (b.GetTarget().GetCubeData().itemType == ItemType.Cosmetic)
            {
                cosmeticUsed -= cost;
            }

            totalUsed -= cost;
            cappedCosmetic = ((cosmeticUsed <= cosmeticCapacity) ? cosmeticUsed : cosmeticCapacity);
            uint num = totalUsed - cappedCosmetic;
            remainingChanged(num);
            cosmeticChanged(cappedCosmetic);
        }
    }

    private void OnTimeChanged(System.TimeSpan a)
    {
        RecalculateCapacity();
    }

    private void OnPremiumExpired()
    {
        RecalculateCapacity();
    }

    /// <summary>
    /// Run on every premium time change and on expiry. The cap must be recomputed after the
    /// capacity changes, because a lower capacity can shrink the capped cosmetic amount even when
    /// no cube was added or removed.
    /// </summary>
    private void RecalculateCapacity()
    {
        UpdateCosmeticCapacity();
        cappedCosmetic = ((cosmeticUsed <= cosmeticCapacity) ? cosmeticUsed : cosmeticCapacity);
        uint obj = totalUsed - cappedCosmetic;
        remainingChanged(obj);
        cosmeticChanged(cappedCosmetic);
        // The new capacity is dispatched after the listeners have been notified.
        Dispatcher.Dispatch(ref cosmeticCapacity);
    }

    /// <summary>
    /// Picks the capacity figure by account state: FourthCount while premium, FifthCount otherwise,
    /// and ThirdCount overrides both when HasLifetime is true. It dereferences stats, so stats must
    /// already be loaded.
    /// </summary>
    private void UpdateCosmeticCapacity()
    {
        cosmeticCapacity = ((!Clock.IsPremium()) ? stats.FifthCount : stats.FourthCount);
        if (Clock.HasLifetime())
        {
            cosmeticCapacity = stats.ThirdCount;
        }
    }

    /// <summary>
    /// Returns an iterator that yields null on each step while stats is null and finishes once
    /// stats is set, so callers can hold off until LoadStats succeeds.
    /// </summary>
    [System.Diagnostics.DebuggerHiddenAttribute]
    public System.Collections.IEnumerator WaitForStatsRoutine()
    {
        return new WaitForStatsRoutine2
        {
            owner = this,
        };
    }

    [System.Runtime.CompilerServices.SpecialName]
    public uint BaseCapacity() => stats.FirstCount;

    [System.Runtime.CompilerServices.SpecialName]
    public uint BonusCapacity() => stats.SecondCount;

    /// <summary>
    /// Computed the same way as the value pushed to remaining-change subscribers, so a poll and the
    /// last notification agree.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public uint RemainingCapacity() => totalUsed - cappedCosmetic;

    [System.Runtime.CompilerServices.SpecialName]
    public uint TotalUsed() => totalUsed;

    [System.Runtime.CompilerServices.SpecialName]
    public uint CosmeticUsed() => cosmeticUsed;

    [System.Runtime.CompilerServices.SpecialName]
    public uint CosmeticCapacity() => cosmeticCapacity;

    [System.Runtime.CompilerServices.SpecialName]
    public uint CappedCosmetic() => cappedCosmetic;

    /// <summary>
    /// Iterator state machine for WaitForStatsRoutine. State 0 is the start, 1 means still waiting,
    /// and -1 means finished or disposed.
    /// </summary>
    [CompilerGenerated]
    private sealed class WaitForStatsRoutine2 : System.Collections.Generic.IEnumerator<object>, System.Collections.IEnumerator, IDisposable
    {
        internal CapacityTracker owner;

        internal object current;

        internal bool disposed;

        internal int state;

        object System.Collections.Generic.IEnumerator<object>.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return this.current;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return this.current;
            }
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public WaitForStatsRoutine2()
        {
        }

        /// <summary>
        /// State 0 and state 1 run the same check, so every step re-tests stats. If stats never
        /// loads, the iterator keeps returning true until it is disposed.
        /// </summary>
        public bool MoveNext()
        {
            uint currentState = (uint)this.state;
            this.state = -1;
            switch (currentState)
            {
                case 0u:
                case 1u:
                    if (this.owner.stats == null)
                    {
                        this.current = null;
                        // After Dispose the state stays -1, so the next MoveNext returns false and
                        // stops the wait.
                        if (!this.disposed)
                        {
                            this.state = 1;
                        }

                        return true;
                    }

                    this.state = -1;
                    break;
            }

            return false;
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public void Dispose()
        {
            this.disposed = true;
            this.state = -1;
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public void Reset()
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Iterator state machine for LoadStats: step 0 starts the request, and step 1 stores the
    /// result after the task has been waited on.
    /// </summary>
    [CompilerGenerated]
    private sealed class LoadStatsRoutine : System.Collections.Generic.IEnumerator<object>, System.Collections.IEnumerator, IDisposable
    {
        internal LoadStatsRequest loadRequest;

        internal TaskService<CounterSet> loadTask;

        internal CapacityTracker owner;

        internal object current;

        internal bool disposed;

        internal int state;

        object System.Collections.Generic.IEnumerator<object>.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return this.current;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return this.current;
            }
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public LoadStatsRoutine()
        {
        }

        public bool MoveNext()
        {
            uint currentState = (uint)this.state;
            this.state = -1;
            switch (currentState)
            {
                case 0u:
                {
                    Debug.Log(StringLookup.Lookup(1458705839));
                    this.loadRequest = this.owner.RequestFactory.Create<LoadStatsRequest>();
                    this.loadTask = new TaskService<CounterSet>(this.loadRequest);
                    // Hands the runner a nested enumerator that waits on the task and calls
                    // ShowLoading and HideLoading around the wait, so step 1 runs only after the
                    // task is done.
                    this.current = new TaskWaitSequence(this.loadTask, this.ShowLoading, this.HideLoading).GetEnumerator();
                    if (!this.disposed)
                    {
                        this.state = 1;
                    }

                    return true;
                }

                case 1u:
                    // On failure stats stays null and the cosmetic capacity is not updated, so
                    // WaitForStatsRoutine keeps waiting.
                    if (this.loadTask.succeeded)
                    {
                        this.owner.stats = this.loadTask.result;
                        this.owner.UpdateCosmeticCapacity();
                    }

                    this.state = -1;
                    break;
            }

            return false;
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public void Dispose()
        {
            this.disposed = true;
            this.state = -1;
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public void Reset()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// The same lookup key is used to show and to hide, and it pairs the two calls on the
        /// notifier.
        /// </summary>
        internal void ShowLoading()
        {
            this.owner.Notifier.Show(StringLookup.Lookup(1458705802), false);
        }

        internal void HideLoading()
        {
            this.owner.Notifier.Hide(StringLookup.Lookup(1458705802));
        }
    }
}
