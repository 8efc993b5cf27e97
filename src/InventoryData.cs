/*
 * Gives a position and shield sphere bounds, and toggles a machine block collider.
 */
using UnityEngine;

interface InventoryData
{
    Vector3 position { get; }

    SphereBounds enterRangeShieldCollider { get; }

    SphereBounds shieldCapsuleCollider { get; }

    SphereBounds[] shieldSphereColliders { get; }

    void EnableMachineBlockCollider( bool enable );
}
