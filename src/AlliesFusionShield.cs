/*
 * Copies the capsule and sphere colliders' centers and radii into SphereBounds values, then
 * destroys those colliders, so the shapes survive only as data returned by the getters. InitHealer
 * must run before GetCylinder or GetSpheres, which return unset fields until then. The mesh
 * collider is kept and returned as is.
 */
using UnityEngine;

internal class AlliesFusionShield : MonoBehaviour, IHealerColliders, Svelto.ES.Legacy.IComponent
{
    public Collider meshCollider;
    public CapsuleCollider capsuleCollider;
    public SphereCollider[] sphereColliders;

    private SphereBounds _cylinder;
    private SphereBounds[] _spheres;

    public void InitHealer()
    {
        _cylinder = new SphereBounds(capsuleCollider.center, capsuleCollider.radius);
        Destroy(capsuleCollider);

        _spheres = new SphereBounds[sphereColliders.Length];
        for (int i = 0; i < sphereColliders.Length; i++)
        {
            _spheres[i] = new SphereBounds(sphereColliders[i].center, sphereColliders[i].radius);
            Destroy(sphereColliders[i]);
        }
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public SphereBounds GetCylinder()
    {
        return _cylinder;
    }

    public SphereBounds[] GetSpheres()
    {
        return _spheres;
    }

    public Collider GetMeshCollider()
    {
        return meshCollider;
    }
}
