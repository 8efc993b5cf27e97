/*
 * Supplies a single world position vector.
 */
using UnityEngine;

internal interface PathingComponent
{
    Vector3 GetWorldPosition();
}
