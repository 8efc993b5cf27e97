/*
 * A get and set pair for an origin point as a Vector3.
 */
using UnityEngine;

interface IOriginState
{
    Vector3 GetOrigin();
    void SetOrigin(Vector3 value);
}
