/*
 * Read-only Vector3 position source.
 */
using UnityEngine;

internal interface IPositionProvider
{
    Vector3 GetPosition();
}
