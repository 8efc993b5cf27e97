/*
 * Holds a Transform together with a CubeEntity, both set by the constructor.
 */
using UnityEngine;

sealed class TransformEntry
{
    public Transform Target;
    public CubeEntity Data;

    internal TransformEntry(Transform target, CubeEntity data)
    {
        Target = target;
        Data = data;
    }
}
