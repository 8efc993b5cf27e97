using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// The sphere around a machine that area hits test against: it sits on the machine, on the
/// machine's hit layer, around the centre given, wide enough to hold every hitbox the machine
/// still has. It is refreshed whenever the hitboxes are rebuilt.
/// </summary>
internal sealed class HitEffectPool
{
	private SphereCollider sphere;

	public static SphereCollider CreateSphereCollider()
	{
		SphereCollider collider = new GameObject(typeof(HitEffectPool).Name).AddComponent<SphereCollider>();
		collider.isTrigger = true;
		// Parked on the unused layer until a machine takes it.
		collider.gameObject.layer = PhysicsLayers.LayerIndex19;
		return collider;
	}

	public void Refresh(Transform machine, int layer, ColliderBoundsBuilder hitboxes, Vector3 centre)
	{
		if (sphere == null)
		{
			sphere = CreateSphereCollider();
		}
		sphere.transform.parent = machine;
		sphere.transform.localPosition = Vector3.zero;
		sphere.transform.localRotation = Quaternion.identity;
		sphere.gameObject.layer = layer;
		sphere.center = centre;
		Vector3 worldCentre = machine.TransformPoint(centre);
		float radius = 0f;
		FasterList<HitboxBinding> active = hitboxes.GetActiveColliders();
		for (int i = 0; i < active.Count; i++)
		{
			Bounds bounds = active[i].Hitbox.bounds;
			radius = Mathf.Max(radius, Vector3.Distance(worldCentre, bounds.center) + bounds.extents.magnitude);
		}
		sphere.radius = radius;
	}
}
