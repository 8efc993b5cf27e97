/*
 * Fades each player entity's weapon visuals in and out in two halves per direction by driving one
 * shader float through a shared MaterialPropertyBlock. When an entity loads, its mesh renderers'
 * shared materials are recorded along with per-entity clones. Show ramps the originals, lets a
 * callback alter the clones, swaps them in and ramps again; Hide runs these steps backwards and
 * restores the originals. The state and remaining time for each entity are kept by entity id, so
 * reversing a fade midway resumes at the same progress. Each fade runs as a TaskRunner coroutine
 * that checks the state every frame and stops once another call changes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Simulation;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;
using Xft;

internal sealed class WeaponFadeController : IInitialize, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Each direction has two halves, split at the material swap. ShowSecondHalf is also the
    /// resting state once an entity is fully shown, because ShowRoutine never leaves it; only a
    /// completed hide returns to Idle.
    /// </summary>
    private enum FadeState
    {
        ShowFirstHalf,
        ShowSecondHalf,
        HideFirstHalf,
        HideSecondHalf,
        Idle
    }

    private PlayerEventHub _dispatcher;
    private HitRegistrar _entityIndex;
    private TargetRegistryService _targetResolver;
    private AiTeamService _viewProvider;
    private TargetIdIndex _statusChecker;

    /// <summary>
    /// Keyed by entity id: the renderers' shared materials as loaded, and per-renderer copies that
    /// Show hands to its callback before swapping them in.
    /// </summary>
    private Dictionary<int, Dictionary<Renderer, Material[]>> _originalMaterials = new Dictionary<int, Dictionary<Renderer, Material[]>>();
    private Dictionary<int, Dictionary<Renderer, Material[]>> _clonedMaterials = new Dictionary<int, Dictionary<Renderer, Material[]>>();
    private Dictionary<int, ParticleSystemRenderer[]> _particleRenderers = new Dictionary<int, ParticleSystemRenderer[]>();
    private Dictionary<int, List<TrailRenderer>> _trailRenderers = new Dictionary<int, List<TrailRenderer>>();
    private Dictionary<int, XWeaponTrail[]> _weaponTrails = new Dictionary<int, XWeaponTrail[]>();
    private Dictionary<int, FadeState> _states = new Dictionary<int, FadeState>();
    /// <summary>
    /// Time left in the current half. The routines write it every frame, and Show and Hide read it
    /// to start the opposite fade at the matching progress.
    /// </summary>
    private Dictionary<int, float> _remainingTimes = new Dictionary<int, float>();
    private Dictionary<int, UILabel[]> _labels = new Dictionary<int, UILabel[]>();
    private Dictionary<int, HeadLightSwitch[]> _headLights = new Dictionary<int, HeadLightSwitch[]>();
    /// <summary>
    /// One block is reused for every write. Each use first loads that renderer's current block, so
    /// other per-renderer overrides are kept and only the one float changes.
    /// </summary>
    private MaterialPropertyBlock _propertyBlock = new MaterialPropertyBlock();

    [Inject]
    internal PlayerEventHub Dispatcher
    {
        private get { return _dispatcher; }
        set { _dispatcher = value; }
    }

    [Inject]
    internal HitRegistrar EntityIndex
    {
        private get { return _entityIndex; }
        set { _entityIndex = value; }
    }

    [Inject]
    internal TargetRegistryService TargetResolver
    {
        private get { return _targetResolver; }
        set { _targetResolver = value; }
    }

    [Inject]
    internal AiTeamService ViewProvider
    {
        private get { return _viewProvider; }
        set { _viewProvider = value; }
    }

    [Inject]
    internal TargetIdIndex StatusChecker
    {
        private get { return _statusChecker; }
        set { _statusChecker = value; }
    }

    /// <summary>
    /// Subscribes the load, removal and registration handlers. OnFrameworkDestroyed removes them
    /// with new delegates to the same methods, which compare equal.
    /// </summary>
    void IInitialize.OnDependenciesInjected()
    {
        Dispatcher.AddRefreshed(new Action<LoadRequest>(OnEntityLoaded));
        Dispatcher.AddItemSelected(new Action<ChannelInfo>(OnEntityRemoved));
        EntityIndex.AddTargetRegistered(new Action<int>(OnTargetRegistered));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Dispatcher.RemoveRefreshed(new Action<LoadRequest>(OnEntityLoaded));
        Dispatcher.RemoveItemSelected(new Action<ChannelInfo>(OnEntityRemoved));
        EntityIndex.RemoveTargetRegistered(new Action<int>(OnTargetRegistered));
    }

    /// <summary>
    /// Drops this entity's material caches and the renderer arrays gathered by Show, so a later
    /// load of the same id can Add its material maps again.
    /// </summary>
    private void OnEntityRemoved(ChannelInfo channel)
    {
        int entityId = TargetResolver.GetTargetId(TargetType.Player, channel.Index);
        _originalMaterials.Remove(entityId);
        _clonedMaterials.Remove(entityId);
        _particleRenderers.Remove(entityId);
        _trailRenderers.Remove(entityId);
        _weaponTrails.Remove(entityId);
    }

    private void OnTargetRegistered(int targetId)
    {
        int entityId = TargetResolver.GetTargetId(TargetType.Player, targetId);
        ResetEntity(entityId);
    }

    /// <summary>
    /// Returns an entity to the unfaded look at once. The entity must have been loaded, or the
    /// state lookup throws KeyNotFoundException. A state other than Idle is only reached through
    /// Show, which has already filled the particle and trail entries read below.
    /// </summary>
    private void ResetEntity(int entityId)
    {
        FadeState state = _states[entityId];
        if (state != FadeState.Idle && _originalMaterials.ContainsKey(entityId))
        {
            ParticleSystemRenderer[] particleRenderers = _particleRenderers[entityId];
            if (particleRenderers != null)
            {
                for (int i = 0; i < particleRenderers.Length; i++)
                {
                    particleRenderers[i].enabled = true;
                }
            }
            XWeaponTrail[] weaponTrails = _weaponTrails[entityId];
            List<TrailRenderer> trailRenderers = _trailRenderers[entityId];
            UILabel[] labels = _labels[entityId];
            HeadLightSwitch[] headLights = _headLights[entityId];
            if (trailRenderers != null)
            {
                for (int i = 0; i < trailRenderers.Count; i++)
                {
                    trailRenderers[i].enabled = true;
                }
            }
            if (labels != null)
            {
                for (int i = 0; i < labels.Length; i++)
                {
                    labels[i].enabled = true;
                }
            }
            if (headLights != null)
            {
                for (int i = 0; i < headLights.Length; i++)
                {
                    headLights[i].enabled = true;
                }
            }
            if (weaponTrails != null)
            {
                for (int i = 0; i < weaponTrails.Length; i++)
                {
                    weaponTrails[i].enabled = true;
                }
            }
            // Only in these two states do the renderers hold the clones, so only then are the
            // originals put back and the fade float reset to 0.
            if (state == FadeState.ShowSecondHalf || state == FadeState.HideFirstHalf)
            {
                foreach (KeyValuePair<Renderer, Material[]> entry in _originalMaterials[entityId])
                {
                    Renderer renderer = entry.Key;
                    renderer.sharedMaterials = entry.Value;
                    renderer.GetPropertyBlock(_propertyBlock);
                    _propertyBlock.SetFloat(StringLookup.Lookup(1458817745), 0f);
                    renderer.SetPropertyBlock(_propertyBlock);
                }
            }
        }
        _states[entityId] = FadeState.Idle;
        _remainingTimes[entityId] = 0f;
    }

    /// <summary>
    /// Caches one entity's fade data. The material maps use Dictionary.Add, so loading an id that
    /// is still cached throws ArgumentException. Renderers other than MeshRenderer and
    /// SkinnedMeshRenderer get no entries and are never faded.
    /// </summary>
    private void OnEntityLoaded(LoadRequest request)
    {
        int entityId = request.Descriptor.ShotIndex;
        FasterList<Renderer> renderers = request.Descriptor.Meshes;
        Dictionary<Renderer, Material[]> originals = new Dictionary<Renderer, Material[]>();
        Dictionary<Renderer, Material[]> clones = new Dictionary<Renderer, Material[]>();
        _originalMaterials.Add(entityId, originals);
        _clonedMaterials.Add(entityId, clones);
        for (int i = 0; i < renderers.Count; i++)
        {
            Renderer renderer = renderers[i];
            if (renderer is MeshRenderer || renderer is SkinnedMeshRenderer)
            {
                Material[] materials = renderers[i].sharedMaterials;
                Material[] clonedMaterials = new Material[materials.Length];
                for (int j = 0; j < materials.Length; j++)
                {
                    // Each clone is a new Material copied from the shared one, so changes the
                    // callback makes in Show never touch the shared original.
                    Material clone = new Material(materials[j]);
                    clonedMaterials[j] = clone;
                }
                originals[renderer] = materials;
                clones[renderer] = clonedMaterials;
            }
        }
        GameObject root = request.Descriptor.Root;
        // Passing true also collects components on inactive children.
        _weaponTrails[entityId] = root.GetComponentsInChildren<XWeaponTrail>(true);
        _labels[entityId] = root.GetComponentsInChildren<UILabel>(true);
        _headLights[entityId] = root.GetComponentsInChildren<HeadLightSwitch>(true);
        _states[entityId] = FadeState.Idle;
        _remainingTimes[entityId] = 0f;
    }

    /// <summary>
    /// Runs a show from the point Show set up: startTime is the time left in the first half, where
    /// 0 skips it, and resetTime is the time for the second half.
    /// </summary>
    private IEnumerator ShowRoutine(float startTime, float resetTime, float fadeDuration, int entityId, Action<Material, int> onFadeMaterial)
    {
        Dictionary<Renderer, Material[]> originalMaterials = _originalMaterials[entityId];
        Dictionary<Renderer, Material[]> clonedMaterials = _clonedMaterials[entityId];
        ParticleSystemRenderer[] particleRenderers = _particleRenderers[entityId];
        XWeaponTrail[] weaponTrails = _weaponTrails[entityId];
        List<TrailRenderer> trailRenderers = _trailRenderers[entityId];
        UILabel[] labels = _labels[entityId];
        HeadLightSwitch[] headLights = _headLights[entityId];
        int targetId = TargetResolver.GetOwnerId(TargetType.Player, entityId);

        // Trails, particles, weapon trails, labels and head lights stay off for the whole show;
        // only HideRoutine or ResetEntity switches them back on.
        if (trailRenderers != null)
        {
            for (int i = 0; i < trailRenderers.Count; i++)
            {
                trailRenderers[i].enabled = false;
            }
        }
        if (particleRenderers != null)
        {
            for (int i = 0; i < particleRenderers.Length; i++)
            {
                particleRenderers[i].enabled = false;
            }
        }
        if (weaponTrails != null)
        {
            for (int i = 0; i < weaponTrails.Length; i++)
            {
                weaponTrails[i].enabled = false;
            }
        }
        if (labels != null)
        {
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].enabled = false;
            }
        }
        if (headLights != null)
        {
            for (int i = 0; i < headLights.Length; i++)
            {
                headLights[i].enabled = false;
            }
        }

        float remainingTime = startTime;
        // Time is subtracted only while HasTarget holds, and the state check ends the loop once
        // Hide or ResetEntity changes the state. With a half of 1, a remaining 0.7 gives progress
        // 0.3, the same value at which an interrupted hide left off.
        while (StatusChecker.HasTarget(TargetType.Player, targetId)
            && (remainingTime -= Time.deltaTime) > 0f
            && _states[entityId] == FadeState.ShowFirstHalf)
        {
            _remainingTimes[entityId] = remainingTime;
            float progress = 1f - remainingTime / fadeDuration;
            foreach (Renderer renderer in originalMaterials.Keys)
            {
                renderer.GetPropertyBlock(_propertyBlock);
                _propertyBlock.SetFloat(StringLookup.Lookup(1458817745), progress);
                renderer.SetPropertyBlock(_propertyBlock);
            }
            yield return null;
        }

        // The swap point: the callback edits every clone, the clones replace the originals, and
        // only then does the state advance. This is skipped when Show resumed straight into the
        // second half, where the clones are already on.
        if (StatusChecker.HasTarget(TargetType.Player, targetId) && _states[entityId] == FadeState.ShowFirstHalf)
        {
            foreach (KeyValuePair<Renderer, Material[]> entry in clonedMaterials)
            {
                Material[] materials = entry.Value;
                for (int i = 0; i < materials.Length; i++)
                {
                    onFadeMaterial(materials[i], entityId);
                }
                entry.Key.sharedMaterials = materials;
            }
            _states[entityId] = FadeState.ShowSecondHalf;
        }

        // Ends early if the target is gone or a hide took over during the first half.
        if (!StatusChecker.HasTarget(TargetType.Player, targetId) || _states[entityId] != FadeState.ShowSecondHalf)
        {
            yield break;
        }

        remainingTime = resetTime;
        // The do-while runs at least once, so a resumed second half with little time left still
        // writes one frame. The clamp covers the last frame's overshoot: a remaining -0.02 with a
        // half of 1 gives 1.02, clamped to 1.
        do
        {
            remainingTime -= Time.deltaTime;
            _remainingTimes[entityId] = remainingTime;
            float clampedProgress = Mathf.Clamp01(1f - remainingTime / fadeDuration);
            foreach (Renderer renderer in clonedMaterials.Keys)
            {
                renderer.GetPropertyBlock(_propertyBlock);
                _propertyBlock.SetFloat(StringLookup.Lookup(1458817745), clampedProgress);
                renderer.SetPropertyBlock(_propertyBlock);
            }
            yield return null;
        }
        while (StatusChecker.HasTarget(TargetType.Player, targetId)
            && remainingTime > 0f
            && _states[entityId] == FadeState.ShowSecondHalf);
    }

    /// <summary>
    /// Mirrors ShowRoutine. The first half lowers the float on the clones from its current value
    /// toward 0; then the originals and components are restored, and the second half lowers the
    /// float on the originals.
    /// </summary>
    private IEnumerator HideRoutine(float startTime, float resetTime, float fadeDuration, int entityId)
    {
        Dictionary<Renderer, Material[]> originalMaterials = _originalMaterials[entityId];
        Dictionary<Renderer, Material[]> clonedMaterials = _clonedMaterials[entityId];
        ParticleSystemRenderer[] particleRenderers = _particleRenderers[entityId];
        int targetId = TargetResolver.GetOwnerId(TargetType.Player, entityId);

        float remainingTime = startTime;
        while (StatusChecker.HasTarget(TargetType.Player, targetId)
            && (remainingTime -= Time.deltaTime) > 0f
            && _states[entityId] == FadeState.HideFirstHalf)
        {
            _remainingTimes[entityId] = remainingTime;
            foreach (Renderer renderer in clonedMaterials.Keys)
            {
                renderer.GetPropertyBlock(_propertyBlock);
                _propertyBlock.SetFloat(StringLookup.Lookup(1458817745), remainingTime / fadeDuration);
                renderer.SetPropertyBlock(_propertyBlock);
            }
            yield return null;
        }

        // The second case covers a Hide that interrupted a show's first half with startTime 0. The
        // originals are still on, but the components that ShowRoutine switched off must come back.
        if (StatusChecker.HasTarget(TargetType.Player, targetId)
            && (_states[entityId] == FadeState.HideFirstHalf || (startTime == 0f && _states[entityId] == FadeState.HideSecondHalf)))
        {
            foreach (KeyValuePair<Renderer, Material[]> entry in originalMaterials)
            {
                entry.Key.sharedMaterials = entry.Value;
            }
            XWeaponTrail[] weaponTrails = _weaponTrails[entityId];
            if (weaponTrails != null)
            {
                for (int i = 0; i < weaponTrails.Length; i++)
                {
                    weaponTrails[i].enabled = true;
                }
            }
            UILabel[] labels = _labels[entityId];
            if (labels != null)
            {
                for (int i = 0; i < labels.Length; i++)
                {
                    labels[i].enabled = true;
                }
            }
            HeadLightSwitch[] headLights = _headLights[entityId];
            if (headLights != null)
            {
                for (int i = 0; i < headLights.Length; i++)
                {
                    headLights[i].enabled = true;
                }
            }
            if (particleRenderers != null)
            {
                for (int i = 0; i < particleRenderers.Length; i++)
                {
                    particleRenderers[i].enabled = true;
                }
            }
            List<TrailRenderer> trailRenderers = _trailRenderers[entityId];
            if (trailRenderers != null)
            {
                for (int i = 0; i < trailRenderers.Count; i++)
                {
                    // Clear removes the trail's existing points before it is switched back on.
                    trailRenderers[i].Clear();
                    trailRenderers[i].enabled = true;
                }
            }
            _states[entityId] = FadeState.HideSecondHalf;
        }

        if (!StatusChecker.HasTarget(TargetType.Player, targetId) || _states[entityId] != FadeState.HideSecondHalf)
        {
            yield break;
        }

        remainingTime = resetTime;
        do
        {
            remainingTime -= Time.deltaTime;
            _remainingTimes[entityId] = remainingTime;
            float progress = Mathf.Clamp01(remainingTime / fadeDuration);
            foreach (Renderer renderer in originalMaterials.Keys)
            {
                renderer.GetPropertyBlock(_propertyBlock);
                _propertyBlock.SetFloat(StringLookup.Lookup(1458817745), progress);
                renderer.SetPropertyBlock(_propertyBlock);
            }
            yield return null;
        }
        while (StatusChecker.HasTarget(TargetType.Player, targetId)
            && remainingTime > 0f
            && _states[entityId] == FadeState.HideSecondHalf);

        // Only a hide that ran to its end returns to Idle; if Show took over, the new state is
        // left alone.
        if (_states[entityId] == FadeState.HideSecondHalf)
        {
            _states[entityId] = FadeState.Idle;
        }
    }

    /// <summary>
    /// Ignored while already showing. With a duration of 2 (half 1): from Idle with 0 left, the
    /// first half runs for 1. From HideSecondHalf with 0.3 left, it runs 0.7, so progress resumes
    /// at 0.3. From HideFirstHalf with 0.4 left, the clones are still on, so it goes straight to
    /// the second half with 0.6 to run.
    /// </summary>
    internal void Show(float duration, int entityId, Action<Material, int> onFadeMaterial)
    {
        FadeState state = _states[entityId];
        if (state == FadeState.ShowFirstHalf || state == FadeState.ShowSecondHalf)
        {
            return;
        }
        float startTime = duration * 0.5f;
        float resetTime = duration * 0.5f;
        if (state == FadeState.HideSecondHalf || state == FadeState.Idle)
        {
            _states[entityId] = FadeState.ShowFirstHalf;
            startTime -= _remainingTimes[entityId];
        }
        else
        {
            startTime = 0f;
            resetTime -= _remainingTimes[entityId];
            _states[entityId] = FadeState.ShowSecondHalf;
        }
        // Particle renderers, and trails that are enabled on active objects, are gathered at each
        // Show, so the sets reflect what is on at this moment.
        GameObject root = ViewProvider.GetGameObject(TargetType.Player, entityId);
        ParticleSystemRenderer[] particleRenderers = root.GetComponentsInChildren<ParticleSystemRenderer>(true);
        List<TrailRenderer> activeTrails = new List<TrailRenderer>();
        TrailRenderer[] trails = root.GetComponentsInChildren<TrailRenderer>();
        if (trails != null)
        {
            for (int i = 0; i < trails.Length; i++)
            {
                if (trails[i].enabled)
                {
                    activeTrails.Add(trails[i]);
                }
            }
        }
        // During the first half of a hide the trails are still off from the earlier show, so the
        // stored list is kept.
        if (state != FadeState.HideFirstHalf)
        {
            _trailRenderers[entityId] = activeTrails;
        }
        _particleRenderers[entityId] = particleRenderers;
        TaskRunner.Instance.Run(ShowRoutine(startTime, resetTime, duration * 0.5f, entityId, onFadeMaterial));
    }

    /// <summary>
    /// Acts only from a show state; Idle and a hide in progress are ignored. With a half of 1: from
    /// ShowSecondHalf with 0.2 left, the clones sit at 0.8, and the hide's first half runs 0.8, so
    /// its value starts at 0.8. From ShowFirstHalf with 0.3 left, the originals are at 0.7, so it
    /// goes straight to the second half with 0.7 to run.
    /// </summary>
    internal void Hide(float duration, int entityId)
    {
        float startTime = duration * 0.5f;
        float resetTime = duration * 0.5f;
        FadeState state = _states[entityId];
        if (state == FadeState.ShowFirstHalf || state == FadeState.ShowSecondHalf)
        {
            if (state == FadeState.ShowSecondHalf)
            {
                _states[entityId] = FadeState.HideFirstHalf;
                startTime -= _remainingTimes[entityId];
            }
            else
            {
                startTime = 0f;
                resetTime -= _remainingTimes[entityId];
                _states[entityId] = FadeState.HideSecondHalf;
            }
            TaskRunner.Instance.Run(HideRoutine(startTime, resetTime, duration * 0.5f, entityId));
        }
    }
}
