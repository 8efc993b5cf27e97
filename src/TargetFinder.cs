/// <summary>
/// Collects the cube entities of nearby targets that rays reach, grouped by target type and id.
/// FindTargets first fans rays around the already-hit cube of the current target. It then sweeps a
/// sphere around search.origin, records the nearest point of every other player, team base and
/// crystal, and fans rays at the nearest players and crystals that pass a line-of-sight check. All
/// working state is static and reset on each call, so the returned buckets and their lists are only
/// valid until the next call, and calls must not overlap.
/// </summary>
internal static class TargetFinder {
    /// <summary>
    /// The layers that count as targets. The overlap sweep uses this mask, and line-of-sight casts
    /// add it to their blocking mask.
    /// </summary>
    private static int _targetLayerMask = 1 << PhysicsLayers.LayerIndex06 | 1 << PhysicsLayers.LayerIndex04 | 1 << PhysicsLayers.LayerIndex20 | 1 << PhysicsLayers.LayerIndex22;
    private static RaycastBatch.RaycastBuffer _raycastBuffer = new RaycastBatch.RaycastBuffer();
    /// <summary>
    /// A single slot, so each batch raycast reports at most its first hit.
    /// </summary>
    private static TargetTrackingData[] _raycastResults = new TargetTrackingData[1];
    private static TargetFinder.ClosestTargets _closestTargets = new TargetFinder.ClosestTargets();
    private static TargetFinder.TargetBuckets _buckets = new TargetFinder.TargetBuckets();
    public static TargetFinder.TargetBuckets FindTargets(ref TargetFinder.SearchParams search, ref TargetFinder.SearchContext context, ref TargetTrackingData current) {
        _buckets.Reset();
        _closestTargets.Clear();
        // Only a direct target that is not locked, tracked or already hit gets the first ray fan.
        // The sweep below runs in every other case too.
        if (TargetTypeResolver.IsDirectTarget(current.TargetKind) && !current.IsLocked && !current.IsTracked && !current.HasHit) {
            IVoxelGrid grid = context.shapes.Get(current.TargetKind, current.TargetId);
            Byte3 hitCube = current.Result.rzo;
            // With zero range only the already-hit cube is added, and the sweep and probes are
            // skipped.
            if (search.range == 0f) {
                AddHit(current.TargetKind, current.TargetId, grid, hitCube);
                return _buckets;
            }
            UnityEngine.Rigidbody body = context.rigidbodies.Get(current.TargetKind, current.TargetId);
            UnityEngine.Vector3 hitPosition = TargetGridMath.GetWorldPosition(hitCube, body, current.TargetKind);
            // Rays start half the range back from the hit cube along the search direction. For
            // example, range 8 puts the origin 4 units before the cube.
            UnityEngine.Vector3 origin = hitPosition - search.direction * search.range * 0.5f;
            FireSpreadRays(ref search, ref context, ref current, ref origin);
        }
        SweepNearbyTargets(ref search, ref context, ref current);
        // Team bases are recorded as closest candidates, but only players and crystals are probed
        // with rays.
        ProbeClosestTargets(ref search, ref context, _closestTargets.playerClosest);
        ProbeClosestTargets(ref search, ref context, _closestTargets.crystalClosest);
        return _buckets;
    }
    private static void SweepNearbyTargets(ref TargetFinder.SearchParams search, ref TargetFinder.SearchContext context, ref TargetTrackingData current) {
        // A local copy, because OverlapSphere takes the centre by ref.
        UnityEngine.Vector3 center = search.origin;
        UnityEngine.Collider[] colliders;
        // Sphere of radius search.range around search.origin, limited to target layers; count
        // bounds how many colliders are valid.
        int count = SphereOverlapQuery.OverlapSphere(ref center, search.range, _targetLayerMask, out colliders);
        CollectCandidates(count, colliders, ref context, ref current, ref search);
    }
    private static void ProbeClosestTargets(ref TargetFinder.SearchParams search, ref TargetFinder.SearchContext context, System.Collections.Generic.Dictionary<int, TargetFinder.TargetHit> closest) {
        if (closest.Count > 0) {
            foreach (System.Collections.Generic.KeyValuePair<int, TargetFinder.TargetHit> entry in closest) {
                TargetFinder.TargetHit hit = entry.Value;
                TargetTrackingData target = new TargetTrackingData();
                target.TargetId = entry.Key;
                // The kind depends on which map was passed in: any map other than crystalClosest
                // is treated as players.
                target.TargetKind = closest == _closestTargets.crystalClosest ? Simulation.Hardware.Weapons.TargetType.EqualizerCrystal : Simulation.Hardware.Weapons.TargetType.Player;
                UnityEngine.Vector3 origin = search.origin;
                UnityEngine.Vector3 direction = hit.offset.normalized;
                // Overwrites search.direction for each target. Because search is passed by ref,
                // the caller's copy ends up holding the last probed direction.
                search.direction = direction;
                float halfRangeSqr = search.range * search.range * 0.25f;
                // Comparing squared values avoids a square root. Range 10 gives a threshold of 25,
                // meaning closer than 5 units. A target that close moves the origin to half the
                // range before it: an offset of (3,0,0) with range 10 puts the origin at
                // search.origin + (-2,0,0). Farther targets keep search.origin.
                if (hit.sqrDistance < halfRangeSqr) {
                    origin = origin + hit.offset - direction * search.range * 0.5f;
                }
                // A blocked target gets no rays; the red line only draws in the editor for
                // debugging.
                if (!HasLineOfSight(origin, search.direction, search.range)) {
                    UnityEngine.Debug.DrawLine(origin, search.direction * search.range * 0.5f, UnityEngine.Color.red, 3f);
                    continue;
                }
                FireSpreadRays(ref search, ref context, ref target, ref origin);
            }
        }
    }
    private static void CollectCandidates(int count, UnityEngine.Collider[] colliders, ref TargetFinder.SearchContext context, ref TargetTrackingData current, ref TargetFinder.SearchParams search) {
        Simulation.Hardware.Weapons.TargetType targetType;
        int targetId;
        UnityEngine.Vector3 origin = search.origin;
        for (int i = 0; i < count; i++) {
            UnityEngine.Collider collider = colliders[i];
            UnityEngine.Transform colliderTransform = collider.transform;
            // The collider's layer decides the target type, and types that are not direct targets
            // are skipped.
            targetType = TargetTypeResolver.GetTargetType(colliderTransform.gameObject.layer);
            if (TargetTypeResolver.IsDirectTarget(targetType)) {
                UnityEngine.GameObject root = TransformUtility.GetRoot(colliderTransform);
                // Ids come from the collider's root object, so several colliders on one target
                // share an id.
                targetId = context.idLookup.GetTargetId(targetType, root);
                // The current target is skipped because its cubes came from the first ray fan.
                if (current.TargetKind == targetType && current.TargetId == targetId) {
                    continue;
                }
                int registryId = context.indexA.GetTargetId(targetType, targetId);
                int group = context.indexB.GetTargetGroup(targetType, registryId);
                // Targets whose group from indexB equals context.stateIndex are skipped.
                if (group == context.stateIndex) {
                    continue;
                }
                // Offset to the collider's centre. For a BoxCollider, its local center is rotated
                // into world space and added.
                UnityEngine.Vector3 offset = colliderTransform.position - origin;
                if (collider is UnityEngine.BoxCollider) {
                    offset += colliderTransform.rotation * (collider as UnityEngine.BoxCollider).center;
                }
                TargetFinder.TargetHit hit = new TargetFinder.TargetHit();
                hit.offset = offset;
                hit.sqrDistance = offset.sqrMagnitude;
                // The target is first recorded by its collider centre. The first cube hit below
                // replaces it only if nearer, because Consider keeps the smaller squared distance.
                _closestTargets.Consider(targetType, targetId, ref hit);
                IVoxelGrid grid = context.shapes.Get(targetType, targetId);
                UnityEngine.Rigidbody body = context.rigidbodies.Get(targetType, targetId);
                // One ray from origin toward the collider centre, over the full range, tested
                // against this target's grid only.
                _raycastBuffer.Setup(origin, body, origin, offset.normalized, search.range, grid, targetType, default(Byte3?));
                int hitCount = RaycastBatch.Run(_raycastBuffer, _raycastResults);
                if (hitCount > 0) {
                    Byte3 hitCube = _raycastResults[0].Result.rzo;
                    UnityEngine.Vector3 hitPosition = TargetGridMath.GetWorldPosition(hitCube, context.rigidbodies.Get(targetType, targetId), targetType);
                    hit = new TargetFinder.TargetHit();
                    hit.offset = hitPosition - origin;
                    hit.sqrDistance = (hitPosition - origin).sqrMagnitude;
                    _closestTargets.Consider(targetType, targetId, ref hit);
                }
            }
        }
    }
    private static bool HasLineOfSight(UnityEngine.Vector3 origin, UnityEngine.Vector3 direction, float distance) {
        int blockingMask = 1 << PhysicsLayers.LayerIndex13 | 1 << PhysicsLayers.LayerIndex15;
        bool clear = true;
        UnityEngine.RaycastHit hit;
        // A hit on a target layer leaves the path clear. Only a hit on another layer blocks, with
        // the one exception below.
        if (UnityEngine.Physics.Raycast(origin, direction, out hit, distance, blockingMask | _targetLayerMask) && IsNotTargetLayer(hit.collider)) {
            // A collider tagged HitSweep.gnk is passed once. Its object moves to LayerIndex19
            // while a second ray runs from the hit point over the remaining distance, and then its
            // original layer is restored. A second non-target hit blocks even if it carries the
            // same tag.
            if (hit.collider.tag == HitSweep.gnk) {
                UnityEngine.GameObject passedObject = hit.collider.gameObject;
                int previousLayer = passedObject.layer;
                passedObject.layer = PhysicsLayers.LayerIndex19;
                // Remaining distance: range 10 with a hit 4 units away leaves 6.
                distance -= UnityEngine.Vector3.Distance(origin, hit.point);
                origin = hit.point;
                if (UnityEngine.Physics.Raycast(origin, direction, out hit, distance, blockingMask | _targetLayerMask) && IsNotTargetLayer(hit.collider)) {
                    clear = false;
                }
                passedObject.layer = previousLayer;
            } else {
                clear = false;
            }
        }
        return clear;
    }
    private static bool IsNotTargetLayer(UnityEngine.Collider collider) {
        // Tests the collider's layer bit against the target mask; layer L counts as a target when
        // bit L of the mask is set.
        return (1 << collider.gameObject.layer & _targetLayerMask) == 0;
    }
    private static void FireSpreadRays(ref TargetFinder.SearchParams search, ref TargetFinder.SearchContext context, ref TargetTrackingData target, ref UnityEngine.Vector3 origin) {
        int i;
        UnityEngine.Vector3 rayDirection;
        float jitter;
        IVoxelGrid grid = context.shapes.Get(target.TargetKind, target.TargetId);
        float sectorAngle;
        UnityEngine.Rigidbody body = context.rigidbodies.Get(target.TargetKind, target.TargetId);
        rayDirection = search.direction;
        // rayCount 4 gives sectors 90° apart. With rayCount 0 the float division gives infinity,
        // but the loop then fires only the centre ray, so it is never used.
        sectorAngle = 360f / search.rayCount;
        // The jitter is 30% of spreadAngle, and it applies in degrees to both the tilt and the
        // roll.
        jitter = search.spreadAngle * 0.3f;
        // i = -1 fires the unrotated centre ray, so rayCount + 1 rays go out in total.
        for (i = -1; i < search.rayCount; i++) {
            if (i >= 0) {
                // Example: spreadAngle 10 and rayCount 4 make ray 2 tilt between 7° and 13° and
                // roll between 177° and 183°.
                float tilt = UnityEngine.Random.Range(search.spreadAngle - jitter, search.spreadAngle + jitter);
                float roll = UnityEngine.Random.Range(i * sectorAngle - jitter, i * sectorAngle + jitter);
                // The tilt is a yaw about the world Y axis. The roll then spreads the tilted rays
                // around search.direction.
                UnityEngine.Quaternion tiltRotation = UnityEngine.Quaternion.Euler(0f, tilt, 0f);
                rayDirection = tiltRotation * search.direction;
                UnityEngine.Quaternion rollRotation = UnityEngine.Quaternion.AngleAxis(roll, search.direction);
                rayDirection = rollRotation * rayDirection;
            }
            _raycastBuffer.Setup(origin, body, origin, rayDirection, search.range, grid, target.TargetKind, default(Byte3?));
            UnityEngine.Debug.DrawLine(origin, origin + rayDirection * search.range * 0.5f, UnityEngine.Color.black, 3f);
            int hitCount = RaycastBatch.Run(_raycastBuffer, _raycastResults);
            // A cube reached by several rays is added once per ray, because Add2 does not check
            // for duplicates.
            if (hitCount > 0) {
                TargetTrackingData result = _raycastResults[0];
                AddHit(target.TargetKind, target.TargetId, grid, result.Result.rzo);
            }
        }
    }
    private static void AddHit(Simulation.Hardware.Weapons.TargetType targetType, int targetId, IVoxelGrid grid, Byte3 cube) {
        // Maps the cube coordinate to the entity that occupies that cell of the grid.
        CubeEntity entity = grid.GetCellView(cube).GetTarget();
        _buckets.Add2(targetType, targetId, entity);
    }
    /// <summary>
    /// Results for one call: lists of cube entities keyed by target id for players, team bases and
    /// crystals, with the lists drawn from a reusable pool.
    /// </summary>
    internal sealed class TargetBuckets {
        private int _poolIndex;
        public System.Collections.Generic.Dictionary<int, Svelto.DataStructures.FasterList<CubeEntity>> playerBuckets = new System.Collections.Generic.Dictionary<int, Svelto.DataStructures.FasterList<CubeEntity>>();
        public System.Collections.Generic.Dictionary<int, Svelto.DataStructures.FasterList<CubeEntity>> teamBaseBuckets = new System.Collections.Generic.Dictionary<int, Svelto.DataStructures.FasterList<CubeEntity>>();
        public System.Collections.Generic.Dictionary<int, Svelto.DataStructures.FasterList<CubeEntity>> crystalBuckets = new System.Collections.Generic.Dictionary<int, Svelto.DataStructures.FasterList<CubeEntity>>();
        /// <summary>
        /// Ten lists are preallocated. The pool grows when a call needs more and keeps the extra
        /// lists for later calls.
        /// </summary>
        private Svelto.DataStructures.FasterList<Svelto.DataStructures.FasterList<CubeEntity>> _listPool = new Svelto.DataStructures.FasterList<Svelto.DataStructures.FasterList<CubeEntity>>(10);
        public TargetBuckets() {
            for (int i = 0; i < 10; i++) {
                _listPool.Add(new Svelto.DataStructures.FasterList<CubeEntity>(10));
            }
        }
        public void Reset() {
            // Lists are not emptied here; each one is cleared when it is next rented.
            _poolIndex = 0;
            playerBuckets.Clear();
            teamBaseBuckets.Clear();
            crystalBuckets.Clear();
        }
        public void Add2(Simulation.Hardware.Weapons.TargetType targetType, int targetId, CubeEntity cube) {
            // Target types other than these three are dropped.
            if (targetType == Simulation.Hardware.Weapons.TargetType.TeamBase) {
                if (!teamBaseBuckets.ContainsKey(targetId)) {
                    teamBaseBuckets[targetId] = RentList();
                }
                teamBaseBuckets[targetId].Add(cube);
            } else if (targetType == Simulation.Hardware.Weapons.TargetType.Player) {
                if (!playerBuckets.ContainsKey(targetId)) {
                    playerBuckets[targetId] = RentList();
                }
                playerBuckets[targetId].Add(cube);
            } else if (targetType == Simulation.Hardware.Weapons.TargetType.EqualizerCrystal) {
                if (!crystalBuckets.ContainsKey(targetId)) {
                    crystalBuckets[targetId] = RentList();
                }
                crystalBuckets[targetId].Add(cube);
            }
        }
        private Svelto.DataStructures.FasterList<CubeEntity> RentList() {
            if (_poolIndex < _listPool.Count) {
                Svelto.DataStructures.FasterList<CubeEntity> pooled = _listPool[_poolIndex++];
                pooled.FastClear();
                return pooled;
            }
            // When the pool is used up, the index still advances so it stays equal to the pool
            // size once the new list is appended. Example: after 10 rentals, the eleventh creates
            // a new list and leaves _poolIndex at 11.
            _poolIndex++;
            Svelto.DataStructures.FasterList<CubeEntity> created = new Svelto.DataStructures.FasterList<CubeEntity>(10);
            _listPool.Add(created);
            return created;
        }
    }
    /// <summary>
    /// The nearest recorded offset for each target id, with one map each for players, team bases
    /// and crystals.
    /// </summary>
    internal sealed class ClosestTargets {
        public System.Collections.Generic.Dictionary<int, TargetFinder.TargetHit> playerClosest = new System.Collections.Generic.Dictionary<int, TargetFinder.TargetHit>();
        public System.Collections.Generic.Dictionary<int, TargetFinder.TargetHit> teamBaseClosest = new System.Collections.Generic.Dictionary<int, TargetFinder.TargetHit>();
        public System.Collections.Generic.Dictionary<int, TargetFinder.TargetHit> crystalClosest = new System.Collections.Generic.Dictionary<int, TargetFinder.TargetHit>();
        public void Clear() {
            playerClosest.Clear();
            teamBaseClosest.Clear();
            crystalClosest.Clear();
        }
        public void Consider(Simulation.Hardware.Weapons.TargetType targetType, int targetId, ref TargetFinder.TargetHit hit) {
            switch (targetType) {
            case Simulation.Hardware.Weapons.TargetType.Player:
                TargetFinder.TargetHit existingPlayer;
                // The comparison is strict, so on equal distances the earlier entry stays. Target
                // types other than these three are ignored.
                if (!playerClosest.TryGetValue(targetId, out existingPlayer) || existingPlayer.sqrDistance > hit.sqrDistance) {
                    playerClosest[targetId] = hit;
                }
                break;
            case Simulation.Hardware.Weapons.TargetType.TeamBase:
                TargetFinder.TargetHit existingBase;
                if (!teamBaseClosest.TryGetValue(targetId, out existingBase) || existingBase.sqrDistance > hit.sqrDistance) {
                    teamBaseClosest[targetId] = hit;
                }
                break;
            case Simulation.Hardware.Weapons.TargetType.EqualizerCrystal:
                TargetFinder.TargetHit existingCrystal;
                if (!crystalClosest.TryGetValue(targetId, out existingCrystal) || existingCrystal.sqrDistance > hit.sqrDistance) {
                    crystalClosest[targetId] = hit;
                }
                break;
            }
        }
    }
    /// <summary>
    /// spreadAngle is in degrees and rayCount is the number of rays around the centre ray. origin
    /// is the centre of the sphere sweep and direction the centre ray's direction. range is used by
    /// the sweep, the rays and the offsets.
    /// </summary>
    internal struct SearchParams {
        public float spreadAngle;
        public int rayCount;
        public UnityEngine.Vector3 origin;
        public UnityEngine.Vector3 direction;
        public float range;
    }
    /// <summary>
    /// Offset from the search origin and its squared length, used when comparing which point is
    /// nearest.
    /// </summary>
    internal struct TargetHit {
        public UnityEngine.Vector3 offset;
        public float sqrDistance;
    }
    /// <summary>
    /// Lookups that resolve colliders to ids, grids and bodies. Targets whose group equals
    /// stateIndex are excluded from the sweep.
    /// </summary>
    internal struct SearchContext {
        public AiTeamService idLookup;
        public RigidbodyRegistry rigidbodies;
        public WeaponTargetMap shapes;
        internal TargetRegistryService indexA;
        internal TargetLockTracker indexB;
        internal int stateIndex;
    }
}
