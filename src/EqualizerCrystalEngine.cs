/*
 * Drives the crystal's shader, its god-ray objects and its looping sound from the crystal's health
 * and from game-state events. Add caches the single HudNode and subscribes to state events, and
 * Remove clears the node and unsubscribes. The health-fraction listener, registered once after
 * injection, writes into whichever node is cached, so it relies on a node having been added. Game
 * ready zeroes the shader values and starts the loop sound. Start, restart and end hide every ray,
 * stop the sound and zero its parameter.
 */
using Fabric;
using Simulation.Hardware.Weapons;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Observer;
using UnityEngine;

internal sealed class EqualizerCrystalEngine : SingleNodeEngine<HudNode>, IInitialize
{
    [Inject]
    public HealthTracker WeaponTargets { private get; set; }

    private HudNode cachedComponent;
    private LocalObserver _eventDispatcher;

    public void OnDependenciesInjected()
    {
        WeaponTargets.AddFractionListener((type, team, healthPercent, recentDamagePercent) =>
        {
            // Fraction updates for any other target type are ignored.
            if (type == TargetType.EqualizerCrystal)
            {
                // Damage fraction: 0 at full health and 1 at none. It drives both the health and
                // the crack shader values.
                float v = 1 - healthPercent;
                cachedComponent.WeaponSwitcher.material.SetFloat(cachedComponent.WeaponSwitcher.healthPropertyId, (float)v);
                cachedComponent.WeaponSwitcher.material.SetFloat(cachedComponent.WeaponSwitcher.crackPropertyId, (float)v);

                // Ray i lights once v2 exceeds i, so each ray turns on at damage (i+0.5)/10. For
                // example, v=0.25 gives v2=2.0, which turns rays 0 and 1 on and ray 2 off.
                float v2 = (float)(v * 10) - 0.5f;

                for (int i = 0; i < cachedComponent.Vehicle.godRays.Length; i++)
                {
                    GameObject o = cachedComponent.Vehicle.godRays[i];
                    o.SetActive(v2 > i);
                }

                // The loop sound's parameter follows the same damage fraction as the shader.
                EventManager.Instance.SetParameter(cachedComponent.CharacterControl.loopAudioEvent, cachedComponent.CharacterControl.loopAudioParameter, (float)v, cachedComponent.Tools.Root);
            }
        });
    }

    #region Observers

    public EqualizerCrystalEngine(LocalObserver eventDispatcher)
    {
        _eventDispatcher = eventDispatcher;
    }

    protected override void Add(HudNode crystal)
    {
        // Only one node is held; a later Add overwrites it.
        cachedComponent = crystal;

        _eventDispatcher.AddAction(OnEventChangedStateHandler);
    }

    protected override void Remove(HudNode crystal)
    {
        cachedComponent = null;

        _eventDispatcher.RemoveAction(OnEventChangedStateHandler);
    }

    private void OnEventChangedStateHandler(ref TileState evt)
    {
        switch (evt.Kind)
        {
            case AudioEventKind.GameReady:
                DoGameReady(evt);
                break;
            case AudioEventKind.GameStart:
            // A restart gets the same reset as a start.
            case AudioEventKind.GameReStart:
                DoGameStart(evt);
                break;
            case AudioEventKind.GameEnd:
                DoGameEnd(evt);
                break;
            case AudioEventKind.GameEndBackHome:
            case AudioEventKind.None:
            // These kinds, and any unlisted kind, leave the crystal unchanged.
            default:
                break;
        }
    }

    private void DoGameReady(TileState evt)
    {
        cachedComponent.WeaponSwitcher.material.SetFloat(cachedComponent.WeaponSwitcher.healthPropertyId, 0);
        cachedComponent.WeaponSwitcher.material.SetFloat(cachedComponent.WeaponSwitcher.crackPropertyId, 0);
        // Playback starts first, and then the parameter is set to 0 so the loop begins at the
        // undamaged level.
        EventManager.Instance.PostEvent(cachedComponent.CharacterControl.loopAudioEvent, EventAction.PlaySound, null, cachedComponent.Tools.Root);
        EventManager.Instance.SetParameter(cachedComponent.CharacterControl.loopAudioEvent, cachedComponent.CharacterControl.loopAudioParameter, 0, cachedComponent.Tools.Root);
    }

    private void DoGameStart(TileState evt)
    {
        for (int i = 0; i < cachedComponent.Vehicle.godRays.Length; i++)
        {
            GameObject o = cachedComponent.Vehicle.godRays[i];
            o.SetActive(false);
        }
        EventManager.Instance.PostEvent(cachedComponent.CharacterControl.loopAudioEvent, EventAction.StopSound, null, cachedComponent.Tools.Root);
        EventManager.Instance.SetParameter(cachedComponent.CharacterControl.loopAudioEvent, cachedComponent.CharacterControl.loopAudioParameter, 0, cachedComponent.Tools.Root);
    }

    private void DoGameEnd(TileState evt)
    {
        for (int i = 0; i < cachedComponent.Vehicle.godRays.Length; i++)
        {
            GameObject o = cachedComponent.Vehicle.godRays[i];
            o.SetActive(false);
        }
        EventManager.Instance.PostEvent(cachedComponent.CharacterControl.loopAudioEvent, EventAction.StopSound, null, cachedComponent.Tools.Root);
        EventManager.Instance.SetParameter(cachedComponent.CharacterControl.loopAudioEvent, cachedComponent.CharacterControl.loopAudioParameter, 0, cachedComponent.Tools.Root);
    }

    #endregion
}
