/*
 * Reads and writes a Vector3 position.
 */
using UnityEngine;

interface IMovable
{
    Vector3 GetPosition();
    void SetPosition( Vector3 position );
}
