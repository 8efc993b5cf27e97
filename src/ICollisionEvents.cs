/*
 * Exposes four Dispatchers, two carrying a Unity Collision and two a Collider, each typed with
 * this interface as its first argument.
 */
using Fabric;
using UnityEngine;
using Svelto.ECS.Legacy;

interface ICollisionEvents
{
    Dispatcher<ICollisionEvents, Collision> CollisionEnterDispatcher();
    Dispatcher<ICollisionEvents, Collision> CollisionExitDispatcher();
    Dispatcher<ICollisionEvents, Collider> TriggerEnterDispatcher();
    Dispatcher<ICollisionEvents, Collider> TriggerExitDispatcher();
}
