/*
 * Keeps every AudioComponent2 handed to it by the component framework. When the injected
 * broadcaster raises its GameObject event, it stops each of those components, stops all queued
 * sounds and then plays the supernova sound at the source object. The handler is registered once
 * dependencies are injected and removed when the framework is destroyed.
 */
using System;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

internal sealed class ComponentEngine : IEngine, IInitialize, IWaitForFrameworkDestruction
{
    private FasterList<AudioComponent2> _components = new FasterList<AudioComponent2>();

    [Inject]
    internal GameObjectBroadcaster SceneEvents { private get; set; }

    [Inject]
    internal SoundEventQueue AudioController { private get; set; }

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(AudioComponent2) };
    }

    public void Add(IComponent component)
    {
        // Components of any other type are ignored, both here and in Remove.
        if (component is AudioComponent2)
        {
            _components.Add(component as AudioComponent2);
        }
    }

    public void Remove(IComponent component)
    {
        if (component is AudioComponent2)
        {
            _components.Remove(component as AudioComponent2);
        }
    }

    void IInitialize.OnDependenciesInjected()
    {
        SceneEvents.AddHandler(new Action<GameObject>(OnSupernova));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // A fresh delegate still removes the earlier one, because delegate equality compares the
        // target and the method.
        SceneEvents.RemoveHandler(new Action<GameObject>(OnSupernova));
    }

    /// <summary>
    /// The order matters: all sounds are stopped first so the supernova sound posted last is not
    /// cut off.
    /// </summary>
    private void OnSupernova(GameObject source)
    {
        for (int i = 0; i < _components.Count; i++)
        {
            _components[i].StopAudio();
        }
        AudioController.StopAll();
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.Supernova), Fabric.EventAction.PlaySound, null, source);
    }
}
