/*
 * Spreads up to maxAmount of health across cube groups in breadth-first order, starting from the
 * group of the first entity in the set and adding one segment for each group with missing health.
 * Groups are flagged through their ios field while queued, so none is visited twice, and the
 * visited list records every flagged group so the flags can be cleared at the end. When the
 * connected region runs out, the search restarts from the first entity whose group is still
 * unflagged. Calls share the queue and list, so they must not overlap.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

sealed class GraphSliceBuilder
{
    public void FillFlowSlices(int owner, int maxAmount, List<CubeSegment> slices, HashSet<CubeEntity> entities)
    {
        CubeEntity first;
        using (var enumerator = entities.GetEnumerator())
        {
            // An empty set adds no segments and leaves every flag untouched.
            if (!enumerator.MoveNext())
                return;

            first = enumerator.Current;
        }

        CubeGroup group = first.GetGroup();
        _queue.Clear();
        _visited.FastClear();
        group.ios = true;
        _queue.Enqueue(group);
        _visited.Add(group);

        int total = 0;
        while (_queue.Count > 0 && total < maxAmount)
        {
            CubeGroup current = _queue.Dequeue();
            // Missing health of the group, capped by the budget still left; for example max 100,
            // current 70 and 50 left gives 30, but only 20 left gives 20.
            int free = current.iow().GetMaxHealth() - current.iow().currentHealth;
            free = Mathf.Min(free, maxAmount - total);
            if (free > 0)
            {
                total += free;
                var segment = new CubeSegment();
                segment.value = free;
                segment.gridPosition = current.iow().gridPosition;
                segment.machineId = owner;
                slices.Add(segment);
            }

            FasterList<CubeGroup> neighbours = current.neighbours();
            for (int i = neighbours.Count - 1; i >= 0; i--)
            {
                CubeGroup neighbour = neighbours[i];
                // Full neighbours are not queued, so the search never passes through them to reach
                // groups beyond.
                bool isFull = neighbour.iow().GetMaxHealth() == neighbour.iow().currentHealth;
                if (!neighbour.ios && !isFull)
                {
                    neighbour.ios = true;
                    _queue.Enqueue(neighbour);
                    _visited.Add(neighbour);
                }
            }

            // Restarting from another entity's group reaches groups that are not connected through
            // damaged neighbours.
            if (_queue.Count == 0)
            {
                foreach (CubeEntity entity in entities)
                {
                    if (!entity.GetGroup().ios)
                    {
                        group = entity.GetGroup();
                        group.ios = true;
                        _queue.Enqueue(group);
                        _visited.Add(group);
                        break;
                    }
                }
            }
        }

        // Clears every flag, including those on groups still queued when the budget ran out, so
        // the next call starts with no group flagged.
        for (int i = _visited.Count - 1; i >= 0; i--)
        {
            _visited[i].ios = false;
        }
    }

    Queue<CubeGroup>      _queue   = new Queue<CubeGroup>();
    FasterList<CubeGroup> _visited = new FasterList<CubeGroup>();
}
