/*
 * Orders a list of cubes for weapon targeting. For player targets it also picks the cube group
 * whose third range value is largest and above the player's spare CPU. DependencyResolver orders
 * the cubes and fills _groupRanges with triples of start index, count and that value. The chosen
 * group's cubes are left out of the output and its groups are relinked by a breadth-first walk,
 * while highlighted cubes come first in the output.
 */
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.DataStructures;
using Svelto.IoC;

internal sealed class WeaponTargetSelector : IInitialize
{
    private DependencyResolver _resolver;
    private FasterList<uint> _groupRanges = new FasterList<uint>();
    private FasterList<CubeEntity> _result = new FasterList<CubeEntity>();
    private Queue<CubeGroup> _queue = new Queue<CubeGroup>();
    private FasterList<CubeGroup> _visited = new FasterList<CubeGroup>();

    [Inject]
    internal WeaponTargetMap TargetLookup { private get; set; }

    [Inject]
    internal RatingTracker CpuBudgetSource { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        _resolver = new DependencyResolver();
    }

    /// <summary>
    /// The returned list may be _result, which is cleared and refilled on the next call, so callers
    /// must copy it before calling again.
    /// </summary>
    internal FasterList<CubeEntity> SelectTargets(TargetType targetType, int targetId, int playerId, FasterList<CubeEntity> cubes)
    {
        _groupRanges.FastClear();
        bool skipCpuCheck = false;
        // When the resolver sets skipCpuCheck, remainingCpu stays at zero and the highlighted
        // cubes and the relinking below are skipped.
        FasterList<CubeEntity> ordered = _resolver.ResolveOrder(cubes, _groupRanges, ref skipCpuCheck);
        if (targetType != TargetType.Player)
        {
            return ordered;
        }

        uint remainingCpu = 0u;
        IVoxelGrid grid = TargetLookup.Get(targetType, targetId);
        if (!skipCpuCheck)
        {
            remainingCpu = CpuBudgetSource.GetRating(playerId);
            SubtractCpu(ref remainingCpu, cubes, ordered);
        }

        // A group wins only when its value is strictly above the spare CPU and above any earlier
        // winner. With spare 10 and values 4, 15 and 12, the group at offset 3 wins. With spare 20
        // none wins, and ordered is returned as it is.
        uint largestCpu = remainingCpu;
        int largestIndex = -1;
        for (int i = 0; i < _groupRanges.Count; i += 3)
        {
            if (_groupRanges[i + 2] > largestCpu)
            {
                largestCpu = _groupRanges[i + 2];
                largestIndex = i;
            }
        }

        if (largestIndex != -1)
        {
            HashSet<CubeEntity> highlighted = grid.GetHighlightedObjects();
            _result.FastClear();
            if (!skipCpuCheck)
            {
                // Marking the group as removed means each group adds at most its first highlighted
                // cube.
                foreach (CubeEntity cube in highlighted)
                {
                    if (!cube.GetGroup().isRemoved)
                    {
                        _result.Add(cube);
                        cube.GetGroup().isRemoved = true;
                    }
                }
            }

            for (int i = 0; i < _groupRanges.Count; i += 3)
            {
                uint start = _groupRanges[i];
                uint end = start + _groupRanges[i + 1];
                if (i != largestIndex)
                {
                    for (uint j = start; j < end; j++)
                    {
                        _result.Add(ordered[(int)j]);
                    }
                }
                else
                {
                    // Clearing isRemoved on the chosen group's cube groups keeps the walk below
                    // from treating them as removed.
                    for (uint j = start; j < end; j++)
                    {
                        ordered[(int)j].GetGroup().isRemoved = false;
                    }
                    if (!skipCpuCheck)
                    {
                        LinkConnectedGroups(ordered[(int)_groupRanges[i]].GetGroup());
                    }
                }
            }
            return _result;
        }
        return ordered;
    }

    private void SubtractCpu(ref uint remainingCpu, FasterList<CubeEntity> cubes, FasterList<CubeEntity> ordered)
    {
        for (int i = 0; i < cubes.Count; i++)
        {
            // The rating still counts both lists' cubes, so this does not go below zero.
            remainingCpu = remainingCpu - cubes[i].GetCubeData().cpuRating;
        }
        for (int i = 0; i < ordered.Count; i++)
        {
            remainingCpu = remainingCpu - ordered[i].GetCubeData().cpuRating;
        }
    }

    /// <summary>
    /// Breadth-first walk from root over neighbours that are neither visited nor removed. Each
    /// neighbour's parent is set to the group it was reached from, and root gets no parent.
    /// </summary>
    private void LinkConnectedGroups(CubeGroup root)
    {
        root.setParentNode(null);
        root.isVisited = true;
        _queue.Enqueue(root);
        _visited.Add(root);
        while (_queue.Count > 0)
        {
            CubeGroup current = _queue.Dequeue();
            FasterList<CubeGroup> neighbours = current.neighbours();
            for (int i = neighbours.Count - 1; i >= 0; i--)
            {
                CubeGroup neighbour = neighbours[i];
                if (!neighbour.isVisited && !neighbour.isRemoved)
                {
                    neighbour.isVisited = true;
                    neighbour.setParentNode(current);
                    _queue.Enqueue(neighbour);
                    _visited.Add(neighbour);
                }
            }
        }
        // Resetting every visited flag leaves the groups ready for the next walk; the queue is
        // already empty at this point.
        for (int i = _visited.Count - 1; i >= 0; i--)
        {
            CubeGroup group = _visited[i];
            group.isVisited = false;
        }
        _visited.FastClear();
    }
}
