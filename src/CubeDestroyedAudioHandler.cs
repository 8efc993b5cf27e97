/*
 * Plays destruction and damage sounds in response to HitRegistrar callbacks, using pooled audio
 * objects placed in the world. After injection it subscribes three handlers and preallocates
 * pooled objects, and framework destruction removes the same handlers. Confirmed hits and target
 * registrations place an object at the first hit cube or at the machine's centre of mass, then
 * choose a cube-destroyed event by how many cubes are involved. Damage from another player plays a
 * non-positional sound when the target is local and a positional one at the target's machine
 * otherwise. Player ids are turned into machine ids through HardwareIndex before bodies or grids
 * are looked up.
 */
using System;
using System.Collections.Generic;
using Fabric;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

internal sealed class CubeDestroyedAudioHandler : IInitialize, IWaitForFrameworkDestruction
{
    /// <summary>
    /// The same delegate is passed to Preallocate and to Use, so the pool can create more objects
    /// on demand when the preallocated ones run out.
    /// </summary>
    private Func<GameObject> _onAllocation;

    [Inject]
    public HitRegistrar DestructionEvents { private get; set; }

    [Inject]
    public TargetRegistryService HardwareIndex { private get; set; }

    [Inject]
    public GameObjectPool EffectPool { private get; set; }

    [Inject]
    public RigidbodyRegistry HardwareBodies { private get; set; }

    [Inject]
    internal WeaponTargetMap HardwareCubes { private get; set; }

    [Inject]
    public TargetLockTracker HardwareState { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        DestructionEvents.AddHitConfirmed(OnHitConfirmed);
        DestructionEvents.AddTargetRegistered(OnTargetRegistered);
        DestructionEvents.AddTargetDamaged(OnTargetDamaged);
        _onAllocation = CreateAudioObject;
        // Pool 1 is the pool GetAudioObject draws from; 50 objects are created up front.
        EffectPool.Preallocate(1, 50, _onAllocation);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        DestructionEvents.RemoveHitConfirmed(OnHitConfirmed);
        DestructionEvents.RemoveTargetRegistered(OnTargetRegistered);
        DestructionEvents.RemoveTargetDamaged(OnTargetDamaged);
    }

    private void OnTargetDamaged(int targetPlayerId, int shooterPlayerId)
    {
        // Damage a player deals to themselves plays nothing.
        if (targetPlayerId != shooterPlayerId)
        {
            if (HardwareState.IsLocalTarget(TargetType.Player, targetPlayerId))
            {
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458816839), EventAction.PlaySound);
            }
            else
            {
                PlayAtPlayer(targetPlayerId);
            }
        }
    }

    private void PlayAtPlayer(int playerId)
    {
        int machineId = HardwareIndex.GetTargetId(TargetType.Player, playerId);
        Rigidbody body = HardwareBodies.Get(TargetType.Player, machineId);
        GameObject audioObject = GetAudioObject(body.worldCenterOfMass);
        EventManager.Instance.PostEvent(StringLookup.Lookup(1458816670), EventAction.PlaySound, audioObject);
    }

    private GameObject CreateAudioObject()
    {
        return EffectPool.AddRecycleOnDisableForAudio();
    }

    /// <summary>
    /// Nothing plays while aiming or when there are no hit candidates; the sound is placed at the
    /// first candidate and sized by the candidate count.
    /// </summary>
    private void OnHitConfirmed(TargetingContext context)
    {
        if (!context.isAiming && context.hitCandidates.Count > 0)
        {
            GameObject audioObject = GetAudioObjectAtCube(context.body, context.hitCandidates[0]);
            PlayCubesDestroyed(context.hitCandidates.Count, audioObject);
        }
    }

    /// <summary>
    /// The sound is sized by the number of highlighted cubes on the registered player's grid and
    /// played at that machine's centre of mass.
    /// </summary>
    private void OnTargetRegistered(int playerId)
    {
        int machineId = HardwareIndex.GetTargetId(TargetType.Player, playerId);
        IVoxelGrid grid = HardwareCubes.Get(TargetType.Player, machineId);
        HashSet<CubeEntity> cubes = grid.GetHighlightedObjects();
        Rigidbody body = HardwareBodies.Get(TargetType.Player, machineId);
        GameObject audioObject = GetAudioObject(body.worldCenterOfMass);
        PlayCubesDestroyed(cubes.Count, audioObject);
    }

    private GameObject GetAudioObjectAtCube(Rigidbody body, CubeEntity cube)
    {
        Vector3 position = TargetGridMath.GetWorldPosition(cube.gridPosition, body, TargetType.Player);
        GameObject audioObject = GetAudioObject(position);
        return audioObject;
    }

    private GameObject GetAudioObject(Vector3 position)
    {
        // The object is activated and moved before the event is posted, so the positional sound
        // starts at the right place.
        GameObject audioObject = EffectPool.Use(1, _onAllocation);
        audioObject.SetActive(true);
        audioObject.transform.position = position;
        return audioObject;
    }

    /// <summary>
    /// Bands are inclusive at their upper bound: 5 cubes pick the 1-5 event, 14 the 6-14 event, 15
    /// the 15-35 event, and 60 or more the last one.
    /// </summary>
    private void PlayCubesDestroyed(float cubeCount, GameObject audioObject)
    {
        string eventName = string.Empty;
        if (cubeCount <= 5f)
        {
            eventName = AudioFabricEvent.Name(AudioFabricGameEvents.CubesDestroyed_1_5);
        }
        else if (cubeCount <= 14f)
        {
            eventName = AudioFabricEvent.Name(AudioFabricGameEvents.CubesDestroyed_6_14);
        }
        else if (cubeCount <= 35f)
        {
            eventName = AudioFabricEvent.Name(AudioFabricGameEvents.CubesDestroyed_15_35);
        }
        else if (cubeCount <= 59f)
        {
            eventName = AudioFabricEvent.Name(AudioFabricGameEvents.CubesDestroyed_36_59);
        }
        else
        {
            eventName = AudioFabricEvent.Name(AudioFabricGameEvents.CubesDestroyed_60);
        }
        EventManager.Instance.PostEvent(eventName, EventAction.PlaySound, audioObject);
    }
}
