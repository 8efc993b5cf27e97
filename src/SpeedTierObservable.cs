/*
 * An Observable of int values that adds nothing to its base class.
 */
using Mothership.GUI;
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

sealed class SpeedTierObservable : Svelto.Observer.Observable<int>
{

}
