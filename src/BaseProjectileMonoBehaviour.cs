using UnityEngine;

/// <summary>
/// A pooled projectile. ProjectileSpawner2 takes one from the pool and hands it the shooter's
/// node, the point it starts from, the way it flies and where its target is; each kind of
/// projectile reads them from here.
/// </summary>
internal class BaseProjectileMonoBehaviour : MonoBehaviour
{
	protected VehicleNode3 shooter;

	protected Vector3 startPosition;

	protected Vector3 direction;

	protected Vector3 targetPosition;

	public virtual void SetGenericProjectileParamaters(VehicleNode3 node, Vector3 origin, Vector3 launchDirection, Vector3 target)
	{
		shooter = node;
		startPosition = origin;
		direction = launchDirection;
		targetPosition = target;
		transform.position = origin;
		transform.rotation = Quaternion.LookRotation(launchDirection);
	}
}
