using UnityEngine;

/// <summary>
/// Gives a pooled projectile back to its pool when its game object is disabled.
/// </summary>
internal class ProjectileAutoRecycleBehaviour : MonoBehaviour
{
	internal MonoBehaviourPool pool;

	internal MonoBehaviour component;

	internal string poolName;

	private void OnDisable()
	{
		pool.Recycle(component, poolName);
	}
}
