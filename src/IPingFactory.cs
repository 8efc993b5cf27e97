/*
 * Gives the ping prefab for a ping type and the ping parent object.
 */
using Simulation;
using Svelto.ES.Legacy;
using UnityEngine;

interface IPingFactory : IComponent
{
    GameObject GetPingPrefabOfType( PingType pingType );

    GameObject GetPingParent();
}
