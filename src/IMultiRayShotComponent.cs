using Svelto.DataStructures;
using Svelto.ECS.Legacy;
using UnityEngine;

/// <summary>
/// Part that raises the fired event of a weapon node (the node's id) and holds the directions of
/// the shot's projectiles.
/// </summary>
internal interface IMultiRayShotComponent
{
    Dispatcher<IMultiRayShotComponent, int> GetFiredDispatcher();
    FasterList<Vector3> GetShotDirections();
}
