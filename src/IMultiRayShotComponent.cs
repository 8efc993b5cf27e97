using Svelto.DataStructures;
using Svelto.ECS.Legacy;
using UnityEngine;

/// <summary>
/// Part that raises the fired event of a weapon node (the node's id) and holds the directions of
/// the shot's projectiles.
/// </summary>
internal interface IMultiRayShotComponent
{
    Dispatcher<IMultiRayShotComponent, int> __nbe29f6dcc36c7be8bf3c49e1();
    FasterList<Vector3> __ne17f3ae895145febd0dccaea();
}
