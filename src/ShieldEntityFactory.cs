/*
 * Spawns shield entities from a pool and positions them from a physics snapshot. Spawn and
 * Preallocate store the prefab name in a field first, because the shared createShield delegate
 * takes no arguments and reads that field. The delegate builds the game object, registers it as an
 * entity, measures the shield width once, and returns the object inactive. Spawn then places the
 * shield either as a disc against a surface or directly at the snapshot's pose.
 */
using System;
using Simulation;
using Svelto.ECS;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal sealed class ShieldEntityFactory
{
	public ShieldEntityFactory()
	{
		// The object is active while its entity is built and its colliders are measured, and it is
		// deactivated before being handed back.
		this.createShield = delegate()
		{
			GameObject gameObject = this.gameObjectFactory.Build(this.prefabName);
			gameObject.SetActive(true);
			this.entityFactory.BuildEntity(gameObject.GetInstanceID(), new RobotEntityDescriptor3(gameObject.GetComponents<MonoBehaviour>()));
			ShieldEntity component = gameObject.GetComponent<ShieldEntity>();
			// The width is measured on the first build and reused for all later disc placements.
			if (this.shieldWidth < 0f)
			{
				this.MeasureShieldWidth(gameObject);
			}
			gameObject.SetActive(false);
			return component;
		};
	}

	public ShieldEntity Spawn(string prefabName, PhysicsSnapshot3 snapshot, bool isDiscShield)
	{
		this.prefabName = prefabName;
		this.snapshot = snapshot;
		// The snapshot is stored before Use because both placement methods read the field after
		// the pool returns.
		ShieldEntity shieldEntity = this.ShieldPool.Use(this.prefabName, this.createShield);
		if (isDiscShield)
		{
			this.PlaceDiscShield(shieldEntity);
		}
		else
		{
			this.PlaceShield(shieldEntity);
		}
		return shieldEntity;
	}

	public void Preallocate(string prefabName, int count)
	{
		this.prefabName = prefabName;
		this.ShieldPool.Preallocate(this.prefabName, count, this.createShield);
	}

	[Inject]
	public IGameObjectFactory GameObjectFactory
	{
		get
		{
			return this.gameObjectFactory;
		}
		set
		{
			this.gameObjectFactory = value;
		}
	}

	[Inject]
	public ShieldPool ShieldPool
	{
		get
		{
			return this.shieldPool;
		}
		set
		{
			this.shieldPool = value;
		}
	}

	[Inject]
	public IEntityFactory EntityFactory
	{
		get
		{
			return this.entityFactory;
		}
		set
		{
			this.entityFactory = value;
		}
	}

	private void PlaceShield(ShieldEntity shield)
	{
		GameObject gameObject = shield.gameObject;
		gameObject.transform.position = this.snapshot.Velocity;
		gameObject.transform.rotation = this.snapshot.Rotation;
		shield.SetOwnership(this.snapshot.Id, this.snapshot.IsActive, this.snapshot.IsGrounded);
		shield.SetJustSpawned(true);
	}

	private void PlaceDiscShield(ShieldEntity shield)
	{
		GameObject gameObject = shield.gameObject;
		gameObject.SetActive(false);
		Vector3 position = this.snapshot.Position;
		Vector3 normal = this.snapshot.PreviousPosition;
		Rigidbody body = this.snapshot.Body;
		// The shield centre sits half its width plus the ground offset along the normal. For
		// example, a width of 4 and an offset of 0.5 put it 2.5 units out.
		gameObject.transform.position = position + normal * (this.shieldWidth / 2f + shield.GetDiscShieldGroundOffset());
		// Removing the normal's component from the direction out of the centre of mass leaves an
		// in-surface direction, provided the normal has unit length. The shield's up axis is then
		// turned onto that direction.
		Vector3 lhs = (position - body.worldCenterOfMass).normalized;
		float d = -Vector3.Dot(normal, lhs);
		Vector3 vector = lhs + normal * d;
		gameObject.transform.rotation = Quaternion.FromToRotation(gameObject.transform.up, vector);
		shield.SetOwnership(this.snapshot.Id, this.snapshot.IsActive, this.snapshot.IsGrounded);
		shield.SetJustSpawned(true);
	}

	private void MeasureShieldWidth(GameObject shieldObject)
	{
		Collider[] componentsInChildren = shieldObject.transform.GetComponentsInChildren<Collider>();
		// Starting at the float extremes lets the first collider set both bounds. With no
		// colliders the width comes out negative, so it is measured again on the next build.
		float maxX = -3.40282347E+38f;
		float minX = 3.40282347E+38f;
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Collider collider = componentsInChildren[i];
			float x = collider.bounds.max.x;
			float x2 = collider.bounds.min.x;
			if (x > maxX)
			{
				maxX = x;
			}
			if (x2 < minX)
			{
				minX = x2;
			}
		}
		this.shieldWidth = maxX - minX;
	}

	private IGameObjectFactory gameObjectFactory;

	private ShieldPool shieldPool;

	private IEntityFactory entityFactory;

	private readonly Func<ShieldEntity> createShield;

	private float shieldWidth = -1f;

	private string prefabName;

	private PhysicsSnapshot3 snapshot;
}
