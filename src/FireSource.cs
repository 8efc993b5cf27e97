using Svelto.ECS.Legacy;
using UnityEngine;

internal interface FireSource
{
    Vector3 GetPosition();
    void SetPosition(Vector3 position);
    /// <summary>
    /// Dispatcher passes the sender and an int to subscribers on position changes.
    /// </summary>
    Dispatcher<FireSource, int> PositionChanged();
    Dispatcher<FireSource, int> __n626c1282ab8f32354fe4f8e5() { return PositionChanged(); }
    Vector3 __n8715da054c941f9157e69829() { return GetPosition(); }
}
