/*
 * Root, barrel and mount transforms, each read through its own getter.
 */
using UnityEngine;

internal interface MountTransforms
{
    Transform GetRootTransform();
    Transform GetBarrelTransform();
    Transform GetMountTransform();
}
