/*
 * Gives the world position as a Vector3 and the grid position as a Byte3.
 */
using UnityEngine;

internal interface ILocatable
{
    Vector3 GetWorldPosition();
    Byte3 GetGridPosition();
}
