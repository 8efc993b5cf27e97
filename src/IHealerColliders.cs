/*
 * Initializes the healer and exposes its position, bounds shapes and mesh collider.
 */
using UnityEngine;

interface IHealerColliders
{
    void InitHealer();
    Vector3 GetPosition();
    SphereBounds GetCylinder();
    SphereBounds[] GetSpheres();
    Collider GetMeshCollider();
}
