/*
 * Shows pooled particle effects and plays positional sounds where weapon shots land. Add records
 * each player node under its item descriptor and subscribes the hit handlers for pilot weapons and
 * turrets. Bullet hits reported through the observer are routed by target type to the same
 * handlers. Each handler picks the prefab variant for the pilot's own view or for others and takes
 * an instance from the shared pool. The pool's create delegates read the current prefab fields, so
 * a prefab field must be set before the matching pool Use call.
 */
using System;
using System.Collections.Generic;
using Fabric;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using UnityEngine;
using Object = UnityEngine.Object;
internal sealed class HitEffectsEngine:INodesEngine,IWaitForFrameworkDestruction
{
	/// <summary>
	/// Pool shared by every effect. Particle prefabs are keyed by prefab name, and audio sources by
	/// the integer key 1.
	/// </summary>
	[Inject]
	internal GameObjectPool EffectPool
	{
		get;
		private set;
	}
	public Type[] AcceptedNodes()
	{
		return new[]
		{
			typeof(PlayerNode3)
		};
	}
	/// <summary>
	/// A later node with the same item descriptor replaces the earlier one, so handlers look up the
	/// most recently added node for that item.
	/// </summary>
	public void Add(INode node)
	{
		var playerNode=node as PlayerNode3;
		this.nodesByItem[playerNode.Weapons.itemDescriptor]=playerNode;
		this.PreallocateEffects(playerNode,playerNode.Motion.hasSeparatePrefabForPlayerSelf());
		// Only pilot weapons and turrets subscribe to the per-node hit events. Remove tests the
		// same condition so that it detaches exactly what was attached.
		if(playerNode.Motion.isPilotWeapon()||playerNode.Motion.hasTurret())
		{
			var hitEvents=playerNode.Aiming;
			hitEvents.hitEnemy.subscribers+=this.OnHit;
			hitEvents.hitEnvironment.subscribers+=this.OnHit;
			hitEvents.hitSelf.subscribers+=this.OnHitSelf;
			hitEvents.hitProtonium.subscribers+=this.OnHitProtonium;
			hitEvents.hitFusionShield.subscribers+=this.OnHitFusionShield;
			hitEvents.hitSecondaryImpact.subscribers+=this.OnHitSecondaryImpact;
			hitEvents.hitEqualizer.subscribers+=this.OnHitEqualizer;
		}
	}
	public void Remove(INode node)
	{
		var playerNode=node as PlayerNode3;
		if(playerNode.Motion.isPilotWeapon()||playerNode.Motion.hasTurret())
		{
			var hitEvents=playerNode.Aiming;
			hitEvents.hitEnemy.subscribers-=this.OnHit;
			hitEvents.hitEnvironment.subscribers-=this.OnHit;
			hitEvents.hitSelf.subscribers-=this.OnHitSelf;
			hitEvents.hitProtonium.subscribers-=this.OnHitProtonium;
			hitEvents.hitFusionShield.subscribers-=this.OnHitFusionShield;
			hitEvents.hitSecondaryImpact.subscribers-=this.OnHitSecondaryImpact;
			hitEvents.hitEqualizer.subscribers-=this.OnHitEqualizer;
		}
	}
	/// <summary>
	/// Detaches the bullet-hit action that the observer constructor registered.
	/// </summary>
	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.fireBulletObserver.RemoveAction(this.OnBulletHit);
	}
	/// <summary>
	/// Items with no node added through Add are ignored, because the handlers index the dictionary
	/// directly and would throw on them.
	/// </summary>
	private void OnBulletHit(ref SpawnDescriptor hit)
	{
		var itemDescriptor=hit.itemDescriptor;
		if(this.nodesByItem.ContainsKey(itemDescriptor))
		{
			switch(hit.targetType)
			{
			case TargetType.Player:
			{
				// An authoritative player hit shows only the self-hit effect. Any other player hit
				// gets the normal impact plus the secondary impact.
				if(hit.isAuthoritative)
				{
					this.OnHitSelf(null,hit);
				}
				else
				{
					this.OnHit(null,hit);
					this.OnHitSecondaryImpact(null,hit);
				}
				break;
			}
			case TargetType.Environment:
			{
				this.OnHit(null,hit);
				break;
			}
			case TargetType.FusionShield:
			{
				this.OnHitFusionShield(null,hit);
				break;
			}
			case TargetType.TeamBase:
			{
				this.OnHit(null,hit);
				this.OnHitProtonium(null,hit);
				break;
			}
			case TargetType.EqualizerCrystal:
			{
				this.OnHit(null,hit);
				// The equalizer effect is skipped when the hit is flagged as overheated, but the
				// plain impact still shows.
				if(!hit.hitOverHeated)
				{
					this.OnHitEqualizer(null,hit);
				}
				break;
			}
			}
		}
	}
	/// <summary>
	/// Warms the pool with one instance per prefab name. The protonium and equalizer prefabs are
	/// preallocated only in test mode. Every other effect, and one audio source, is preallocated in
	/// every mode.
	/// </summary>
	private void PreallocateEffects(PlayerNode3 playerNode,bool usePilotSelfPrefabs)
	{
		var gameMode=WorldSwitchController.GetGameMode();
		if(gameMode==GameModeType.TestMode)
		{
			// Each prefab field is assigned just before its Preallocate call, because the create
			// delegate builds from that field.
			this.protoniumHitPrefab=(usePilotSelfPrefabs?playerNode.Stats.prefabPilotSelf():playerNode.Stats.prefab());
			this.EffectPool.Preallocate(this.protoniumHitPrefab.name,1,this.createProtoniumHitEffect);
			this.equalizerHitPrefab=(usePilotSelfPrefabs?playerNode.Network.prefabPilotSelf():playerNode.Network.prefab());
			this.EffectPool.Preallocate(this.equalizerHitPrefab.name,1,this.createEqualizerHitEffect);
		}
		if(usePilotSelfPrefabs)
		{
			this.hitPrefab=playerNode.Shield.prefab_E;
			this.fusionShieldHitPrefab=playerNode.Inventory.prefabPilotSelf();
			this.secondaryHitPrefab=playerNode.Status.prefabPilotSelf();
		}
		else
		{
			this.hitPrefab=playerNode.Shield.prefab();
			this.fusionShieldHitPrefab=playerNode.Inventory.prefab();
			this.secondaryHitPrefab=playerNode.Status.prefab();
		}
		this.selfHitPrefab=playerNode.Visuals.prefab();
		this.EffectPool.Preallocate(this.hitPrefab.name,1,this.createHitEffect);
		this.EffectPool.Preallocate(this.fusionShieldHitPrefab.name,1,this.createFusionShieldHitEffect);
		this.EffectPool.Preallocate(this.secondaryHitPrefab.name,1,this.createSecondaryHitEffect);
		this.EffectPool.Preallocate(this.selfHitPrefab.name,1,this.createSelfHitEffect);
		this.EffectPool.Preallocate(1,1,this.createAudioSource);
	}
	/// <summary>
	/// Aligns the effect's up axis with the surface normal. For a normal of (1,0,0), forward is
	/// cross((1,0,0),(0,1,0)) = (0,0,1) and up is (1,0,0). A normal equal to Vector3.up keeps the
	/// identity rotation.
	/// </summary>
	private static Quaternion GetRotationFromNormal(Vector3 normal)
	{
		var quaternion=Quaternion.identity;
		if(normal!=Vector3.up)
		{
			var normalized=Vector3.Cross(normal,Vector3.up);
			quaternion=Quaternion.LookRotation(normalized,normal);
		}
		return quaternion;
	}
	private void OnHit(HitEvents sender,SpawnDescriptor e)
	{
		var playerNode=this.nodesByItem[e.itemDescriptor];
		var isPilotSelf=e.isPilotSelf;
		var gameObject=(isPilotSelf?playerNode.Shield.prefab_E:playerNode.Shield.prefab());
		var pooledGo=this.UseHitEffect(gameObject);
		this.PlaceEffect(pooledGo,e.hitPoint,e.hitNormal);
		// When playHitSound is set, the node's general audio event plays. Otherwise a hit on the
		// pilot's own player-owned item plays the hit-me sound, and every other hit plays the
		// enemy-hit-other sound.
		if(e.playHitSound)
		{
			this.PlayAudio(playerNode.Shield.audioEvent(),e.hitPoint);
		}
		else
		{
			if(isPilotSelf&&e.isPlayerOwned)
			{
				this.PlayAudio(playerNode.Shield.audioEventHitMe,e.hitPoint);
			}
			else
			{
				this.PlayAudio(playerNode.Shield.audioEventEnemyHitOther,e.hitPoint);
			}
		}
	}
	private void OnHitSelf(HitEvents sender,SpawnDescriptor e)
	{
		var playerNode=this.nodesByItem[e.itemDescriptor];
		var gameObject=playerNode.Visuals.prefab();
		var gameObject2=this.UseSelfHitEffect(gameObject);
		this.PlaceEffect(gameObject2,e.hitPoint,e.hitNormal);
		var audioEvent=playerNode.Visuals.audioEvent();
		this.PlayAudio(audioEvent,e.hitPoint);
	}
	private void OnHitEqualizer(HitEvents sender,SpawnDescriptor e)
	{
		var playerNode=this.nodesByItem[e.itemDescriptor];
		var isPilotSelf=e.isPilotSelf;
		var gameObject=(isPilotSelf?playerNode.Network.prefabPilotSelf():playerNode.Network.prefab());
		var pooledGo=this.UseEqualizerHitEffect(gameObject);
		this.PlaceEffect(pooledGo,e.hitPoint,e.hitNormal);
	}
	private void OnHitProtonium(HitEvents sender,SpawnDescriptor e)
	{
		var playerNode=this.nodesByItem[e.itemDescriptor];
		var isPilotSelf=e.isPilotSelf;
		var gameObject=(isPilotSelf?playerNode.Stats.prefabPilotSelf():playerNode.Stats.prefab());
		var pooledGo=this.UseProtoniumHitEffect(gameObject);
		this.PlaceEffect(pooledGo,e.hitPoint,e.hitNormal);
	}
	private void OnHitFusionShield(HitEvents sender,SpawnDescriptor e)
	{
		var playerNode=this.nodesByItem[e.itemDescriptor];
		var isPilotSelf=e.isPilotSelf;
		var gameObject=(isPilotSelf?playerNode.Inventory.prefabPilotSelf():playerNode.Inventory.prefab());
		var pooledGo=this.UseFusionShieldHitEffect(gameObject);
		this.PlaceEffect(pooledGo,e.hitPoint,e.hitNormal);
		var audioEvent=playerNode.Inventory.audioEvent();
		this.PlayAudio(audioEvent,e.hitPoint);
	}
	private void OnHitSecondaryImpact(HitEvents sender,SpawnDescriptor e)
	{
		var playerNode=this.nodesByItem[e.itemDescriptor];
		var isPilotSelf=e.isPilotSelf;
		var gameObject=(isPilotSelf?playerNode.Status.prefabPilotSelf():playerNode.Status.prefab());
		var pooledGo=this.UseSecondaryHitEffect(gameObject);
		this.PlaceEffect(pooledGo,e.hitPoint,e.hitNormal);
	}
	/// <summary>
	/// The null check keeps a failed pool lookup from throwing here.
	/// </summary>
	private void PlaceEffect(GameObject go,Vector3 position,Vector3 normal)
	{
		if(go!=null)
		{
			go.SetActive(true);
			go.transform.position=position;
			go.transform.rotation=HitEffectsEngine.GetRotationFromNormal(normal);
		}
	}
	/// <summary>
	/// Null or empty event names play nothing. Otherwise a pooled audio source is moved to the hit
	/// point and the sound is posted on it.
	/// </summary>
	private void PlayAudio(string audioEvent,Vector3 position)
	{
		if(!string.IsNullOrEmpty(audioEvent))
		{
			var audioSource=this.EffectPool.Use(1,this.createAudioSource);
			audioSource.SetActive(true);
			audioSource.transform.position=position;
			EventManager.Instance.PostEvent(audioEvent,EventAction.PlaySound,null,audioSource);
			var main=Camera.main;
			// The parameter takes the distance from the hit to the main camera, or 30 when there
			// is no main camera.
			var value=30f;
			if(main!=null)
			{
				value=Vector3.Distance(position,main.transform.position);
			}
			EventManager.Instance.SetParameter(audioEvent,StringLookup.Lookup(1458819901),value,audioSource);
		}
	}
	/// <summary>
	/// The field is set first because the pool may call the create delegate, which reads this
	/// field, when no free instance exists for this name.
	/// </summary>
	private GameObject UseHitEffect(GameObject go)
	{
		this.hitPrefab=go;
		return this.EffectPool.Use(this.hitPrefab.name,this.createHitEffect);
	}
	private GameObject UseSelfHitEffect(GameObject go)
	{
		this.selfHitPrefab=go;
		return this.EffectPool.Use(this.selfHitPrefab.name,this.createSelfHitEffect);
	}
	private GameObject UseEqualizerHitEffect(GameObject go)
	{
		this.equalizerHitPrefab=go;
		return this.EffectPool.Use(this.equalizerHitPrefab.name,this.createEqualizerHitEffect);
	}
	private GameObject UseProtoniumHitEffect(GameObject go)
	{
		this.protoniumHitPrefab=go;
		return this.EffectPool.Use(this.protoniumHitPrefab.name,this.createProtoniumHitEffect);
	}
	private GameObject UseFusionShieldHitEffect(GameObject go)
	{
		this.fusionShieldHitPrefab=go;
		return this.EffectPool.Use(this.fusionShieldHitPrefab.name,this.createFusionShieldHitEffect);
	}
	private GameObject UseSecondaryHitEffect(GameObject go)
	{
		this.secondaryHitPrefab=go;
		return this.EffectPool.Use(this.secondaryHitPrefab.name,this.createSecondaryHitEffect);
	}
	/// <summary>
	/// Factories that the pool calls when it has no free instance. Each one builds from whichever
	/// prefab field is current at that moment.
	/// </summary>
	private GameObject CreateAudioSource()
	{
		return this.EffectPool.AddRecycleOnDisableForAudio();
	}
	private GameObject CreateHitEffect()
	{
		return this.EffectPool.AddRecycleOnDisableForParticlesGO(this.hitPrefab,true,true);
	}
	private GameObject CreateSelfHitEffect()
	{
		return this.EffectPool.AddRecycleOnDisableForParticlesGO(this.selfHitPrefab,true,true);
	}
	private GameObject CreateProtoniumHitEffect()
	{
		return this.EffectPool.AddRecycleOnDisableForParticlesGO(this.protoniumHitPrefab,true,true);
	}
	private GameObject CreateFusionShieldHitEffect()
	{
		return this.EffectPool.AddRecycleOnDisableForParticlesGO(this.fusionShieldHitPrefab,true,true);
	}
	private GameObject CreateSecondaryHitEffect()
	{
		return this.EffectPool.AddRecycleOnDisableForParticlesGO(this.secondaryHitPrefab,true,true);
	}
	/// <summary>
	/// Builds each factory delegate once, so the same Func instances are passed to the pool on
	/// every call.
	/// </summary>
	public HitEffectsEngine()
	{
		this.createAudioSource=this.CreateAudioSource;
		this.createHitEffect=this.CreateHitEffect;
		this.createSelfHitEffect=this.CreateSelfHitEffect;
		this.createProtoniumHitEffect=this.CreateProtoniumHitEffect;
		this.createEqualizerHitEffect=()=>this.EffectPool.AddRecycleOnDisableForParticlesGO(this.equalizerHitPrefab,true,true);
		this.createFusionShieldHitEffect=this.CreateFusionShieldHitEffect;
		this.createSecondaryHitEffect=this.CreateSecondaryHitEffect;
	}
	/// <summary>
	/// Registers OnBulletHit on the observer. OnFrameworkDestroyed removes it again.
	/// </summary>
	public HitEffectsEngine(EventObserver fireWeaponEventObserver):this()
	{
		this.fireBulletObserver=fireWeaponEventObserver;
		this.fireBulletObserver.AddAction(this.OnBulletHit);
	}
	private readonly Func<GameObject> createAudioSource;
	private readonly Func<GameObject> createHitEffect;
	private readonly Func<GameObject> createSelfHitEffect;
	private readonly Func<GameObject> createProtoniumHitEffect;
	private readonly Func<GameObject> createFusionShieldHitEffect;
	private readonly Func<GameObject> createSecondaryHitEffect;
	private readonly Func<GameObject> createEqualizerHitEffect;
	private GameObject hitPrefab;
	private GameObject selfHitPrefab;
	private GameObject protoniumHitPrefab;
	private GameObject fusionShieldHitPrefab;
	private GameObject secondaryHitPrefab;
	private GameObject equalizerHitPrefab;
	private EventObserver fireBulletObserver;
	/// <summary>
	/// Maps each item descriptor to the node whose prefabs, audio events and hit events belong to
	/// it.
	/// </summary>
	private Dictionary<ItemDescriptor,PlayerNode3> nodesByItem=new Dictionary<ItemDescriptor,PlayerNode3>();
}
