/*
 * A prefab GameObject and a name string, both read-only through getters.
 */
using UnityEngine;

interface IPrefabReference
{
    GameObject GetPrefabObject();
    string GetPrefabName();
}
