/*
 * Drives multi-projectile particle effects each physics tick. New nodes are queued for
 * deactivation, so an effect starts hidden. At the start of each tick the queued effects are
 * switched off, and then every active node is updated. When a node is locked, its effect is placed
 * at the start position, and one particle system is aimed along each shot direction, a center shot
 * plus rings. Its fired dispatcher is then notified and the lock is cleared. An effect that runs
 * past 2.5 seconds or whose lifetime has expired is queued and switched off on the next tick.
 */
using Svelto.ECS;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

// ReSharper disable once CheckNamespace
sealed class ParticleEffectEngine : SingleNodeEngine<ParticleNode>,
	IPhysicallyTickable, IQueryableNodeEngine 
{
	[Inject]
	internal RigidbodyRegistry ParticleSettings
	{
		private get { return _particleSettings;  }
		set { _particleSettings = value; }
	}
	
	/// <summary>
	/// Queuing instead of deactivating here means every newly added effect is hidden at the start
	/// of the next PhysicsTick.
	/// </summary>
	protected override void Add(ParticleNode node)
	{
		QueueForDisable(node);
	}

	protected override void Remove(ParticleNode node)
	{
	}

	/// <summary>
	/// Queued effects are switched off before any node is updated. A node queued during this tick
	/// is therefore switched off only on the next one.
	/// </summary>
	public void PhysicsTick(float time)
	{
		DisableQueuedEffects();
		
		var firingEffectNodes = GetNodesDB().QueryNodes<ParticleNode>();
				
		for (int i = 0; i < firingEffectNodes.Count; i++)
		{
			UpdateEffect(firingEffectNodes[i]);
		}
	}

    void UpdateEffect(ParticleNode node)
    {
        Transform transform = node.identity.Transform;
        IDualRange timedEffectComponent = node.speed;
        ActivationStateComponent statusComponent = node.target;

        // Inactive or switched-off effects are skipped entirely, so they are never queued again
        // after being disabled.
        if (transform.gameObject.activeInHierarchy && statusComponent.GetIsOn()) {
            // The lock is cleared once the effect has fired, so this block runs once per lock.
            if (node.target.GetIsLocked()) {
                transform.position = node.color.GetStartPosition();
                transform.rotation = Quaternion.LookRotation(node.color.GetRightPosition());

                ComputeProjectileDirections(node);
                int id = node.ID;
                node.SecondaryComponent.GetFiredDispatcher().Dispatch(ref id);
                node.target.SetIsLocked(false);
            }
			
			// GetRangeMax is treated as the start time, so this is the number of seconds the
			// effect has been running since level load.
			float currentTime = Time.timeSinceLevelLoad - timedEffectComponent.GetRangeMax();

			if (currentTime > 2.5f || node.lifetime.IsExpired()) {
				QueueForDisable(node);
			}
        }
    }

    /// <summary>
    /// Fills the shot-direction list in the same order as the particle system indices: index 0 is
    /// the center shot, followed by each ring.
    /// </summary>
    void ComputeProjectileDirections(ParticleNode node)
	{
		node.SecondaryComponent.GetShotDirections().FastClear();
		
		int currentNoOfProjectiles;
		ParticleSystem particleSystemProjectile;
		Transform aimerDirection = node.identity.Transform;
		// ReSharper disable once RedundantAssignment
		float projectileLifetime=0f;
		
		float aimerSprayAngle = node.PrimaryComponent.GetSprayAngle();
		projectileLifetime = node.cooldown.maxRange;
		
		int totalNoOfProjectiles = node.PrimaryComponent.GetRayCount();
		int noOfLayers = node.PrimaryComponent.GetLayerCount();
		int layersSum = 0; //Used to devide according to no of projectile in tunnel

		for (int i=1; i<=noOfLayers; i++)
				layersSum += i;
		// Example with 7 projectiles and 2 layers: layersSum is 1+2=3, so the first ring gets
		// ceil(6/3)=2 projectiles. Ring sizes then grow by this amount, and the last ring takes
		// whatever is left.
		int noOfProjectilePerLayer = Mathf.CeilToInt(((float)totalNoOfProjectiles-1)/layersSum); //Center + Layer count
		
		currentNoOfProjectiles = noOfProjectilePerLayer;
	
		//First Shot set to center
		particleSystemProjectile = node.PrimaryComponent.GetParticleSystems()[0];
		particleSystemProjectile.transform.forward = aimerDirection.forward;
		// Lifetime is distance divided by speed, so each particle travels maxRange before it dies.
		particleSystemProjectile.startLifetime = projectileLifetime / particleSystemProjectile.startSpeed;
		node.SecondaryComponent.GetShotDirections().Add(aimerDirection.forward);

		// This counts the projectiles not yet placed; the center shot has already used one.
		int projectileLayoutOffset = totalNoOfProjectiles - 1;

		for (int layer = 1; layer <= noOfLayers; layer++)
		{
			for (int j = 0; j < currentNoOfProjectiles; j++)
			{
				// Each ring is tilted away from forward around the up axis by layer times spray
				// angle divided by layer count, so the outermost ring reaches the full spray
				// angle.
				Vector3 shotDirection = Quaternion.AngleAxis(layer * aimerSprayAngle / noOfLayers, aimerDirection.up) * aimerDirection.forward;
				// Integer division spreads the ring evenly: with 2 projectiles the steps are 0 and
				// 180 degrees, and with 4 they are 0, 90, 180 and 270.
				int angle = 360 / currentNoOfProjectiles;
				angle *= j;
				shotDirection = Quaternion.AngleAxis(angle, aimerDirection.forward) * shotDirection;

				// With 7 projectiles, ring 1 uses indices 1 and 2 (7-6+j), and ring 2 uses indices
				// 3 to 6 (7-4+j).
				int projectileIndex = totalNoOfProjectiles - projectileLayoutOffset + j;

				particleSystemProjectile = node.PrimaryComponent.GetParticleSystems()[projectileIndex];
				particleSystemProjectile.transform.forward = shotDirection;
				particleSystemProjectile.startLifetime = projectileLifetime / particleSystemProjectile.startSpeed;
				node.SecondaryComponent.GetShotDirections().Add(shotDirection);
			}
			projectileLayoutOffset -= currentNoOfProjectiles;
			
			// With 7 projectiles, 4 remain after ring 1, and 4 >= 2+2, so ring 2 grows to 4. Then
			// 0 remain, so the count drops to 0 and any further ring places nothing.
			if (projectileLayoutOffset >= (currentNoOfProjectiles + noOfProjectilePerLayer))
			{
				currentNoOfProjectiles += noOfProjectilePerLayer;
			}
			else
			{
				//last set assigned to project left
				currentNoOfProjectiles = projectileLayoutOffset;
			}
		}
    }

	void QueueForDisable(ParticleNode node)
	{
		_pendingDisableNodes.Add(node);		
	}

	/// <summary>
	/// The list is walked backwards, and only effects that are still active are deactivated. The
	/// list is emptied every time, even if nothing was deactivated.
	/// </summary>
	void DisableQueuedEffects()
	{
		if (_pendingDisableNodes.Count > 0)
		{
			for (int i = _pendingDisableNodes.Count - 1; i >= 0; --i)
			{
				var node = _pendingDisableNodes[i];
				var effectGameObject = node.identity.Transform.gameObject;

				if (effectGameObject.activeInHierarchy)
				{
					effectGameObject.SetActive(false);
				}
			}
		}

		_pendingDisableNodes.FastClear();
    }

	IEngineNodeDB GetNodesDB()  { return _nodesDB;  }
	/// <summary>
	/// The node database is supplied through this setter. PhysicsTick reads from it, so it must be
	/// set before the first tick.
	/// </summary>
	public IEngineNodeDB nodesDB { set { _nodesDB = value;  } }

    RigidbodyRegistry _particleSettings;

	IEngineNodeDB _nodesDB;
	/// <summary>
	/// This holds the nodes that Add and UpdateEffect queue for deactivation until the next
	/// PhysicsTick.
	/// </summary>
	FasterList<ParticleNode> _pendingDisableNodes = new FasterList<ParticleNode>();
}
