/*
 * Keeps the set of selected cubes that fall outside a CPU budget and marks them invalid through
 * CubeColorManager. After injection it listens for remaining-count changes, stored as limit, and
 * for blocker updates. A blocker update restores every marked cube and rebuilds the set only while
 * limit exceeds BonusCapacity. The rebuild walks neighbouring cubes breadth-first from one
 * starting cube, admits cubes while their summed CPU rating fits BonusCapacity, and marks the
 * rest. StartupFlow reads the set through HasHiddenCubes and GetCubeSnapshot and empties it with
 * ClearHiddenCubes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

internal sealed class VisibleCubeTracker : IInitialize
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BrawlService cubeCatalog;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IVoxelGrid sceneCubes;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CubeCatalog cubeCost;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CubeColorManager cubeRenderer;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CubeRegistry2 clanEvents;
    /// <summary>
    /// Last value from the remaining-changed listener; OnBlockersUpdated compares it with
    /// BonusCapacity.
    /// </summary>
    private uint limit;

    /// <summary>
    /// Cubes this tracker has marked invalid on the renderer.
    /// </summary>
    private System.Collections.Generic.HashSet<CubeEntity> hiddenCubes = new System.Collections.Generic.HashSet<CubeEntity>();
    /// <summary>
    /// Reused buffer behind GetCubeSnapshot, so each returned view changes when the next snapshot
    /// is taken.
    /// </summary>
    private System.Collections.Generic.List<CubeEntity> snapshot = new System.Collections.Generic.List<CubeEntity>();

    public VisibleCubeTracker()
    {
    }

    [Inject]
    public BrawlService CubeCatalog
    {
        private get
        {
            return this.cubeCatalog;
        }
        set
        {
            this.cubeCatalog = value;
        }
    }

    [Inject]
    public IVoxelGrid SceneCubes
    {
        private get
        {
            return this.sceneCubes;
        }
        set
        {
            this.sceneCubes = value;
        }
    }

    [Inject]
    internal CubeCatalog CubeCost
    {
        private get
        {
            return this.cubeCost;
        }
        set
        {
            this.cubeCost = value;
        }
    }

    [Inject]
    public CubeColorManager CubeRenderer
    {
        private get
        {
            return this.cubeRenderer;
        }
        set
        {
            this.cubeRenderer = value;
        }
    }

    [Inject]
    public CubeRegistry2 ClanEvents
    {
        private get
        {
            return this.clanEvents;
        }
        set
        {
            this.clanEvents = value;
        }
    }

    public void OnDependenciesInjected()
    {
        this.CubeCatalog.AddRemainingChangedListener(new Action<uint>(this.OnLimitChanged));
        this.ClanEvents.AddBlockerUpdateListener(new Action<FasterList<CubeEntity>>(this.OnBlockersUpdated));
    }

    internal void ReleaseCube(CubeEntity cubeInfo)
    {
        // An empty set skips all work. A cube found in the set is only removed, with no renderer
        // change, while a cube not in the set triggers a full rebuild.
        if (this.hiddenCubes.Count > 0 && !this.hiddenCubes.Remove(cubeInfo))
        {
            this.RebuildHiddenCubes();
        }
    }

    private void OnLimitChanged(uint value)
    {
        this.limit = value;
    }

    private void OnBlockersUpdated(FasterList<CubeEntity> selections)
    {
        // Every marked cube that still has a game object is made valid again before the set is
        // emptied, so the rebuild starts with no marked cubes.
        foreach (CubeEntity current in this.hiddenCubes)
        {
            GameObject gameObject = this.SceneCubes.GetCubeObject(current.instanceId);
            if (gameObject != null)
            {
                this.CubeRenderer.SetCubeValidity(gameObject, true);
            }
        }
        this.ClearHiddenCubes();
        if (this.limit > this.CubeCatalog.BonusCapacity())
        {
            this.RebuildHiddenCubes();
        }
    }

    public bool HasHiddenCubes()
    {
        return this.hiddenCubes.Count > 0;
    }

    public ReadOnlyCollection<CubeEntity> GetCubeSnapshot()
    {
        this.snapshot.Clear();
        this.snapshot.AddRange(this.hiddenCubes);
        return this.snapshot.AsReadOnly();
    }

    /// <summary>
    /// Only empties the set; renderer validity is left as it was.
    /// </summary>
    public void ClearHiddenCubes()
    {
        this.hiddenCubes.Clear();
    }

    private void RebuildHiddenCubes()
    {
        System.Collections.Generic.Queue<CubeEntity> list = new System.Collections.Generic.Queue<CubeEntity>();
        HashSet<CubeEntity> reachable = new HashSet<CubeEntity>();
        uint num = 0u;
        CubeEntity item = this.FirstCube();
        if (item == null)
        {
            return;
        }
        num = 0u;
        list.Enqueue(item);
        // The uint subtraction ends the walk once the budget is exactly used. Example with
        // capacity 10: a start cube rated 4 is admitted (total 4) and a neighbour rated 5 brings
        // the total to 9. A neighbour rated 3 would make 12, so it is skipped with its neighbours
        // unvisited, and the walk goes on while 1 remains.
        while (list.Count > 0 && this.CubeCatalog.BonusCapacity() - num > 0u)
        {
            CubeEntity cubeInfo = list.Dequeue();
            CubeTypeID cubeType = cubeInfo.GetCubeData().cubeType;
            uint cubesSemanticUsage = this.CubeCost.GetCpuRating(cubeType);
            if (num + cubesSemanticUsage <= this.CubeCatalog.BonusCapacity())
            {
                reachable.Add(cubeInfo);
                num += cubesSemanticUsage;
                CubeGroup connectionInfo = cubeInfo.GetGroup();
                FasterList<CubeGroup> connections = connectionInfo.neighbours();
                for (int i = 0; i < connections.Count; i++)
                {
                    CubeEntity cubeInfo2 = connections[i].iow();
                    // A skipped cube is in neither collection, so another neighbour can enqueue it
                    // again; since the running total never shrinks, it is skipped again.
                    if (!reachable.Contains(cubeInfo2) && !list.Contains(cubeInfo2))
                    {
                        list.Enqueue(cubeInfo2);
                    }
                }
            }
        }
        // Only selected cubes with a game object are reconciled: unreachable ones are marked and
        // added, reachable ones already marked are restored and removed, and the rest keep their
        // state.
        HashSet<CubeEntity> allCubes = this.SceneCubes.GetSelectedObjects();
        foreach (CubeEntity current in allCubes)
        {
            GameObject gameObject = this.SceneCubes.GetCubeObject(current.instanceId);
            if (gameObject != null)
            {
                bool flag = !reachable.Contains(current);
                bool flag2 = this.hiddenCubes.Contains(current);
                if (flag && !flag2)
                {
                    this.hiddenCubes.Add(current);
                    this.CubeRenderer.SetCubeValidity(gameObject, false);
                }
                else
                {
                    if (!flag && flag2)
                    {
                        this.hiddenCubes.Remove(current);
                        this.CubeRenderer.SetCubeValidity(gameObject, true);
                    }
                }
            }
        }
    }

    private CubeEntity FirstCube()
    {
        // HashSet enumeration order is not defined, so the walk starts from an arbitrary selected
        // cube; an empty selection returns null and the rebuild does nothing.
        HashSet<CubeEntity> allCubes = this.SceneCubes.GetSelectedObjects();
        using (HashSet<CubeEntity>.Enumerator enumerator = allCubes.GetEnumerator())
        {
            if (enumerator.MoveNext())
            {
                return enumerator.Current;
            }
        }
        return null;
    }
}
