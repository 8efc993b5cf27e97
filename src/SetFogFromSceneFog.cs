/*
 * MonoBehaviour with an empty Start method and no other members.
 */
using Simulation;
using UnityEngine;

sealed class SetFogFromSceneFog : MonoBehaviour
{
    void Start () 
    {
	}
}
