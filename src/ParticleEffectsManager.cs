/*
 * Plays particle effects for destroyed cubes using pooled particle systems. After injection it
 * listens to the HitRegistrar: confirmed hits while not aiming, and missed hits with candidates,
 * explode the hit cubes. A registered target explodes the highlighted cubes of that player's voxel
 * grid. SetPrefabs must supply the dead-cube prefabs before framework initialisation, which caches
 * one factory delegate per prefab and preallocates the pools by prefab name. explodeCubes groups
 * cubes into bursts sized by the cube count and chooses a pool by target type and by whether the
 * target's group matches the local player's.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Svelto.DataStructures;
using Simulation.Hardware.Weapons;
using UnityEngine;
using Object = UnityEngine.Object;

class ParticleEffectsManager : Svelto.Context.IWaitForFrameworkInitialization, Svelto.Context.IWaitForFrameworkDestruction, Svelto.IoC.IInitialize
{
    [Svelto.IoC.Inject]
    public TargetRegistryService RegistryService
    {
        private get
        {
            return _registryService;
        }
        set
        {
            _registryService = value;
        }
    }

    [Svelto.IoC.Inject]
    public TargetRegistry Registry
    {
        private get
        {
            return _registry;
        }
        set
        {
            _registry = value;
        }
    }

    [Svelto.IoC.Inject]
    public EffectPrefabData EffectPrefabs
    {
        private get
        {
            return _effectPrefabs;
        }
        set
        {
            _effectPrefabs = value;
        }
    }

    [Svelto.IoC.Inject]
    public HitRegistrar HitRegistrar
    {
        private get
        {
            return _hitRegistrar;
        }
        set
        {
            _hitRegistrar = value;
        }
    }

	[Svelto.IoC.Inject]
	public ParticlePool PoolContainer
	{
		private get
		{
			return _poolContainer;
		}
		set
		{
			_poolContainer = value;
		}
	}

    [Svelto.IoC.Inject]
    public RigidbodyRegistry RigidbodyRegistry
    {
        private get
        {
            return _rigidbodyRegistry;
        }
        set
        {
            _rigidbodyRegistry = value;
        }
    }

    [Svelto.IoC.Inject]
    public TargetLockTracker LockTracker
    {
        private get
        {
            return _lockTracker;
        }
        set
        {
            _lockTracker = value;
        }
    }

    [Svelto.IoC.Inject]
    public WeaponTargetMap WeaponTargets
    {
        private get
        {
            return _weaponTargets;
        }
        set
        {
            _weaponTargets = value;
        }
    }

    [Svelto.IoC.Inject]
    public TargetIdIndex TargetIds
    {
        private get
        {
            return _targetIds;
        }
        set
        {
            _targetIds = value;
        }
    }

    [Svelto.IoC.Inject]
    internal AiTeamService TeamService
    {
        private get
        {
            return _teamService;
        }
        set
        {
            _teamService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal WeaponTargetMap CubeGrids
    {
        private get
        {
            return _cubeGrids;
        }
        set
        {
            _cubeGrids = value;
        }
    }

	/// <summary>
	/// Registers the three handlers that OnFrameworkDestroyed removes, so the two methods must stay
	/// in step.
	/// </summary>
	void Svelto.IoC.IInitialize.OnDependenciesInjected()
	{
		HitRegistrar.AddHitConfirmed(startExplosionTask);
		HitRegistrar.AddHitMissed(cleanUpAfterExplosion);
		HitRegistrar.AddTargetRegistered(StartSpawnRoutine);
    }

	void StartSpawnRoutine( int robotGameIndex )
	{
		destroyCubes( robotGameIndex );
	}
	
	/// <summary>
	/// Missed hits explode their candidates whether or not the context is aiming, unlike
	/// startExplosionTask.
	/// </summary>
	void cleanUpAfterExplosion( TargetingContext context )
	{
		if ( context.hitCandidates.Count > 0 )
			destroyCubesAfterExplosion( context );
	}

	/// <summary>
	/// Confirmed hits explode only when there are candidates and the context is not aiming.
	/// </summary>
	void startExplosionTask( TargetingContext context )
	{
		if ( context.hitCandidates.Count > 0 && !context.isAiming )
			destroyCubesAfterExplosion( context );
	}

	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		HitRegistrar.RemoveHitConfirmed(startExplosionTask);
		HitRegistrar.RemoveHitMissed(cleanUpAfterExplosion);
		HitRegistrar.RemoveTargetRegistered(StartSpawnRoutine);
	}

	ParticleSystem getDeadCubeParticlesPlayer()
	{
		return createRecycledInstance( _gameObjectPlayer );
	}

	ParticleSystem getDeadCubeParticlesEnemies()
	{
		return createRecycledInstance( _gameObjectEnemies );
	}

	ParticleSystem getDeadCubeParticlesNeutral()
	{
		return createRecycledInstance( _gameObjectNeutral );
	}

	ParticleSystem getExplosionTeamBaseParticles()
	{
		return createRecycledInstance( EffectPrefabs.explosionTeambaseCubeDebrisPrefab );
	}

	/// <summary>
	/// Calls the pool's instantiation method with AutoRecycleParticleSystemBehaviour. This is the
	/// factory body that all the cached lambdas call.
	/// </summary>
	ParticleSystem createRecycledInstance( GameObject particleSystemGameObject )
	{
		ParticleSystem particleSystem = PoolContainer.AddRecycleOnDisableForParticles<ParticleSystem, AutoRecycleParticleSystemBehaviour>(
			particleSystemGameObject,
			true,
			true);
		return particleSystem;
	}

	/// <summary>
	/// Each lambda is created once and reused, so later Use calls do not build a new delegate. The
	/// pool names are the prefab names, so SetPrefabs must have run before this. The pools are
	/// preallocated with 50 default and 50 debris instances, 20 for each team colour and 4
	/// team-base explosions.
	/// </summary>
	void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		_getFromPoolDefaultLambdaCache = () => createRecycledInstance(_defaultGameObject);
		_getFromPoolPlayerLambdaCache = () => createRecycledInstance(_gameObjectPlayer);
		_getFromPoolEnemiesLambdaCache = () => createRecycledInstance(_gameObjectEnemies);
		_getFromPoolNeutralLambdaCache = () => createRecycledInstance(_gameObjectNeutral);
		_getFromPoolDefaultDebrisLambdaCache = () => createRecycledInstance(_debrisGameobject);
		_getFromPoolTeamBaseExplosionLambdaCache = () => getExplosionTeamBaseParticles();

		PoolContainer.Preallocate(_defaultGameObject.name, 50, _getFromPoolDefaultLambdaCache);
		PoolContainer.Preallocate(_gameObjectPlayer.name, 20, _getFromPoolPlayerLambdaCache);
		PoolContainer.Preallocate(_gameObjectEnemies.name, 20, _getFromPoolEnemiesLambdaCache);
		PoolContainer.Preallocate(_gameObjectNeutral.name, 20, _getFromPoolNeutralLambdaCache);
		PoolContainer.Preallocate(_debrisGameobject.name, 50, _getFromPoolDefaultDebrisLambdaCache);
		PoolContainer.Preallocate(EffectPrefabs.explosionTeambaseCubeDebrisPrefab.name, 4, _getFromPoolTeamBaseExplosionLambdaCache);
	}

	public void SetPrefabs(DeadCubeEffectData deadCubeEffectData)
	{
		_defaultGameObject = deadCubeEffectData.deadCubePrefabPlayer;
		_gameObjectPlayer = deadCubeEffectData.protoniumDestroy;
		_gameObjectEnemies = deadCubeEffectData.protoniumDestroy_E;
		_gameObjectNeutral = deadCubeEffectData.protoniumDestroy_N;
		_debrisGameobject = deadCubeEffectData.debrisPrefabPlayer;
	}

	/// <summary>
	/// Chooses the burst length from the cube count: under 50 cubes gives 10, under 200 gives 20,
	/// under 1000 gives 100, and anything larger gives a tenth of the count, so 2500 cubes give
	/// 250. Only the under-50 case walks the cubes one by one; larger sets are cut into consecutive
	/// blocks.
	/// </summary>
	void explodeCubes(FasterList<CubeEntity> cubes, Rigidbody cubesRigidbody, TargetType targetType, int scoreID)
	{
		// Group indices for the target and for the local player; getParticleInstanceWithStates
		// compares them to pick the team colour.
		int enemyScoreIndex = LockTracker.GetTargetGroup(targetType, scoreID);
		int playerScoreIndex = LockTracker.GetTargetGroup(TargetType.Player, LockTracker.GetLocalTargetId());

		int numOfCubes = cubes.Count;

		if ( numOfCubes == 0 )
			return;

		int cubesInEffect;
		int burstLength;
		var burstthreshold = false;

		if ( numOfCubes < 50 )
		{
			burstLength = 10;
			burstthreshold = true;
		}
		else if ( numOfCubes < 200 )
		{
			burstLength = 20;
		}
		else if ( numOfCubes < 1000 )
		{
			burstLength = 100;
		}
		else
		{
			burstLength = numOfCubes / 10;
		}

		cubesInEffect = 0;
		if (burstthreshold)
		{
			CubeEntity firstInBlock = null;
			for (int i = 0; i < cubes.Count; i++)
			{
				var cubeMetaData = cubes[i];
				// Outside team bases, each non-chassis cube gets its own debris explosion. Chassis
				// cubes, and every cube of a team base, are counted into blocks of burstLength.
				if (targetType != TargetType.TeamBase && cubeMetaData.GetCubeData().category != CubeCategory.Chassis)
				{
					createExplosionInstance(cubeMetaData, cubesRigidbody, targetType);
				}
				else
				{
					if (firstInBlock == null)
						firstInBlock = cubeMetaData;

					cubesInEffect++;
					// A full block produces one effect. For a team base it is a single recoloured
					// effect placed at the block's last cube; for other targets it emits
					// burstLength particles at the block's first cube.
					if (cubesInEffect == burstLength)
					{
						if (targetType == TargetType.TeamBase)
							createParticleInstanceUpdateColor(cubeMetaData, cubesRigidbody, targetType, playerScoreIndex, enemyScoreIndex);
						else
							createParticleInstanceEmitBurst(firstInBlock, burstLength, cubesRigidbody, targetType, playerScoreIndex, enemyScoreIndex);

						firstInBlock = null;
						cubesInEffect = 0;
					}
				}
			}

			// Flushes a partial block. For example, 23 counted cubes with a length of 10 leave 3
			// for a final burst of 3.
			if (firstInBlock != null)
			{
				if (targetType == TargetType.TeamBase)
					createParticleInstanceUpdateColor(firstInBlock, cubesRigidbody, targetType, playerScoreIndex, enemyScoreIndex);
				else
					createParticleInstanceEmitBurst(firstInBlock, cubesInEffect, cubesRigidbody, targetType, playerScoreIndex, enemyScoreIndex);
			}
		}
		else
		{
			// Each pass covers the cubes starting at cubesInEffect, and the last block is clipped.
			// For example, 450 cubes with a length of 100 give blocks of 100, 100, 100, 100 and
			// 50.
			while (cubesInEffect < numOfCubes)
			{
				int cubesInThisBlock = Mathf.Min(burstLength, numOfCubes - cubesInEffect);
				if (targetType == TargetType.TeamBase)
					createParticleInstanceUpdateColor(cubes[cubesInEffect], cubesRigidbody, targetType, playerScoreIndex, enemyScoreIndex);
				else
					createParticleInstanceEmitBurst(cubes[cubesInEffect], cubesInThisBlock, cubesRigidbody, targetType, playerScoreIndex, enemyScoreIndex);

				// Advances by the full length even after the clipped last block, which ends the
				// loop.
				cubesInEffect += burstLength;
			}
		}
    }

	/// <summary>
	/// Takes a team-base explosion from its pool and activates it at the given position.
	/// destroyCubes calls this at the robot's centre of mass.
	/// </summary>
	public void PlayBaseEffect(Vector3 position)
	{
		var cubeExplosion = PoolContainer.Use(EffectPrefabs.explosionTeambaseCubeDebrisPrefab.name, _getFromPoolTeamBaseExplosionLambdaCache);
		cubeExplosion.transform.position = position;
		cubeExplosion.gameObject.SetActive(true);
	}

	void destroyCubesAfterExplosion(TargetingContext context)
	{
		explodeCubes(context.hitCandidates, context.body, context.targetType, context.targetId);
	}

	/// <summary>
	/// Uses the player's owner ID to reach its rigidbody, team object and voxel grid. It plays the
	/// base effect at the centre of mass, explodes the grid's highlighted cubes, and then hides the
	/// debris child found under the team object.
	/// </summary>
	void destroyCubes(int robotGameIndex)
	{
		int scoreID = RegistryService.GetOwnerId(TargetType.Player, robotGameIndex);
		Rigidbody cubesRigidbody = RigidbodyRegistry.Get(TargetType.Player, scoreID);
		PlayBaseEffect(cubesRigidbody.worldCenterOfMass);

		HashSet<CubeEntity> codedCubes;
		Transform node = TeamService.GetGameObject(TargetType.Player, scoreID).transform;
		Transform debris = TransformUtility.FindChild(node).transform;

		IVoxelGrid cubeGrid = CubeGrids.Get(TargetType.Player, scoreID);
		codedCubes = cubeGrid.GetHighlightedObjects();

		if ( codedCubes.Count > 0 )
		{
			// Copies the highlighted set into the reusable list because explodeCubes needs indexed
			// access. FastClear drops whatever the previous call left there.
			_listOfCubes.FastClear();
			_listOfCubes.AddRange( codedCubes );
			explodeCubes( _listOfCubes, cubesRigidbody, TargetType.Player, robotGameIndex );
		}
		debris.gameObject.SetActive( false );
	}

	/// <summary>
	/// The scale grows linearly with burstLength through getScaleValue and is then taken at two
	/// thirds. The start colour is the cube's paint colour, and burstLength particles are emitted
	/// at once.
	/// </summary>
	void createParticleInstanceEmitBurst(CubeEntity cube, int burstLength, Rigidbody cubesRigidbody, TargetType targetType, int playerScoreIndex, int enemyScoreIndex)
	{
		ParticleSystem particleSystem = getParticleInstanceWithStates(targetType, playerScoreIndex, enemyScoreIndex);
		particleSystem.gameObject.SetActive(true);
		Transform pTransform = particleSystem.transform;
		pTransform.position = TargetGridMath.GetWorldPosition(cubesRigidbody.transform, cube.gridPosition, targetType);
		pTransform.localScale = Vector3.one * (getScaleValue(burstLength) * .6666f);
		ParticleSystem.MainModule psettings = particleSystem.main;
		psettings.startColor = cube.paintColor;
		particleSystem.Emit(burstLength);
	}

	void createParticleInstanceUpdateColor(CubeEntity cube, Rigidbody cubesRigidbody, TargetType targetType, int playerScoreIndex, int enemyScoreIndex)
	{
		Transform rTransform = cubesRigidbody.transform;
		ParticleSystem particleSystem = getParticleInstanceWithStates(targetType, playerScoreIndex, enemyScoreIndex);
		GameObject go = particleSystem.gameObject;
		go.SetActive(true);
		Transform particleSystemTransform = go.transform;
		particleSystemTransform.position = TargetGridMath.GetWorldPosition(rTransform, cube.gridPosition, targetType);
	}
	
	/// <summary>
	/// Player targets always use the default prefab. For team bases, an enemy index of -1 picks
	/// neutral, a group other than the local player's picks enemy, and a matching group picks the
	/// player colour. Any other target type yields null.
	/// </summary>
	ParticleSystem getParticleInstanceWithStates(TargetType targetType, int playerScoreIndex, int enemyScoreIndex)
	{
		if (targetType == TargetType.Player)
			return PoolContainer.Use(_defaultGameObject.name, _getFromPoolDefaultLambdaCache);

		if (targetType == TargetType.TeamBase)
		{
			if (enemyScoreIndex == -1)
				return PoolContainer.Use(_gameObjectNeutral.name, _getFromPoolNeutralLambdaCache);

			if (enemyScoreIndex != playerScoreIndex)
				return PoolContainer.Use( _gameObjectEnemies.name, _getFromPoolEnemiesLambdaCache );

            return PoolContainer.Use(_gameObjectPlayer.name, _getFromPoolPlayerLambdaCache);
        }
		return null;
	}

	/// <summary>
	/// Places the debris at the body's position plus the cube's grid offset rotated by the body's
	/// rotation, which puts the grid cell in world space.
	/// </summary>
	void createExplosionInstance(CubeEntity cube, Rigidbody cubesRigidbody, TargetType targetType)
	{
		Transform rTransform = cubesRigidbody.transform;

		ParticleSystem particleSystem = PoolContainer.Use( _debrisGameobject.name, _getFromPoolDefaultDebrisLambdaCache );
		particleSystem.gameObject.SetActive(true);
		particleSystem.transform.position = rTransform.position + rTransform.rotation * TargetGridMath.ToWorldPosition(cube.gridPosition, targetType);
	}
	
	/// <summary>
	/// Divides the burst length by a fixed constant, so a burst of 10 gives 10 / 7.1509414e+08.
	/// </summary>
	float getScaleValue(float burstLength)
	{
		const float totalPackageSize = 7.1509414e+08f;
		return burstLength / totalPackageSize;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	TargetRegistryService _registryService;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	TargetRegistry _registry;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	EffectPrefabData _effectPrefabs;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	HitRegistrar _hitRegistrar;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	ParticlePool _poolContainer;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	RigidbodyRegistry _rigidbodyRegistry;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	TargetLockTracker _lockTracker;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	WeaponTargetMap _weaponTargets;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	TargetIdIndex _targetIds;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	AiTeamService _teamService;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	WeaponTargetMap _cubeGrids;

	/// <summary>
	/// Factory delegates cached in OnFrameworkInitialized and passed to every Use call on the
	/// matching pool.
	/// </summary>
	Func<ParticleSystem> _getFromPoolDefaultLambdaCache;
	Func<ParticleSystem> _getFromPoolPlayerLambdaCache;
	Func<ParticleSystem> _getFromPoolEnemiesLambdaCache;
	Func<ParticleSystem> _getFromPoolNeutralLambdaCache;
	Func<ParticleSystem> _getFromPoolDefaultDebrisLambdaCache;
	Func<ParticleSystem> _getFromPoolTeamBaseExplosionLambdaCache;

	/// <summary>
	/// Prefabs set by SetPrefabs; their names double as the pool keys.
	/// </summary>
	GameObject _defaultGameObject;
	GameObject _gameObjectPlayer;
	GameObject _gameObjectEnemies;
	GameObject _gameObjectNeutral;
	GameObject _debrisGameobject;

	/// <summary>
	/// A scratch list reused by destroyCubes so that each call does not build a new list.
	/// </summary>
	FasterList<CubeEntity> _listOfCubes = new FasterList<CubeEntity>(100);
}
