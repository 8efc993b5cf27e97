/*
 * A read-only Transform and a read-write Vector3 forcePoint, not coupled to each other here.
 */
using UnityEngine;

interface IForcePoint
{
    Transform forcePointTransform { get; }
    Vector3 forcePoint { get; set; }
}
