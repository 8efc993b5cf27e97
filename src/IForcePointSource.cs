/*
 * Lists force points and gives a dispatcher typed on this interface.
 */
using Svelto.DataStructures;
using Svelto.ECS.Legacy;
using UnityEngine;

interface IForcePointSource
{
    FasterList<Vector3> GetForcePoints();
    Dispatcher<IForcePointSource, int> GetDispatcher();
}
