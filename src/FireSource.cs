/*
 * Settable position with a PositionChanged dispatcher that carries an int.
 */
using Svelto.ECS.Legacy;
using UnityEngine;

internal interface FireSource
{
    Vector3 GetPosition();
    void SetPosition(Vector3 position);
    Dispatcher<FireSource, int> PositionChanged();
}
