/*
 * Read-only contact point and contact normal vectors.
 */
using UnityEngine;

internal interface IContactPoints
{
    Vector3 GetPoint();
    Vector3 GetNormal();
}
