/*
 * Gets and sets a single Vector3 position.
 */
using UnityEngine;

internal interface ISpawnable
{
    Vector3 GetPosition();
    void SetPosition(Vector3 position);
}
