/*
 * Gives a force point transform plus settable point and offset vectors.
 */
using UnityEngine;

interface IForcePointTransform
{
    Transform forcePointTransform { get; }

    Vector3 forcePoint { get; set; }

    Vector3 forcePointOffset { get; set; }
}
