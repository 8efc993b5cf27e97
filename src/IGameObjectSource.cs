/*
 * Returns one GameObject through GetGameObject, with no setter.
 */
using UnityEngine;

interface IGameObjectSource
{
    GameObject GetGameObject();
}
