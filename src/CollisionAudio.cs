using UnityEngine;

/// <summary>
/// Plays the collision sound of a machine when it hits something hard enough.
/// </summary>
internal sealed class CollisionAudio : MonoBehaviour
{
	public string collisionEvent = string.Empty;
	public float minimumImpactSpeed = 2f;

	void OnCollisionEnter(Collision collision)
	{
		if (collisionEvent.Length > 0 && collision.relativeVelocity.magnitude >= minimumImpactSpeed)
		{
			Fabric.EventManager.Instance.PostEvent(collisionEvent, Fabric.EventAction.PlaySound, null, gameObject);
		}
	}
}
