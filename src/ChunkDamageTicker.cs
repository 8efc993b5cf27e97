/*
 * Collects cube updates for each chunk GameObject and applies them once per late tick through that
 * object's ChunkMeshUpdater. The two queue methods append cubes to lists in a state found by the
 * object's instance ID and mark the state dirty. LateTick then pushes only dirty states to the
 * mesh textures and clears their dirty flag. States are created on first use, and nothing in this
 * class removes them.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class ChunkDamageTicker : ILateTickable
{
    /// <summary>
    /// Keyed by GameObject.GetInstanceID(), so each chunk object keeps one state and its lists are
    /// reused across frames.
    /// </summary>
    private readonly Dictionary<int, ChunkUpdateState> states = new Dictionary<int, ChunkUpdateState>();

    /// <summary>
    /// Enumerating the dictionary here is fine because ApplyUpdates only clears lists and adds no
    /// keys.
    /// </summary>
    public void LateTick(float dt)
    {
        using (Dictionary<int, ChunkUpdateState>.Enumerator enumerator = states.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                ChunkUpdateState value = enumerator.Current.Value;
                if (value.isDirty)
                {
                    ApplyUpdates(value);
                    value.isDirty = false;
                }
            }
        }
    }

    /// <summary>
    /// Hit candidates go to the destroys list and ignored hits go to the damages list.
    /// </summary>
    public void QueueChunkUpdate(TargetingContext dataToUpdate)
    {
        ChunkUpdateState state = GetState(dataToUpdate.body.gameObject);
        state.destroys.AddRange(dataToUpdate.hitCandidates);
        state.damages.AddRange(dataToUpdate.ignoredHits);
        state.isDirty = true;
    }

    /// <summary>
    /// The destroy argument is added to the hits list, which ApplyUpdates passes to both the damage
    /// and the destroy texture update.
    /// </summary>
    public void QueueUpdates(GameObject go, FasterList<CubeEntity> destroy
            , FasterList<CubeEntity> damage)
    {
        ChunkUpdateState state = GetState(go);
        state.hits.AddRange(destroy);
        state.damages.AddRange(damage);
        state.isDirty = true;
    }

    /// <summary>
    /// Creates the state lazily on first use, so the ChunkMeshUpdater lookup runs once per object
    /// and not on every queue.
    /// </summary>
    private ChunkUpdateState GetState(GameObject go)
    {
        ChunkUpdateState result;
        if (!states.TryGetValue(go.GetInstanceID(), out result))
        {
            var dataToUpdateCache = new ChunkUpdateState(go);
            states[go.GetInstanceID()] = dataToUpdateCache;
            result = dataToUpdateCache;
        }
        return result;
    }

    private void ApplyUpdates(ChunkUpdateState dataToUpdateCache)
    {
        var foregroundPixelsToDestroy = dataToUpdateCache.destroys;
        var foregroundPixelsToDestroyEvenOverBackground = dataToUpdateCache.damages;
        var backgroundPixelsToDestroy = dataToUpdateCache.hits;
        var chunkMeshUpdater = dataToUpdateCache.meshUpdater;

        // The damage texture is updated when damages or hits has entries; with 3 hits and nothing
        // else, both texture updates run.
        if(foregroundPixelsToDestroyEvenOverBackground.Count > 0
                || backgroundPixelsToDestroy.Count > 0)
        {
            if (chunkMeshUpdater != null)
            {
                chunkMeshUpdater.UpdateDamageTexture(foregroundPixelsToDestroyEvenOverBackground, backgroundPixelsToDestroy);
            }
        }

        // With only destroys filled, this is the only texture update that runs.
        if(foregroundPixelsToDestroy.Count > 0
                || backgroundPixelsToDestroy.Count > 0)
        {
            if (chunkMeshUpdater != null)
            {
                chunkMeshUpdater.UpdateDestroyTexture(foregroundPixelsToDestroy, backgroundPixelsToDestroy);
            }
        }

        // The lists are cleared even when meshUpdater is null, so queued cubes are dropped, not
        // kept for a later tick.
        foregroundPixelsToDestroy.FastClear();
        backgroundPixelsToDestroy.FastClear();
        foregroundPixelsToDestroyEvenOverBackground.FastClear();
    }

    private sealed class ChunkUpdateState
    {
        public bool isDirty;
        public ChunkMeshUpdater meshUpdater;
        public FasterList<CubeEntity> destroys;
        public FasterList<CubeEntity> hits;
        public FasterList<CubeEntity> damages;

        public ChunkUpdateState(GameObject go)
        {
            destroys = new FasterList<CubeEntity>();
            damages = new FasterList<CubeEntity>();
            hits = new FasterList<CubeEntity>();
            // Can be null if the object has no ChunkMeshUpdater, and ApplyUpdates checks for that.
            meshUpdater = go.GetComponent<ChunkMeshUpdater>();
            isDirty = false;
        }
    }
}
