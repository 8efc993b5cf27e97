/*
 * Plays a hit sound and a pooled particle effect when an enemy machine is hit. Setup stores the
 * audio event name and the prefab, preallocates five effects and caches the main camera's
 * transform. OnDependenciesInjected registers the hit handler and preallocates five audio objects
 * in pool 1. Each hit resolves the player machine from the group ID. The first hit cube's grid
 * position then gives the world point for both the sound and the effect, and the effect is turned
 * to face the listener.
 */
using Fabric;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

internal sealed class ShotEffectSpawner : IInitialize, IWaitForFrameworkDestruction
{
	[Inject]
	internal TargetEventHub shotEventService { private get; set; }

	[Inject]
	internal GameObjectPool effectPool { private get; set; }

	[Inject]
	internal RigidbodyRegistry rigidbodyProvider { private get; set; }

	[Inject]
	internal TargetRegistryService targetResolver { private get; set; }

	public void Setup(string name, string effectName, GameObject effectPrefab)
	{
		_effectName = effectName;
		_effectPrefab = effectPrefab;
		// Setup must run before any hit, since _effectPrefab and _listenerTransform are set only
		// here, and a main camera must exist at that time.
		effectPool.Preallocate(_effectPrefab.name, 5, CreateEffect);

		_listenerTransform = Camera.main.transform;
	}

	void IInitialize.OnDependenciesInjected()
	{
		shotEventService.AddEnemyAction(OnMachineHit);

		effectPool.Preallocate(1, 5, () => effectPool.AddRecycleOnDisableForAudio());
	}

	void OnMachineHit(int shooterID, int groupID, FasterList<CubeEntity> cubes, TargetType targetType)
	{
		int machineID = targetResolver.GetTargetId(TargetType.Player, groupID);
		// Reads cubes[0], so an empty cube list throws.
		PlayAudioAt(machineID, cubes[0], _effectName, TargetType.Player);
		SpawnEffects(machineID, cubes, TargetType.Player);
	}

	void SpawnEffects(int machineID, FasterList<CubeEntity> cubes, TargetType targetType)
	{
		Rigidbody rigidBD = rigidbodyProvider.Get(TargetType.Player, machineID);

		for (int index = 0; index < 1; index++)
		{
			GameObject effect = effectPool.Use(_effectPrefab.name, CreatePooledEffect);
			effect.SetActive(true);

			Vector3 newPos = TargetGridMath.GetWorldPosition(rigidBD.transform, cubes[index].gridPosition, targetType);

			effect.transform.position = newPos;

			Vector3 machineToListenerLocation = _listenerTransform.position - newPos;

			// LookRotation points the effect's forward axis from the hit point toward the camera.
			effect.transform.rotation = Quaternion.LookRotation(machineToListenerLocation);
		}
	}

	void PlayAudioAt(int machineID, CubeEntity cube, string audioEvent, TargetType targetType)
	{
		Rigidbody rigidBD = rigidbodyProvider.Get(targetType, machineID);

		Vector3 newPos = TargetGridMath.GetWorldPosition(rigidBD.transform, cube.gridPosition, targetType);
		GameObject audioObject = effectPool.Use(1, () =>
		   {
			   return effectPool.AddRecycleOnDisableForAudio();
		   });

		audioObject.SetActive(true);

		// The audio object is placed before the event is posted, so the sound plays at the hit
		// point.
		audioObject.transform.position = newPos;

		EventManager.Instance.PostEvent(audioEvent, EventAction.PlaySound, null, audioObject);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		shotEventService.RemoveEnemyAction(OnMachineHit);
	}

	string _effectName;
	GameObject _effectPrefab;
	Transform _listenerTransform;

	GameObject CreateEffect()
	{
		return effectPool.AddRecycleOnDisableForParticlesGO(_effectPrefab, true, true);
	}

	GameObject CreatePooledEffect()
	{
		return effectPool.AddRecycleOnDisableForParticlesGO(_effectPrefab, true, true);
	}
}
