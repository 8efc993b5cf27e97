/*
 * Plays team base audio: a looping sound on each registered base object, and one-shot sounds where
 * shots land on team base targets. After injection it subscribes OnHit to the hit registrar and
 * preallocates pooled audio objects. Each hit takes an object from the pool, places it at the hit
 * cube's world position and posts a Fabric event on it.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using UnityEngine;

internal sealed class TeamBaseAudioPlayer : IInitialize
{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HitRegistrar teamEvents;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GameObjectPool audioPool;

        private Dictionary<int, GameObject> registeredObjects = new Dictionary<int, GameObject>();

        public TeamBaseAudioPlayer()
        {
        }

        [InjectAttribute]
        internal HitRegistrar TeamEvents
        {
            private get => teamEvents;
            set => teamEvents = value;
        }

        [InjectAttribute]
        internal GameObjectPool AudioPool
        {
            private get => audioPool;
            set => audioPool = value;
        }

        void IInitialize.OnDependenciesInjected()
        {
            TeamEvents.AddHitMissed(OnHit);
            // The first argument 1 matches the one SpawnAudioObject passes to Use, so hits draw
            // from these 20 preallocated objects.
            AudioPool.Preallocate(1, 20, PreallocateAudioObject);
        }

        public void RegisterObject(int id, GameObject teamBase)
        {
            // Dictionary.Add throws on a duplicate id, before the loop is posted.
            registeredObjects.Add(id, teamBase);
            PlayTeamBaseLoop(teamBase);
        }

        private void PlayTeamBaseLoop(GameObject teamBase)
        {
            Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.TeamBaseLoop), teamBase);
        }

        private void OnHit(TargetingContext context)
        {
            if (context.targetType == TargetType.TeamBase)
            {
                // Only the first candidate positions the sound. Two or more candidates post the
                // multi-destroyed event instead of the single-cube one, so one sound plays either
                // way.
                if (context.hitCandidates.Count > 0)
                {
                    GameObject destroyedAudio = SpawnAudioObject(context.hitCandidates[0], context.targetType, context.body);
                    if (context.hitCandidates.Count > 1)
                    {
                        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.CrystalMultiDestroyed), destroyedAudio);
                    }
                    else
                    {
                        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ProtoniumCubeDestroyed), destroyedAudio);
                    }
                }

                // Ignored hits get their own hit sound at the first ignored cube, separate from
                // the destroyed branch, so one shot can produce two sounds.
                if (context.ignoredHits.Count > 0)
                {
                    GameObject hitAudio = SpawnAudioObject(context.ignoredHits[0], context.targetType, context.body);
                    Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ProtoniumCubeHit), hitAudio);
                }
            }
        }

        private GameObject SpawnAudioObject(CubeEntity cube, TargetType targetType, Rigidbody body)
        {
            GameObject audioObject = AudioPool.Use(1, CreateAudioObject);
            audioObject.SetActive(true);
            // The cube's grid position is converted to world space using the hit body and the
            // target type.
            audioObject.transform.position = TargetGridMath.GetWorldPosition(cube.gridPosition, body, targetType);
            return audioObject;
        }

        private GameObject PreallocateAudioObject()
        {
            return GameObjectPoolExtensions.AddRecycleOnDisableForAudio(AudioPool);
        }

        private GameObject CreateAudioObject()
        {
            return GameObjectPoolExtensions.AddRecycleOnDisableForAudio(AudioPool);
        }
}
