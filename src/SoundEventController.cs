/*
 * Plays and stops Fabric sound events in response to per-id combat events from the injected
 * registry. On injection it subscribes one set of five handlers for the id equal to the current
 * user's id and another set for every other id from GetUniqueRanks. It also listens on the camera
 * controller for a reset that removes those handlers and stops the sounds. Start and stop events
 * share a counter that drives a looping sound, and the two D events are throttled by separate
 * two-second timers.
 */
using System.Collections;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

sealed class SoundEventController : IInitialize, IWaitForFrameworkDestruction
{
    [Inject] public WeaponTargetMap Events { private get; set; }
    [Inject] public CombatEventHub Registry { private get; set; }
    [Inject] public CameraController Dispatcher { get; set; }
    [Inject] public UserStatsProvider Slots { private get; set; }

    /// <summary>
    /// Holds starts minus stops across all ids; UpdateLoop reads it to decide whether the loop
    /// sound should be on.
    /// </summary>
    int _activeCount;
    bool _loopPlaying;
    /// <summary>
    /// Seconds of cooldown left for OnOwnEventD and, in the next field, OnOtherEventD; both start
    /// at zero, so the first event of each kind plays.
    /// </summary>
    float _holdTimer;
    float _releaseTimer;

    void IInitialize.OnDependenciesInjected()
    {
        SubscribeHandlers();

        // Subscribes here and unsubscribes on framework destruction.
        Dispatcher.ncz(OnResetRequested);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        UnsubscribeHandlers();

        Dispatcher.nda(OnResetRequested);
    }

    /// <summary>
    /// Removes this instance's combat handlers and posts StopSound for the events it plays, so none
    /// of its sounds keep running after the reset; the bool argument is not read.
    /// </summary>
    void OnResetRequested(bool value)
    {
        UnsubscribeHandlers();

        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458826774), Fabric.EventAction.StopSound);
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458826846), Fabric.EventAction.StopSound);
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458827673), Fabric.EventAction.StopSound);
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458827750), Fabric.EventAction.StopSound);
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458827558), Fabric.EventAction.StopSound);
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458827618), Fabric.EventAction.StopSound);
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458827425), Fabric.EventAction.StopSound);
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458827425), Fabric.EventAction.StopSound);
    }

    void SubscribeHandlers()
    {
        uint userId = Slots.GetUserId();
        HashSet<int> ids = Slots.GetUniqueRanks();

        // The int id and the uint user id are both widened to long for the comparison, so a
        // negative id never takes the own branch.
        foreach (int id in ids)
        {
            if (id == userId)
            {
                Registry.AddHandlerA(id, OnOwnStarted);
                Registry.AddHandlerB(id, OnOwnStopped);
                Registry.AddHandlerC(id, OnOwnRepeated);
                Registry.AddHandlerE(id, OnOwnEventE);
                Registry.AddHandlerD(id, OnOwnEventD);
            }
            else
            {
                Registry.AddHandlerA(id, OnOtherStarted);
                Registry.AddHandlerB(id, OnOtherStopped);
                Registry.AddHandlerC(id, OnOtherRepeated);
                Registry.AddHandlerE(id, OnOtherEventE);
                Registry.AddHandlerD(id, OnOtherEventD);
            }
        }
    }

    /// <summary>
    /// Recomputes the own/other split from GetUserId and GetUniqueRanks, so the same delegates are
    /// removed only if those calls return what they returned when subscribing.
    /// </summary>
    void UnsubscribeHandlers()
    {
        uint userId = Slots.GetUserId();
        HashSet<int> ids = Slots.GetUniqueRanks();

        foreach (int id in ids)
        {
            if (id == userId)
            {
                Registry.RemoveHandlerA(id, OnOwnStarted);
                Registry.RemoveHandlerB(id, OnOwnStopped);
                Registry.RemoveHandlerC(id, OnOwnRepeated);
                Registry.RemoveHandlerE(id, OnOwnEventE);
                Registry.RemoveHandlerD(id, OnOwnEventD);
            }
            else
            {
                Registry.RemoveHandlerA(id, OnOtherStarted);
                Registry.RemoveHandlerB(id, OnOtherStopped);
                Registry.RemoveHandlerC(id, OnOtherRepeated);
                Registry.RemoveHandlerE(id, OnOtherEventE);
                Registry.RemoveHandlerD(id, OnOtherEventD);
            }
        }
    }

    /// <summary>
    /// Plays only after the cooldown has run out; the timer then restarts, so further own D events
    /// within about two seconds make no sound.
    /// </summary>
    void OnOwnEventD()
    {
        if (_holdTimer <= 0f)
        {
            TaskRunner.Instance.Run(HoldTimer);

            Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458826774), Fabric.EventAction.PlaySound);
        }
    }

    /// <summary>
    /// Counts down by frame time from two seconds and stops on the first frame where the value
    /// reaches zero or below, which leaves _holdTimer non-positive for the next check.
    /// </summary>
    IEnumerator HoldTimer()
    {
        _holdTimer = 2f;

        while ((_holdTimer -= Time.deltaTime) > 0f)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Uses the same cooldown scheme as OnOwnEventD but with its own timer, so own and other events
    /// do not block each other.
    /// </summary>
    void OnOtherEventD()
    {
        if (_releaseTimer <= 0f)
        {
            TaskRunner.Instance.Run(ReleaseTimer);

            Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458826846), Fabric.EventAction.PlaySound);
        }
    }

    IEnumerator ReleaseTimer()
    {
        _releaseTimer = 2f;

        while ((_releaseTimer -= Time.deltaTime) > 0f)
        {
            yield return null;
        }
    }

    void OnOwnStarted()
    {
        _activeCount++;
        UpdateLoop();
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458827673), Fabric.EventAction.PlaySound);
    }

    void OnOtherStarted()
    {
        _activeCount++;
        UpdateLoop();
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458827750), Fabric.EventAction.PlaySound);
    }

    void OnOwnStopped()
    {
        _activeCount--;
        UpdateLoop();
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458826774), Fabric.EventAction.PlaySound);
    }

    void OnOtherStopped()
    {
        _activeCount--;
        UpdateLoop();
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458826846), Fabric.EventAction.PlaySound);
    }

    void OnOwnRepeated()
    {
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458827673), Fabric.EventAction.PlaySound);
    }

    void OnOtherRepeated()
    {
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458827750), Fabric.EventAction.PlaySound);
    }

    void OnOwnEventE()
    {
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458827558), Fabric.EventAction.PlaySound);
    }

    void OnOtherEventE()
    {
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458827618), Fabric.EventAction.PlaySound);
    }

    /// <summary>
    /// Example: two starts take the count 0→1→2 and post the loop PlaySound only once; two stops
    /// take it 2→1→0 and post StopSound only at zero. A count of zero or below counts as idle.
    /// </summary>
    void UpdateLoop()
    {
        if (_activeCount > 0)
        {
            if (!_loopPlaying)
            {
                Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458827425), Fabric.EventAction.PlaySound);

                _loopPlaying = true;
            }
        }
        else if (_loopPlaying)
        {
            Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458827425), Fabric.EventAction.StopSound);

            _loopPlaying = false;
        }
    }
}
