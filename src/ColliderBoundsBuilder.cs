/*
 * Keeps pooled box colliders in step with a marked tree of nodes built over grid cubes.
 * `UpdateReverse` marks the path from each cube's zone up through its partners. `UpdateForward`
 * unmarks paths that no longer have marked children. Both then recompute weights and lengths
 * upward, and `updateIndex` stops each segment being recomputed twice in one pass. `Rebuild` walks
 * the marked tree from `root` and places a collider on every node that is short enough or a warp
 * path. Colliders not reached in that walk go back to the pool. `zonesById` is keyed by each
 * cube's grid-position hash.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class ColliderBoundsBuilder
{
    /// <summary>
    /// Loaded once for the class and shared by every collider `CreateCollider` makes.
    /// </summary>
    private static PhysicMaterial physicMaterial = Resources.Load(StringLookup.Lookup(1458821385)) as PhysicMaterial;
    private Dictionary<HitboxOwner, BoxCollider> collidersByOwner;
    private FasterList<HitboxBinding> activeColliders;
    /// <summary>
    /// Used as a set: only the keys matter, so each stopping segment is recalculated once per
    /// forward update.
    /// </summary>
    private Dictionary<RoadSegment, bool> dirtySegments;
    private Dictionary<int, ZoneBounds> zonesById;
    private HitboxOwner root;
    private ObjectPool<BoxCollider> colliderPool;
    private int colliderLayer;
    private Func<BoxCollider> createCollider;
    private Transform colliderParent;
    /// <summary>
    /// Stamped onto segments by `RecalculateChain` and incremented after each update, so a later
    /// pass never sees a stale match.
    /// </summary>
    private int updateIndex;

    public ColliderBoundsBuilder(HitboxOwner root, Dictionary<int, ZoneBounds> zones, BoxColliderPool pool)
    {
        this.zonesById = zones;
        this.root = root;
        this.colliderPool = pool;
        this.createCollider = CreateCollider;
        this.collidersByOwner = new Dictionary<HitboxOwner, BoxCollider>(zones.Count);
        this.activeColliders = new FasterList<HitboxBinding>(zones.Count);
        this.dirtySegments = new Dictionary<RoadSegment, bool>(zones.Count);
    }

    public HitboxOwner GetRoot()
    {
        return this.root;
    }

    public void UpdateForward(FasterList<CubeEntity> cubes)
    {
        this.dirtySegments.Clear();
        // The walk stops at the first segment that is unmarked or still has a marked child. That
        // segment is the lowest one whose totals may change, and it is queued for recalculation.
        for (int i = (cubes.Count - 1); i >= 0; i--)
        {
            int key = cubes[i].gridPosition.GetHashCode();
            ZoneBounds zone = null;
            if (this.zonesById.TryGetValue(key, out zone))
            {
                RoadSegment segment = zone.Owner();
                zone.SetRoot(false);
                for (; segment != null && segment.IsMarked() && !segment.GetStartNode().IsMarked() && !segment.GetEndNode().IsMarked(); segment = segment.GetPartner())
                {
                    segment.SetMarked(false);
                }

                if (segment != null)
                {
                    this.dirtySegments[segment] = true;
                }
            }
            else
            {
                // A cube with no zone is logged and skipped, so the rest of the batch is still
                // processed.
                Utility.Console.LogError(StringLookup.Lookup(1458821502));
            }
        }

        Dictionary<RoadSegment, bool>.KeyCollection.Enumerator enumerator = this.dirtySegments.Keys.GetEnumerator();
        while (enumerator.MoveNext())
        {
            RecalculateChain(enumerator.Current, this.updateIndex);
        }

        this.updateIndex++;
    }

    public void UpdateReverse(FasterList<CubeEntity> cubes)
    {
        for (int i = (cubes.Count - 1); i >= 0; i--)
        {
            int key = cubes[i].gridPosition.GetHashCode();
            ZoneBounds zone = null;
            if (this.zonesById.TryGetValue(key, out zone))
            {
                RoadSegment segment = zone.Owner();
                zone.SetRoot(true);
                // Marks the whole partner chain up to the top, so the tree root is reachable from
                // every added zone.
                do
                {
                    segment.SetMarked(true);
                    segment = segment.GetPartner();
                }
                while (segment != null);
            }
            else
            {
                Utility.Console.LogError(StringLookup.Lookup(1458821502));
            }
        }

        // The second loop runs after all marking, so weights are summed over the final marks.
        // Chains already stamped with this `updateIndex` by an earlier cube stop early.
        for (int i = (cubes.Count - 1); i >= 0; i--)
        {
            int key = cubes[i].gridPosition.GetHashCode();
            RecalculateChain(this.zonesById[key].Owner(), this.updateIndex);
        }

        this.updateIndex++;
    }

    public void Rebuild(int layer, float threshold, Transform parent)
    {
        this.colliderParent = parent;
        // Sets every active collider's `Root` to `LayerIndex19` as a "not reached" mark.
        // `EnsureCollider` moves each collider it keeps to `colliderLayer`, so anything still on
        // `LayerIndex19` afterwards was not kept. This relies on `layer` differing from
        // `LayerIndex19`.
        for (int i = (this.activeColliders.Count - 1); i >= 0; i--)
        {
            this.activeColliders[i].Root.layer = PhysicsLayers.LayerIndex19;
        }

        this.colliderLayer = layer;
        this.BuildColliders(this.root, threshold);
        // Iterating from the end keeps `UnorderedRemoveAt`, which fills the gap with the last
        // entry, from skipping a binding.
        for (int i = (this.activeColliders.Count - 1); i >= 0; i--)
        {
            HitboxBinding binding = this.activeColliders[i];
            if (binding.Root.layer == PhysicsLayers.LayerIndex19)
            {
                // Released colliders are detached, returned to the pool and dropped from both the
                // list and the owner map, keeping the two in step.
                binding.Root.transform.parent = null;
                this.colliderPool.Recycle(binding.Hitbox, 0);
                this.activeColliders.UnorderedRemoveAt(i);
                this.collidersByOwner.Remove(binding.Owner);
                binding.Owner = null;
            }
        }
    }

    internal FasterList<HitboxBinding> GetActiveColliders()
    {
        return this.activeColliders;
    }

    public static BoxCollider CreateCollider()
    {
        BoxCollider collider = new GameObject(StringLookup.Lookup(1458821476)).AddComponent<BoxCollider>();
        // New colliders start on the "not reached" layer until `SpawnCollider` assigns the active
        // layer.
        collider.gameObject.layer = PhysicsLayers.LayerIndex19;
        collider.material = physicMaterial;
        return collider;
    }

    private static void RecalculateChain(RoadSegment start, int index)
    {
        // The walk climbs partners while segments are marked, and stops at one already stamped
        // with this index. Overlapping chains from several cubes therefore share the work.
        for (RoadSegment segment = start; segment != null && segment.IsMarked() && segment.index != index; segment = segment.GetPartner())
        {
            // Only segments with a marked child are recomputed. Their weight becomes the sum of
            // their marked children's weights, so one marked child of weight 2 and another of
            // weight 3 give 5.
            if (segment.GetStartNode().IsMarked() || segment.GetEndNode().IsMarked())
            {
                segment.SetWeight(0f);
                if (segment.GetStartNode().IsMarked())
                {
                    segment.SetWeight(segment.GetWeight() + segment.GetStartNode().GetWeight());
                }

                if (segment.GetEndNode().IsMarked())
                {
                    segment.SetWeight(segment.GetWeight() + segment.GetEndNode().GetWeight());
                }

                if (segment.GetStartNode().IsReversed() || segment.GetEndNode().IsReversed())
                {
                    // A reversed child sets the length to the largest `float`, which compares
                    // above any finite threshold.
                    segment.SetLength(3.4028234663852886E+38);
                }
                else
                {
                    segment.SetLength(ComputeLength(segment));
                }
            }

            segment.index = index;
        }
    }

    private static double ComputeLength(RoadSegment segment)
    {
        CollisionArea area = segment.profile;
        float weight = segment.GetWeight();
        float capacity = segment._beginningProportionOfCircum;
        double span = segment._timeStamp;
        Bounds bounds = area.bounds;
        float diagonalSqr = (bounds.max - bounds.min).sqrMagnitude;
        float volume = (bounds.size.x * bounds.size.y) * bounds.size.z;
        // Remaining capacity is spread over the profile's box volume.
        double density = (capacity - weight) / volume;
        // Only a value above `Double.Epsilon` is passed through `RoadLink.ajeu`; zero or negative
        // values are used as they are.
        if (density > Double.Epsilon)
        {
            density = RoadLink.ajeu(density, 0.3333333333333333);
        }

        double spread = Math.Sqrt(span / diagonalSqr);
        // Combines the square root of span over the squared box diagonal, weighted by 10, with the
        // density term, weighted by 5.
        return spread * 10d + density * 5d;
    }

    /// <summary>
    /// Performs an iterative depth-first walk that needs no stack. `previous` records which child
    /// the walk just came up from, and `descending` is false after climbing. The walk ends when a
    /// partner is null or unmarked. For example, with threshold 2, a root of length 5 with two
    /// marked children of length 1 gets colliders on both children and none on itself, and the
    /// method returns 2.
    /// </summary>
    private int BuildColliders(HitboxOwner node, float threshold)
    {
        HitboxOwner previous = null;
        bool descending = true;
        int count = 0;
        while (node != null && node.IsMarked())
        {
            if (descending)
            {
                HitboxOwner first = node.GetStartNode();
                // A node is entered only when it is longer than the threshold and not a warp path.
                // A short node or a warp path is treated as a leaf even if it has marked children.
                if (first != null && first.IsMarked() && node.GetLength() > threshold && !node.IsWarpPath())
                {
                    node = node.GetStartNode();
                    continue;
                }
            }

            HitboxOwner second = node.GetEndNode();
            // Comparing with `previous` stops the walk from re-entering the end child it has just
            // climbed out of, which would otherwise loop.
            if (second != null && second.IsMarked() && node.GetEndNode() != previous && node.GetLength() > threshold && !node.IsWarpPath())
            {
                node = node.GetEndNode();
                descending = true;
            }
            else
            {
                if (node.GetLength() <= threshold || node.IsWarpPath())
                {
                    // The count includes nodes that `EnsureCollider` then skips for having zero
                    // volume.
                    count++;
                    this.EnsureCollider(node);
                }

                previous = node;
                node = node.GetPartner();
                descending = false;
            }
        }

        return count;
    }

    private void EnsureCollider(HitboxOwner owner)
    {
        Vector3 size = owner.GetArea().size;
        float volume = size.x * size.y * size.z;
        // Boxes with zero or negative volume get no collider.
        if (volume > 0f)
        {
            BoxCollider collider;
            if (!this.collidersByOwner.TryGetValue(owner, out collider))
            {
                collider = this.SpawnCollider(owner.GetArea());
                this.activeColliders.Add(new HitboxBinding(owner, collider));
                this.collidersByOwner[owner] = collider;
            }
            else
            {
                // An existing collider only has its layer restored, which marks it as kept for the
                // sweep in `Rebuild`.
                collider.gameObject.layer = this.colliderLayer;
            }
        }
    }

    private BoxCollider SpawnCollider(Bounds bounds)
    {
        BoxCollider collider = this.colliderPool.Use(0, this.createCollider);
        GameObject colliderObject = collider.gameObject;
        Transform colliderTransform = colliderObject.transform;
        // A collider is re-parented only when it comes from another parent. Its local rotation is
        // reset, so it lines up with `colliderParent`.
        if (this.colliderParent != colliderTransform.parent)
        {
            colliderTransform.parent = this.colliderParent;
            colliderTransform.localRotation = Quaternion.identity;
        }

        colliderObject.layer = this.colliderLayer;
        colliderTransform.localPosition = bounds.center;
        // The size is written only when it differs from the bounds.
        if (collider.size != bounds.size)
        {
            collider.size = bounds.size;
        }

        return collider;
    }
}
