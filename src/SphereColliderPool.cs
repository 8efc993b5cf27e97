/*
 * Pool of sphere colliders that preallocates 20 at pool index 0, each made by
 * HitEffectPool.CreateSphereCollider.
 */
using UnityEngine;

internal sealed class SphereColliderPool : ObjectPool<SphereCollider>
{
    public SphereColliderPool()
    {
        int poolIndex = 0;
        int count = 20;
        base.Preallocate(poolIndex, count, HitEffectPool.CreateSphereCollider);
    }
}
