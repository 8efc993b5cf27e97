/*
 * Plays the feedback of each shot: a pooled fire effect at the barrel, a firing sound, a recoil
 * impulse on the weapon's rigidbody, and camera shake for local weapons. Add stores each node by
 * ID and subscribes four handlers to its four int dispatchers. Each handler looks its entity id up
 * in that dictionary and ignores ids it does not hold. Effect instances are built through
 * InstantiateEffect from the shared _currentPrefab field, so that field is set right before every
 * Preallocate or Use.
 */
using System;
using System.Collections.Generic;
using Fabric;
using Svelto.Command;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// This Engine plays the fire effects, firing sounds, recoil and camera shake of weapons.
/// </summary>
sealed class WeaponFireEffectsEngine : INodesEngine
{
	public WeaponFireEffectsEngine()
	{
		_instantiationFunction = InstantiateEffect;
	}

	/// <summary>
	/// Pool
	/// </summary>
	[Inject]
	internal GameObjectPool EffectPool { get; private set; }

	/// <summary>
	/// Factory
	/// </summary>
	[Inject]
	internal IGameObjectFactory GameObjectFactory
	{
		private get;
		set;
	}

	/// <summary>
	/// Command Factory
	/// </summary>
	[Inject]
	internal ICommandFactory CommandFactory { get; private set; }

	/// <summary>
	/// any nodes we accept
	/// </summary>
	public Type[] AcceptedNodes()
	{
		return new[] { typeof( CompositeNode ) };
	}

	/// <summary>
	/// Add node
	/// </summary>
	/// <param name="node">Node</param>
	public void Add( INode node )
	{
		var weaponNode = node as CompositeNode;
		// Dictionary.Add throws if a node with the same ID is added twice without a Remove in
		// between.
		_weaponNodes.Add( weaponNode.ID, weaponNode );

		// Each weapon with an effect prefab preallocates two instances for its team, so the pool is ready before the
		// first shot.
		PreallocateFireEffect( !weaponNode.health.IsEnemy(), weaponNode.team );
		// The dispatchers map in order to recoil, camera shake, fire effect and fire sound, and
		// Remove must unsubscribe the same four.
		weaponNode.events.GetFirstIntDispatcher().subscribers += OnRecoilEvent;
		weaponNode.events.GetSecondIntDispatcher().subscribers += OnCameraShakeEvent;
		weaponNode.events.GetThirdIntDispatcher().subscribers += OnFireEffectEvent;
		weaponNode.events.GetFourthIntDispatcher().subscribers += OnFireSoundEvent;
	}

	/// <summary>
	/// remove node
	/// </summary>
	/// <param name="node">Node</param>
	public void Remove( INode node )
	{
		var weaponNode = node as CompositeNode;
		_weaponNodes.Remove( weaponNode.ID );
		weaponNode.events.GetFirstIntDispatcher().subscribers -= OnRecoilEvent;
		weaponNode.events.GetSecondIntDispatcher().subscribers -= OnCameraShakeEvent;
		weaponNode.events.GetThirdIntDispatcher().subscribers -= OnFireEffectEvent;
		weaponNode.events.GetFourthIntDispatcher().subscribers -= OnFireSoundEvent;
	}

	void OnRecoilEvent( IIntEvents sender, int entityId )
	{
		CompositeNode weaponNode;
		if( _weaponNodes.TryGetValue( entityId, out weaponNode ) )
		{
			OnMachineRecoils( weaponNode );
		}
	}

	void OnCameraShakeEvent( IIntEvents sender, int entityId )
	{
		CompositeNode weaponNode;
		if( _weaponNodes.TryGetValue( entityId, out weaponNode ) && weaponNode.health.IsLocal() )
		{
			BarrelShake( weaponNode.cameraShake );
		}
	}

	void OnFireEffectEvent( IIntEvents sender, int entityId )
	{
		CompositeNode weaponNode;
		if( _weaponNodes.TryGetValue( entityId, out weaponNode ) )
		{
			OnFiringStateChanged( weaponNode );
		}
	}

	void OnFireSoundEvent( IIntEvents sender, int entityId )
	{
		CompositeNode weaponNode;
		if( _weaponNodes.TryGetValue( entityId, out weaponNode ) )
		{
			OnFiringSoundPlay( weaponNode );
		}
	}

	GameObject InstantiateEffect()
	{
		return GameObjectPoolExtensions.AddRecycleOnDisableForGameObject( EffectPool, _currentPrefab, true, true );
	}

	void PreallocateFireEffect( bool isAlly, CapsuleInfo effects )
	{
		GameObject prefab;
		// Allies use the head object and enemies the body object; if that side has no prefab,
		// nothing is preallocated.
		if( isAlly )
		{
			prefab = effects.GetHeadObject();
		}
		else
		{
			prefab = effects.GetBodyObject();
		}
		if( prefab == null )
		{
			return;
		}
		_currentPrefab = prefab;
		EffectPool.Preallocate( _currentPrefab.name, 2, _instantiationFunction );
	}

	void OnFiringSoundPlay( CompositeNode weaponNode )
	{
		// The sound plays only while the weapon is in range, and it is posted on the inventory
		// transform's GameObject.
		if( weaponNode.visibility.inRange )
		{
			Transform soundTrans = weaponNode.inventory.Transform;
			string audioString = weaponNode.audio.firingAudio;

			EventManager.Instance.PostEvent( audioString, EventAction.PlaySound, null, soundTrans.gameObject );
		}
	}

	void OnFiringStateChanged( CompositeNode weaponNode )
	{
		// Off-screen weapons get no fire effect; sound and recoil make their own checks.
		if( weaponNode.visibility.offScreen ) return;

		Transform fireTransform = weaponNode.inventory.Transform;
		CapsuleInfo effects = weaponNode.team;
		Transform effectEmitter = weaponNode.mountTransforms.GetBarrelTransform();

		if( fireTransform.gameObject.activeSelf &&
		    !weaponNode.ability.IsSuppressed() )
		{
			GameObject effectsParent = null;

			// An ally with no head prefab falls back to the body prefab, as does every enemy; with
			// neither prefab, effectsParent stays null and an error is logged.
			if( !weaponNode.health.IsEnemy() && effects.GetHeadObject() != null )
			{
				_currentPrefab = effects.GetHeadObject();
				effectsParent = EffectPool.Use( _currentPrefab.name, _instantiationFunction );
			}
			else if( effects.GetBodyObject() != null )
			{
				_currentPrefab = effects.GetBodyObject();
				effectsParent = EffectPool.Use( _currentPrefab.name, _instantiationFunction );
			}

			if( effectsParent == null )
			{
				Utility.Console.LogError( StringLookup.Lookup( 1458819930 ) );
				return;
			}

			// The emitter is picked from the capsule's transform list by its current index, while
			// the barrel transform becomes the parent.
			ShowGunEffectInstance( effects.GetTransforms()[ effects.GetIndex() ],
			                       effectEmitter,
			                       effectsParent );
		}
	}

	void ShowGunEffectInstance( Transform emitterTransform, Transform parentTransform, GameObject effectInstance )
	{
		if( emitterTransform != null && effectInstance != null )
		{
			// The instance is reset under the parent to zero offset, identity rotation and unit
			// scale, then moved to the emitter's world position, so it keeps the barrel's rotation
			// but sits at the emitter.
			effectInstance.SetActive( true );
			Transform effectTransform = effectInstance.transform;
			effectTransform.parent = parentTransform;
			effectTransform.localPosition = Vector3.zero;
			effectTransform.localRotation = Quaternion.identity;
			effectTransform.localScale = Vector3.one;
			if( emitterTransform != null )
			{
				effectTransform.position = emitterTransform.position;
			}
		}
	}

	void OnMachineRecoils( CompositeNode weaponNode )
	{
		// Only show for non-off-screen machines
		if( weaponNode.visibility.offScreen )
		{
			return;
		}

		Rigidbody gunBody = weaponNode.movement.rb;
		if( gunBody != null )
		{
			// The impulse is recoilForce along the barrel's forward axis, applied at the node's
			// position.
			gunBody.AddForceAtPosition( weaponNode.mountTransforms.GetBarrelTransform().forward * weaponNode.recoil.recoilForce,
			                            weaponNode.position.GetPosition(),
			                            ForceMode.Impulse );
		}
	}

	void BarrelShake( ICameraShakeSource shakeSource )
	{
		// Shake runs only when a camera shake exists and the source reports shaking; intensity is
		// clamped to 0 to 10.1 and duration to 0 to 15, so a requested intensity of 12 becomes
		// 10.1 and a duration of -2 becomes 0.
		if( shakeSource.GetCameraShake() != null && shakeSource.IsShaking() )
		{
			//Limits the barrel shake to be in a certain range
			float shakeIntensity = Mathf.Clamp( shakeSource.GetShakeIntensity(), 0.0f, 10.1f );

			//Limits the barrel shake to be in a certain range
			float shakeDuration = Mathf.Clamp( shakeSource.GetShakeDuration(), 0.0f, 15.0f );

			shakeSource.GetCameraShake().StartShake( shakeIntensity, shakeDuration );
		}
	}

	GameObject _currentPrefab;
	readonly Func<GameObject> _instantiationFunction;
	Dictionary<int, CompositeNode> _weaponNodes = new Dictionary<int, CompositeNode>();
}
