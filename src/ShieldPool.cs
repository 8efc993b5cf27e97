/*
 * Returns ShieldEntity objects to an object pool and hides them. The int-keyed overload only
 * deactivates the object, while the string-keyed overload also resets its rotation.
 */
using Simulation;
using UnityEngine;

internal sealed class ShieldPool : ObjectPool<ShieldEntity>
{
    public ShieldPool()
    {
    }

    public override void Recycle(ShieldEntity item, int poolId)
    {
        base.Recycle(item, poolId);
        item.gameObject.SetActive(false);
    }

    public override void Recycle(ShieldEntity item, string oolId)
    {
        base.Recycle(item, oolId);
        // Euler angles of zero give the identity rotation.
        item.transform.rotation = Quaternion.Euler(Vector3.zero);
        item.gameObject.SetActive(false);
    }
}
