/*
 * Shows an alignment rectifier particle effect on other players, keeping one
 * AlignmentEffectInstance per player id. It subscribes to three events once dependencies are
 * injected. When the framework is destroyed it unsubscribes and clears its table. A refresh for a
 * non-local player creates or replaces that id's instance, an item selection by one drops it, and
 * a target registration stops an effect still playing. PlayEffect uses the data given to
 * SetRectifierData, so that data must be set first.
 */
using System.Collections;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.Tasks.Enumerators;
using UnityEngine;

internal sealed class CommandService : Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction
{
    [Inject] internal GameObjectPool    EffectPool   { private get; set; }
    [Inject] internal HitRegistrar      Removals     { private get; set; }
    [Inject] internal PlayerEventHub    GameEvents   { private get; set; }
    [Inject] internal TargetLockTracker TargetFilter { private get; set; }

    Simulation.AlignmentRectifierData _alignmentRectifierData;

    /// <summary>
    /// Keyed by player id; only ids for which IsLocalTarget returns false get entries.
    /// </summary>
    private Dictionary<int, AlignmentEffectInstance> _effects = new Dictionary<int, AlignmentEffectInstance>();

    void Svelto.IoC.IInitialize.OnDependenciesInjected()
    {
        GameEvents.AddRefreshed(OnRefreshed);
        Removals.AddTargetRegistered(OnTargetRegistered);
        GameEvents.AddItemSelected(OnItemSelected);
    }

    private void OnItemSelected(ChannelInfo channel)
    {
        if (!TargetFilter.IsLocalTarget(Simulation.Hardware.Weapons.TargetType.Player, channel.Index))
        {
            _effects.Remove(channel.Index);
        }
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        GameEvents.RemoveRefreshed(OnRefreshed);
        Removals.RemoveTargetRegistered(OnTargetRegistered);
        GameEvents.RemoveItemSelected(OnItemSelected);

        _effects.Clear();
    }

    /// <summary>
    /// Sets the data to null whatever argument is passed; PlayEffect must not run again until
    /// SetRectifierData supplies new data.
    /// </summary>
    public void ClearRectifierData(Simulation.AlignmentRectifierData alignmentRectifierData)
    {
        _alignmentRectifierData = null;
    }

    public void SetRectifierData(Simulation.AlignmentRectifierData alignmentRectifierData)
    {
        _alignmentRectifierData = alignmentRectifierData;
        // Warms the pool with three effect objects under the template's name, made by
        // GetEffectGameObject from the data just stored.
        EffectPool.Preallocate(_alignmentRectifierData.particleEffectTemplate.name, 3, GetEffectGameObject);
    }

    public void PlayEffect(int id)
    {
        AlignmentEffectInstance effectInstance;

        if (_effects.TryGetValue(id, out effectInstance))
        {
            effectInstance.Play(_alignmentRectifierData);
        }
    }

    private void OnTargetRegistered(int id)
    {
        AlignmentEffectInstance effectInstance;

        // Stop is only reached after Play has run, so _view is already set.
        if (_effects.TryGetValue(id, out effectInstance) && effectInstance.IsPlaying())
        {
            effectInstance.Stop();
        }
    }

    private void OnRefreshed(LoadRequest request)
    {
        if (!TargetFilter.IsLocalTarget(Simulation.Hardware.Weapons.TargetType.Player, request.Id))
        {
            // Indexer assignment replaces any earlier instance for the id instead of throwing on a
            // duplicate key.
            _effects[request.Id] = new AlignmentEffectInstance(request.Descriptor.Root, request.Descriptor.Buffer, EffectPool);
        }
    }

    private GameObject GetEffectGameObject()
    {
        return GameObjectPool.CreateGameObjectFromPrefab(_alignmentRectifierData.particleEffectTemplate);
    }

    private sealed class AlignmentEffectInstance
    {
        bool _playing;
        GameObject _gameObject;
        GameObjectPool _gameObjectPool;
        Simulation.AlignmentRectifierEffectView _view;
        float _size;
        Vector3 localPosition;

        public AlignmentEffectInstance(GameObject targetGameObject, TransformPair transformPair, GameObjectPool gameObjectPool)
        {
            var effector = targetGameObject.GetComponentInChildren<Rigidbody>();
            _gameObject = effector.gameObject;
            _gameObjectPool = gameObjectPool;

            SetTransformPair(transformPair);
        }

        public bool IsPlaying()
        {
            return _playing;
        }

        void SetPlaying(bool playing)
        {
            _playing = playing;
        }

        public void Play(Simulation.AlignmentRectifierData alignmentRectifierData)
        {
            // Takes a pooled object by template name, passing a factory lambda that instantiates
            // the template prefab.
            var go = _gameObjectPool.Use(alignmentRectifierData.particleEffectTemplate.name, () => GameObjectPool.CreateGameObjectFromPrefab(alignmentRectifierData.particleEffectTemplate));

            go.SetActive(true);
            _view = go.GetComponent<Simulation.AlignmentRectifierEffectView>();
            go.transform.parent = _gameObject.transform;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localPosition = localPosition;
            _view.SetSize(_size);
            _view.Play(_gameObjectPool, alignmentRectifierData);

            SetPlaying(true);

            // The playing flag clears three seconds later through the task runner; Disable only
            // resets that flag.
            TaskRunner.Instance.Run(WaitAndDisable());
        }

        IEnumerator WaitAndDisable()
        {
            yield return new WaitForSecondsEnumerator(3);
            Disable();
        }

        public void Stop()
        {
            _view.Stop();
        }

        void Disable()
        {
            SetPlaying(false);
        }

        void SetTransformPair(TransformPair transformPair)
        {
            // Half the length of fromOffset: an offset of (3, 4, 0) has length 5, giving a size of
            // 2.5.
            this._size = transformPair.fromOffset.magnitude * 0.5f;

            localPosition = transformPair.toOffset;
        }
    }
}
